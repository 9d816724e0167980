using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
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
    /// A book holding a chart of the Publish list, output through the book builder the book's
    /// exports and printing run (their page sinks need WPF), with the Publish module loaded from
    /// its catalog name.
    /// </summary>
    [Collection("SyncEngine")]
    public class PublishBookChartOutputTests : TreeFileTestBase
    {
        public PublishBookChartOutputTests() : base("PublishBookChartOutput") { }

        // P82/P83: a pedigree chart of the Publish list added to a book through the outline's
        // add-item dialog, and the saved book paginated for output: the chart's pages, with its
        // title for the person, reach the page sink.
        [Fact]
        public void PedigreeChartAddedToABookReachesTheBooksPages()
        {
            string title = null;
            var pages = new PageRecorder();
            ModalDialogs.OnUiThread(() =>
            {
                var dm = Open(true);
                IPerson ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
                IPerson tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
                dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = dm.People.Create(new PersonData { Name = new PersonName("Eve /Ray/"), Sex = Sex.Female }) }).AddChild(ann);
                title = GlobalStrings.PedigreeChartFor + " " + ann.Name.Text;

                var root = ShellRoot("Publish_View", "Publish_ViewCollection", "Publish_ViewDetails", "MediaPrintMediaItemReport");
                root.Services.Add<IDataService>(dm);
                root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
                root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
                root.Workspaces.Add(new DeckWorkspace(), "MainWorkspace");
                root.UIExtensionSites.RegisterSite("MainToolbar", new ToolStrip());
                root.UIExtensionSites.RegisterSite("ViewMenu", new ToolStripMenuItem());
                root.State["SelectedPerson"] = ann;
                root.State["BookMode"] = false;
                new ModuleLoaderService().Load(root, new ModuleInfo("FTM.UI.PublishModule.dll"));
                root.Commands["Publish_View"].Execute();
                root.Commands["Publish_ViewDetails"].Execute();

                var assistant = (PublicationManagerAssistant)root.State["PublicationManagerAssistant"];
                var book = assistant.Create(new PublicationData { Category = PublicationCategory.Book, Type = "BOOK", Name = "Lee family",
                    Xml = new PersistableBook(new BookProperties { BookTitle = "Lee family" }).GetXml() });
                WorkItem details = root.WorkItems.FindByType<ControlledWorkItem<FTM.UI.PublishModule.ModuleController>>().Single().WorkItems.Get<WorkItem>("DetailsWorkItem");
                var outline = (PublishDetailsBookOutlineView)details.Items["PublishDetailsBookOutlineView"];
                var presenter = details.Items.FindByType<PublishDetailsBookOutlineViewPresenter>().Single();
                var pedigree = ((ChartReportTypesList)root.State["ChartReportTypeList"]).Single(i => i.Type == ChartReportType.AncestorChart_A_Pedigree);
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                try
                {
                    outline.LoadSavedBook(book);
                    ModalDialogs.Modal(() => presenter.LaunchAddBookItems(), dialog =>
                    {
                        var groups = (ListView)dialog.Controls.Find("listView1", true).Single();
                        groups.Items.Cast<ListViewItem>().Single(i => i.Text == ChartReportTypeInfo.MapDisplayableGroup(pedigree.Group)).Selected = true;
                        var items = (ListView)dialog.Controls.Find("listView2", true).Single();
                        items.Items.Cast<ListViewItem>().Single(i => i.Text == pedigree.DisplayableText).Selected = true;
                        ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
                    });
                }
                finally
                {
                    ProjectSettingsProvider.DataProvider = null;
                }

                // The saved book as the book outputs read it (the PDF, DOCX and print exports).
                var saved = new PersistableBook(new BookProperties());
                saved.Set(dm.Publications.Get(book.ID).Xml);
                new BookBuilder(saved, saved.BookProperties, dm).PaginateBook(pages, null, CancellationToken.None);
            });

            Assert.NotEmpty(pages.ChartTitles);
            Assert.All(pages.ChartTitles, t => Assert.Equal(title, t));
        }

        // Takes the pages the book builder hands on, as an export's page sink does.
        private class PageRecorder : IBookBuilderCallbacks
        {
            internal readonly List<string> ChartTitles = new List<string>();
            public void DocumentRenderWillStart() { }
            public void DocumentRenderDidFinish(bool res) { }
            public void ReportPaginationWillStart(bool isChart) { }
            public void DocumentRenderProgressUpdated(double p) { }
            public void AddEmptyPage(System.Windows.Size pageSize, BookHeaderFooterReportInfo extras, CancellationToken token) { }
            public void AddPageFromPaginator(FTM.Reports.ReportPaginator paginator, int pageIdx, CancellationToken token) { }
            public void AddPageFromChart(Page page, BookHeaderFooterChartInfo extras, GraphicsUnit graphicsUnit, CancellationToken token) { ChartTitles.Add(page.ChartOptions.ChartTitle); }
            public void AddPageFromDevExReport(DevExpress.XtraPrinting.Page page, DevExpress.XtraReports.UI.XtraReport report, CancellationToken token) { }
        }
    }
}
