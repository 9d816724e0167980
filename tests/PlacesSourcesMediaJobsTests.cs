using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FTM.Data;
using FTM.Data.DB;
using FTM.Media.Views;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Sources;
using FTM.Sources.Views;
using FTM.Sources.Views.SourceEditor;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Workspaces;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// Jobs of the places, sources and media modules, over a tree file the test makes:
    /// merging places, a templated source, the story's biography, deleting media.
    /// </summary>
    public class PlacesSourcesMediaJobsTests : MediaTreeTestBase
    {
        public PlacesSourcesMediaJobsTests() : base("PlacesSourcesMediaJobs") { }

        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        private static IFact Fact(IPerson person, FactTypeID type, int year, IPlace place = null) =>
            ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(type), null, Date.CreateInstance(SDNDate.Encode(year, 5, 1)), place));

        // Runs the dialog's loop, with what its loading posts back, until the condition holds.
        private static void Pump(Func<bool> done, QueueContext context)
        {
            var until = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < until)
            {
                context.Run();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done());
        }

        // Merge places: the place picker, run as Edit > Merge places runs it
        // (FTMController.CommandMergePlaces, over the place selected), hands back the row chosen in
        // its list; merged as that command merges, the selected place's facts move to the chosen
        // place and the tree keeps that one.
        [Fact]
        public void PlaceChosenInThePickerTakesOverTheMergedPlacesFacts()
        {
            var dm = Open(true);
            var boston = dm.Places.Create(new PlaceName("Boston, Massachusetts, USA"));
            var typo = dm.Places.Create(new PlaceName("Bostn, Massachusetts, USA"));
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var birth = Fact(tom, FactTypeID.Birth, 1850, typo);

            IPlace chosen = null;
            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.Workspaces.Add(new WindowWorkspace(), "ModalWindows");
                var picker = root.WorkItems.AddNew<ControlledWorkItem<FindPlaceDialogController>>();
                picker.Controller.Place = typo;
                var context = new QueueContext();
                WindowsFormsSynchronizationContext.AutoInstall = false;
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    Modal(() => picker.Run(), form =>
                    {
                        var list = Find<ListView>(form, "lstPlace");
                        Pump(() => list.VirtualListSize == 2, context);
                        // By name "Bostn" comes first; the place being merged can't be chosen.
                        list.Items[1].Selected = true;
                        Find<Button>(form, "btnOK").PerformClick();
                    });
                }
                finally { WindowsFormsSynchronizationContext.AutoInstall = true; }
                chosen = picker.Controller.Place;
            });

            Assert.Equal(boston.ID, chosen.ID);
            using (FTM.Data.Commands.Places.CommandCreators.PlacesCommandCreator.Create<FTM.Data.Commands.Places.CommandCombinePlaces>(chosen, typo))
                typo.ReplaceWith(chosen, dm.Places);
            dm = Open(false);
            Assert.Equal(new[] { boston.ID }, dm.Places.GetAll().Select(p => p.ID).ToArray());
            Assert.Equal(boston.ID, dm.Facts.Get(birth.ID).Place.ID);
        }

        // Adds a citation to a birth on its fact's sources tab (the sources modules loaded from
        // their assemblies, as the catalog lists them), with a new source filled in the given
        // template's view; returns the tree file's row of the source: title, author, source type,
        // template data.
        private object[] AddSource(SourceType template, params (string box, string text)[] fields)
        {
            var dm = Open(true);
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var birth = Fact(tom, FactTypeID.Birth, 1850);

            OnUiThread(() =>
            {
                var root = ShellRoot("EditMasterSources", "EditMasterRepositories");
                root.Services.Add<IDataService>(dm);
                root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
                root.Workspaces.Add(new WindowWorkspace(), "ModalWindows");
                root.UIExtensionSites.RegisterSite(FTM.Shared.Constants.UIExtensionSiteNames.MainToolbar, new ToolStrip());
                new ModuleLoaderService().Load(root, new ModuleInfo(typeof(FTM.Sources.Module).Assembly.Location));
                new ModuleLoaderService().Load(root, new ModuleInfo(typeof(FTM.UI.SourceModule.Module).Assembly.Location));
                root.State["SelectedPerson"] = tom;
                var person = root.WorkItems.AddNew<WorkItem>();
                person.Activate();
                var tab = person.Items.AddNew<SourcesTabView>();
                tab.CitationContainer = (ICitationContainer)birth;
                Modal(() => tab.Presenter.AddSource(birth), form =>
                {
                    var dialog = (AddEditSourceDialog)form;
                    dialog.SourceEditor.Template = template;
                    foreach (var field in fields)
                        Find<HintTextBox>(dialog.SourceEditor.View, field.box).Text = field.text;
                    Find<Button>(dialog, "okButton").PerformClick();
                });
            });

            _db.Close();
            _db = null;
            using (var conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT Title, Author, SourceType, TemplateData FROM MasterSource";
                    using (var reader = cmd.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        var row = new object[4];
                        reader.GetValues(row);
                        Assert.False(reader.Read());
                        return row;
                    }
                }
            }
        }

        // A new source made through a source template keeps, in the tree file, the template
        // and the values of its fields, in the template's order.
        [Fact]
        public void TemplatedSourceKeepsItsTemplateAndFieldsInTheTreeFile()
        {
            var row = AddSource(SourceType.G7_5_VitalRecordsCertificateSource, ("stateCountryHintTextBox", "Ohio"), ("countyHintTextBox", "Franklin"));

            Assert.Equal("Ohio, Franklin", row[0]);
            Assert.Equal((long)SourceType.G7_5_VitalRecordsCertificateSource, row[2]);
            Assert.Equal(new object[] { "Ohio", "Franklin", "", "" }, DbMasterSource.DeserializeTemplateData((string)row[3]));
        }

        // A new free-form source (the legacy template) keeps its fields as the source's own
        // (title, author) and no template data.
        [Fact]
        public void FreeFormSourceKeepsItsFieldsAsTheSourcesOwn()
        {
            var row = AddSource(SourceType.LegacySource, ("titleHintTextBox", "Parish register"), ("authorHintTextBox", "St Mary"));

            Assert.Equal(new object[] { "Parish register", "St Mary", 0L, DBNull.Value }, row);
        }

        // Smart story: the story dialog (as the Launch story command's controller opens it on a
        // story of the tree) has the options panel with the story person's biography; inserted,
        // the biography of a man with birth, marriage and death facts is in the story saved back:
        // his name and the years of the three facts.
        [Fact]
        public void BiographyInsertedFromTheStoryOptionsIsSavedInTheStory()
        {
            var dm = Open(true);
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Ray/"), Sex = Sex.Female });
            var couple = dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = ann });
            // The facts' sentences as the user writes them in Manage Facts.
            Fact(tom, FactTypeID.Birth, 1850).Type.SentenceFormat = "{person} was born {onDate}.";
            ((IFactContainer)couple).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Marriage), null,
                Date.CreateInstance(SDNDate.Encode(1875, 6, 2)), null)).Type.SentenceFormat = "{person} married {spouse} {onDate}.";
            Fact(tom, FactTypeID.Death, 1920).Type.SentenceFormat = "{person} died {onDate}.";
            dm.CurrentPerson = tom.ID;
            string file = Path.Combine(_dir, "Tom Lee Story.ftms");
            using (var box = new RichTextBox { Text = "Tom's life." })
                File.WriteAllText(file, box.Rtf);
            var story = BusinessRules.Media.Add(dm, new List<string> { file }).Single();

            OnUiThread(() =>
            {
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                var workItem = root.WorkItems.AddNew<ControlledWorkItem<StoryDialogController>>();
                workItem.Controller.Story = story;
                Modal(() => workItem.Run(), dialog =>
                {
                    Find<Button>(dialog, "btnInsertBiography").PerformClick();
                    Find<Button>(dialog, "btnSave").PerformClick();
                });
                workItem.Terminate();
            });

            string text;
            using (var box = new RichTextBox { Rtf = File.ReadAllText(file) })
                text = box.Text;
            Assert.Contains("Tom's life.", text);
            Assert.Contains("Tom Lee", text);
            Assert.Contains("1850", text);
            Assert.Contains("1875", text);
            Assert.Contains("1920", text);
        }

        // Delete, from the media workspace's delete button (017's button panel, with the media
        // module loaded from the catalog and the services the program adds): the picture selected
        // in the collection and confirmed in the delete dialog, shown over the main window, leaves
        // the tree file; the other stays.
        [Fact]
        public void PictureDeletedWithTheWorkspaceButtonLeavesTheTree()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });

            OnUiThread(() =>
            {
                using (var main = new Form())
                {
                    main.Show();
                    var root = new WorkItem();
                    root.Services.Add<IDataService>(dm);
                    root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
                    root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
                    root.Services.AddOnDemand<FTM.Data.AlbumWalk.AlbumWalkTapFilePool, FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFilePool>();
                    string catalog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
                    new ModuleLoaderService().Load(root, new ModuleInfo(XDocument.Parse(catalog).Descendants("ModuleInfo")
                        .Select(e => (string)e.Attribute("AssemblyFile")).Single(f => f == "FTM.Media.dll")));
                    var collection = root.WorkItems.AddNew<WorkItem>();
                    collection.Activate();
                    var panel = collection.Items.AddNew<FTM.UI.MediaModule.MediaButtonPanel>();
                    main.Controls.Add(panel);
                    // What the collection's media list publishes for the picture selected in it.
                    root.EventTopics["MediaSelected"].Fire(this, new MediaEventArgs(new List<IMedia> { media[0] }), collection, PublicationScope.Global);
                    root.EventTopics["MediaCommandStateChanged"].Fire(this, new EventArgs<MediaCommandStateEventArgs>(
                        new MediaCommandStateEventArgs { HasMedia = true, HasSelected = true, HasImages = true }), collection, PublicationScope.Global);
                    Modal(() => panel._MediaButtonPanel.buttonDelete.PerformClick(),
                        dialog => Find<Button>(dialog, "buttonYes").PerformClick());
                }
            });

            Assert.Equal(new[] { media[1].ID }, Open(false).Media.GetAll().Select(m => m.ID).ToArray());
        }

        private class ErrorReportRequests
        {
            public readonly List<bool> Send = new List<bool>();

            // No handler of this topic is in the build; the publish module's share handlers of the
            // other media reports take true for the send options and false for the export options.
            [EventSubscription("Publish_Share_MediaErrorReport")]
            public void OnShareMediaErrorReport(object sender, EventArgs<bool> e)
            {
                Send.Add(e.Data);
            }
        }

        // The media workspace's share menu (017's button panel, a picture selected in the
        // collection): Send asks for the media error report to be sent and Export for it to be
        // exported, as the item and usage reports do.
        [Fact]
        public void ShareMenuSendsAndExportsTheMediaErrorReport()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red) });

            bool[] send = null;
            OnUiThread(() =>
            {
                using (var main = new Form())
                {
                    main.Show();
                    var root = new WorkItem();
                    root.Services.Add<IDataService>(dm);
                    root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
                    var requests = root.Items.AddNew<ErrorReportRequests>();
                    var collection = root.WorkItems.AddNew<WorkItem>();
                    collection.Activate();
                    var panel = collection.Items.AddNew<FTM.UI.MediaModule.MediaButtonPanel>();
                    main.Controls.Add(panel);
                    root.EventTopics["MediaSelected"].Fire(this, new MediaEventArgs(media), collection, PublicationScope.Global);
                    foreach (var item in new[] { "sendMediaErrorReportToolStripMenuItem", "exportMediaErrorReportToolStripMenuItem" })
                        ((ToolStripMenuItem)typeof(FTM.UI.MediaModule.MediaButtonPanel).GetField(item, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel)).PerformClick();
                    send = requests.Send.ToArray();
                }
            });

            Assert.Equal(new[] { true, false }, send);
        }
    }
}
