using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The Publish workspace's report side (019) as the module catalog loads it, on a tree of three
    /// generations the test makes.
    /// </summary>
    public class PublishReportJobTests : TreeFileTestBase
    {
        public PublishReportJobTests() : base("PublishReportJob") { }

        // Ann, her parents Tom and Eve, and their parents; Tom and Ann born in places of the tree.
        private IPerson ThreeGenerations(DataManager dm)
        {
            IPerson Add(string name, Sex sex) => dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
            void Parents(IPerson child, IPerson father, IPerson mother) =>
                dm.Relationships.Create(new RelationshipData { Primary = father, Secondary = mother }).AddChild(child);
            IPerson ann = Add("Ann /Lee/", Sex.Female), tom = Add("Tom /Lee/", Sex.Male), eve = Add("Eve /Ray/", Sex.Female);
            Parents(ann, tom, eve);
            Parents(tom, Add("Ned /Lee/", Sex.Male), Add("Ida /Fox/", Sex.Female));
            Parents(eve, Add("Abe /Ray/", Sex.Male), Add("Una /Oak/", Sex.Female));
            return ann;
        }

        private WorkItem PublishModule(DataManager dm, IPerson selected)
        {
            var root = ShellRoot("Publish_View", "Publish_ViewCollection", "Publish_ViewDetails", "MediaPrintMediaItemReport");
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            root.Workspaces.Add(new DeckWorkspace(), "MainWorkspace");
            root.UIExtensionSites.RegisterSite("MainToolbar", new ToolStrip());
            root.UIExtensionSites.RegisterSite("ViewMenu", new ToolStripMenuItem());
            root.State["SelectedPerson"] = selected;
            root.State["BookMode"] = false;
            new ModuleLoaderService().Load(root, new ModuleInfo("FTM.UI.PublishModule.dll"));
            return root;
        }

        // The module loads from the catalog: the Publish button and menu item invoke Publish_View,
        // which opens the collection work item in the main workspace.
        [Fact]
        public void PublishModuleLoadsAndOpensTheCollection()
        {
            var dm = Open(true);
            var root = PublishModule(dm, ThreeGenerations(dm));
            root.Commands["Publish_View"].Execute();
            var module = root.WorkItems.FindByType<ControlledWorkItem<FTM.UI.PublishModule.ModuleController>>().Single();
            var collection = module.WorkItems.Get<WorkItem>("CollectionWorkItem");
            Assert.Equal(WorkItemStatus.Active, collection.Status);
            Assert.IsType<FTM.UI.PublishModule.Views.PublishCollectionView>(root.Workspaces["MainWorkspace"].ActiveSmartPart);
        }
            // A book built from an Ahnentafel report made for it is saved on the tree; on the
        // reopened tree the Publish details' book outline lists the book's item, whose saved
        // report is still rooted at the person it was made for.
        [Fact]
        public void BookWithAReportIsSavedAndReopenedInTheBookOutline()
        {
            var dm = Open(true);
            var ann = ThreeGenerations(dm);
            var tom = ann.GetParents().First().Primary;
            var root = PublishModule(dm, tom);
            root.Commands["Publish_View"].Execute();
            root.Commands["Publish_ViewDetails"].Execute();
            var assistant = (FTM.UI.PublishModule.Utilities.PublicationManagerAssistant)root.State["PublicationManagerAssistant"];
            var report = FTM.UI.PublishModule.Utilities.PublicationManagerAssistant.CreateReportForBook(
                FTM.Charting.Shared.Models.ChartReportType.Ancestor, tom, new FTM.Charting.Shared.Models.BookProperties(), assistant, dm);
            var book = new FTM.Charting.Shared.Models.PersistableBook(new FTM.Charting.Shared.Models.BookProperties { BookTitle = "Lee family" });
            book.SavedItems[report.ID] = new FTM.Charting.Shared.Models.BookItemProperties { ItemName = report.Name };
            var bookId = assistant.Create(new PublicationData { Category = PublicationCategory.Book, Type = "BOOK", Name = "Lee family", Xml = book.GetXml() }).ID;

            dm = Open(false);
            root = PublishModule(dm, dm.People.Get(tom.ID));
            root.Commands["Publish_View"].Execute();
            root.Commands["Publish_ViewDetails"].Execute();
            var module = root.WorkItems.FindByType<ControlledWorkItem<FTM.UI.PublishModule.ModuleController>>().Single();
            var outline = (FTM.UI.PublishModule.Views.PublishDetailsBookOutlineView)module.WorkItems.Get<WorkItem>("DetailsWorkItem").Items["PublishDetailsBookOutlineView"];
            FTM.Data.ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                outline.LoadSavedBook(dm.Publications.Get(bookId));
            }
            finally
            {
                FTM.Data.ProjectSettingsProvider.DataProvider = null;
            }
            var items = outline.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().ToList();
            var item = (IPublication)Assert.Single(items).Tag;
            Assert.Equal(report.Name, item.Name);
            var saved = FTM.UI.PublishModule.Models.PersistableReports.PersistableReport.Factory(item.Xml);
            Assert.Equal((int)tom.ID, saved.RootPersonId);
            Assert.Equal("Lee family", outline.Controls.OfType<Label>().Single().Text);
        }
            // A place usage report saved on the tree is read back as a place usage report with its
        // root person (the options write their own type name; the saved report's factory reads it).
        [Fact]
        public void SavedPlaceUsageReportIsReadBackWithItsRootPerson()
        {
            var dm = Open(true);
            var tom = ThreeGenerations(dm).GetParents().First().Primary;
            var options = new FTM.UI.PublishModule.Models.ReportOptions.PlaceUsageReportOptions { RootPerson = tom };
            var xml = new FTM.UI.PublishModule.Models.PersistableReports.PersistableReport(options).GetXml();
            var id = dm.Publications.Create(new PublicationData { Category = PublicationCategory.Report, Type = options.ReportTypeName, Name = "Places", Xml = xml }).ID;

            dm = Open(false);
            var saved = FTM.UI.PublishModule.Models.PersistableReports.PersistableReport.Factory(dm.Publications.Get(id).Xml);
            Assert.IsType<FTM.UI.PublishModule.Models.ReportOptions.PlaceUsageReportOptions>(saved.ReportOptions);
            Assert.Equal((int)tom.ID, saved.RootPersonId);
        }

        // A kinship report saved with death dates shown is read back, on the reopened tree, still
        // showing them.
        [Fact]
        public void SavedKinshipReportKeepsItsDeathDateOption()
        {
            var dm = Open(true);
            var tom = ThreeGenerations(dm).GetParents().First().Primary;
            var options = new FTM.UI.PublishModule.Models.ReportOptions.KinshipReportOptions { RootPerson = tom, ShowDeathDate = true };
            var xml = new FTM.UI.PublishModule.Models.PersistableReports.PersistableReport(options).GetXml();
            var id = dm.Publications.Create(new PublicationData { Category = PublicationCategory.Report, Type = options.ReportTypeName, Name = "Kin", Xml = xml }).ID;

            dm = Open(false);
            var saved = FTM.UI.PublishModule.Models.PersistableReports.PersistableReport.Factory(dm.Publications.Get(id).Xml);
            Assert.True(Assert.IsType<FTM.UI.PublishModule.Models.ReportOptions.KinshipReportOptions>(saved.ReportOptions).ShowDeathDate);
        }

        // The change log of a sync leaves a private citation out of its citations section, also
        // when the changed person's media item is what refers to it.
        [Fact]
        public void SyncChangeLogLeavesOutAPrivateCitationThatAMediaItemRefersTo()
        {
            var dm = Open(true);
            var tom = ThreeGenerations(dm).GetParents().First().Primary;
            var person = new FTM.Sync.Data.Person { Id = tom.ID.ToString(), ClientId = tom.ID.ToString(), Operation = FTM.Sync.Data.OperationType.Modify };
            person.Citations.Add(new FTM.Sync.Data.Citation { Id = "7", Page = "Parish book p. 12", Operation = FTM.Sync.Data.OperationType.Add, IsPrivate = true });
            var photo = new FTM.Sync.Data.ArtifactReference { Id = "3", Operation = FTM.Sync.Data.OperationType.Modify };
            photo.AddCitationReference(new FTM.Sync.Data.CitationReference { Id = "7", CitationId = "7", Operation = FTM.Sync.Data.OperationType.Add });
            person.Artifacts.Add(photo);
            var changes = new FTM.Sync.Data.Project();
            changes.People.Add(person);

            var log = new ChangeLogLines();
            new FTM.UI.PublishModule.Models.Reports.SyncChangeLogReportDocument(new FTM.UI.PublishModule.Models.ReportOptions.BaseReportOptions(), dm, null,
                "Online", null, "Lee tree", changes, new System.Collections.Generic.Dictionary<System.Guid, FTM.Services.TreeInvitee>())
                .GenerateReportSpecificData(log, System.Threading.CancellationToken.None);
            Assert.DoesNotContain(FTM.Shared.GlobalStrings.SyncChangeLogCitations, log.Areas);
            Assert.DoesNotContain(log.Lines, l => l.Contains("Parish book"));
        }

        private sealed class ChangeLogLines : FTM.UI.PublishModule.Models.Reports.ISyncLogProcessor
        {
            public readonly System.Collections.Generic.List<string> Areas = new System.Collections.Generic.List<string>();
            public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();
            public void SetCurrentProjectName(string name) { }
            public void AddSyncChangeItem(string area, int itemIndex, string itemName, string operation, string modified) { Areas.Add(area); Lines.Add(itemName ?? string.Empty); }
            public void AppendItemInfo(string title, string operationType, string modified, int indentLevel) { Lines.Add(title ?? string.Empty); }
            public void AddAdditionalInfoIfOperationDelete() { }
        }
    }
}
