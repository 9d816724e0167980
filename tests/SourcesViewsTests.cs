using System;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Shared.Controls;
using FTM.Sources;
using FTM.Sources.Views;
using FTM.Sources.Views.SourceEditor;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// The sources views (042, 028) from the sources modules as the catalog loads them, over a tree
    /// file made in the test: citations on a fact's sources tab, the template views, master sources
    /// and repositories.
    /// </summary>
    public class SourcesViewsTests : TreeFileTestBase
    {
        public SourcesViewsTests() : base("SourcesViews") { }

        private DataManager _dm;
        private WorkItem _root;
        private IFact _birth;
        private IFact _death;

        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        // Runs action while a timer answers the message box it opens (over another modal form).
        private static void AnsweringMessageBox(Action action, Action<Form> answer)
        {
            bool answered = false;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && f.GetType().Name.Contains("MessageBox"));
                if (box == null)
                    return;
                timer.Stop();
                answered = true;
                answer(box);
            };
            timer.Start();
            action();
            timer.Dispose();
            Assert.True(answered);
        }

        // The tree (Tom with a birth and a death), the root work item with the two sources modules
        // loaded, and the work item of the person's view, active.
        private WorkItem Load()
        {
            _dm = Open(true);
            var tom = _dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            _birth = ((IFactContainer)tom).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, null, null));
            _death = ((IFactContainer)tom).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Death), null, null, null));
            _root = ShellRoot("EditMasterSources", "EditMasterRepositories");
            _root.Services.Add<IDataService>(_dm);
            _root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            _root.Workspaces.Add(new Microsoft.Practices.SmartClient.Library.Workspaces.WindowWorkspace(), "ModalWindows");
            _root.UIExtensionSites.RegisterSite(FTM.Shared.Constants.UIExtensionSiteNames.MainToolbar, new ToolStrip());
            new ModuleLoaderService().Load(_root, new ModuleInfo(typeof(FTM.Sources.Module).Assembly.Location));
            new ModuleLoaderService().Load(_root, new ModuleInfo(typeof(FTM.UI.SourceModule.Module).Assembly.Location));
            _root.State["SelectedPerson"] = tom;
            var person = _root.WorkItems.AddNew<WorkItem>();
            person.Activate();
            return person;
        }

        private static SourcesTabView Tab(WorkItem person, IFact fact)
        {
            var tab = person.Items.AddNew<SourcesTabView>();
            tab.CitationContainer = (ICitationContainer)fact;
            return tab;
        }

        // Fills in the add/edit source dialog: a new source from the vital-record certificate
        // template, with the citation detail.
        private static void FillCertificate(Form form, string detail)
        {
            var dialog = Assert.IsType<AddEditSourceDialog>(form);
            dialog.SourceEditor.Template = SourceType.G7_5_VitalRecordsCertificateSource;
            Find<HintTextBox>(dialog.SourceEditor.View, "stateCountryHintTextBox").Text = "Ohio";
            Find<HintTextBox>(dialog.SourceEditor.View, "countyHintTextBox").Text = "Franklin";
            Find<TextBox>(dialog, "detailTextBox").Text = detail;
            Find<Button>(dialog, "okButton").PerformClick();
        }

        // A citation added on the birth's sources tab through a source template gets a new
        // source titled from the template's fields and is linked to the birth.
        [Fact]
        public void AddingACitationThroughATemplateTitlesItsSourceAndLinksItToTheFact()
        {
            OnUiThread(() =>
            {
                var person = Load();
                var tab = Tab(person, _birth);
                Modal(() => tab.Presenter.AddSource(_birth), form => FillCertificate(form, "No. 1234"));

                var citation = ((ICitationContainer)_dm.Facts.Get(_birth.ID)).Citations.GetAssociatedCitations().Single();
                Assert.Equal("Ohio, Franklin", citation.Master.Title);
                Assert.Equal("No. 1234", citation.Location);
                Assert.Equal(citation.ID, tab.SelectedSource.ID);
                Assert.Single(_dm.MasterSources.GetAll());
            });
        }

        // Editing a citation on the fact's tab changes its detail, its source kept.
        [Fact]
        public void EditingACitationChangesItsDetail()
        {
            OnUiThread(() =>
            {
                var person = Load();
                var master = _dm.MasterSources.Create(new MasterSourceData { Title = "Parish register" });
                var created = _dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4" });
                ((ICitationContainer)_birth).Citations.Attach(created);
                var tab = Tab(person, _birth);

                Modal(() => tab.Presenter.EditSource(tab.Sources.Cast<ICitation>().Single()), form =>
                {
                    Assert.Equal("p. 4", Find<TextBox>(form, "detailTextBox").Text);
                    Find<TextBox>(form, "detailTextBox").Text = "p. 5";
                    Find<Button>(form, "okButton").PerformClick();
                });
                var citation = _dm.Citations.Get(created.ID);
                Assert.Equal("p. 5", citation.Location);
                Assert.Equal(master.ID, citation.Master.ID);
            });
        }

        // A copied citation pasted on another fact is a new citation of the same source; a
        // rated one keeps the rating; deleting the link and then the unlinked citation leaves the
        // other.
        [Fact]
        public void CopyRateAndDeleteCitations()
        {
            OnUiThread(() =>
            {
                var person = Load();
                var master = _dm.MasterSources.Create(new MasterSourceData { Title = "Parish register" });
                var citation = _dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4" });
                ((ICitationContainer)_birth).Citations.Attach(citation);

                var death = Tab(person, _death);
                death.Presenter.CopiedSourceIDs = new[] { citation.ID };
                death.Presenter.CopySource();
                var copy = death.Sources.Cast<ICitation>().Single();
                Assert.NotEqual(citation.ID, copy.ID);
                Assert.Equal(master.ID, copy.Master.ID);

                Modal(() => death.Presenter.RateSource(_death, copy), form =>
                {
                    Find<ComboBox>(form, "original").SelectedIndex = 1;
                    Find<ComboBox>(form, "primary").SelectedIndex = 1;
                    ((Button)form.AcceptButton).PerformClick();
                });
                var rated = (IEvidence)((ICitationContainer)_dm.Facts.Get(_death.ID)).Citations.GetAssociatedCitations().Single();
                Assert.True(rated.Original);
                Assert.True(rated.Primary);
                Assert.Null(rated.Clear);

                AnsweringMessageBox(() => AnsweringMessageBox(() => death.Presenter.DeleteSource((ICitationContainer)_death, copy),
                    box => box.DialogResult = DialogResult.Yes),
                    box => box.DialogResult = DialogResult.Yes);
                Assert.Empty(death.Sources);
                Assert.Null(_dm.Citations.Get(copy.ID));
                Assert.NotNull(_dm.Citations.Get(citation.ID));
            });
        }

        // Link finds a citation of the tree in the find-a-source dialog (narrowed by the typed
        // text) and links it to the fact; Replace then swaps it on the fact for the one found.
        [Fact]
        public void FindingACitationLinksItAndReplacingSwapsIt()
        {
            OnUiThread(() =>
            {
                var person = Load();
                var master = _dm.MasterSources.Create(new MasterSourceData { Title = "Parish register" });
                var page4 = _dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4" });
                var page9 = _dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 9" });
                var tab = Tab(person, _birth);

                Modal(() => tab.Presenter.LinkSource(_birth), form =>
                {
                    Find<TextBox>(form, "findTextBox").Text = "p. 9";
                    Assert.Single(Find<ListBox>(form, "citationListBox").Items);
                    Find<Button>(form, "okButton").PerformClick();
                });
                Assert.Equal(page9.ID, ((ICitationContainer)_dm.Facts.Get(_birth.ID)).Citations.GetAssociatedCitations().Single().ID);

                Modal(() => tab.Presenter.ReplaceSource(tab.Sources.Cast<ICitation>().Single()), form =>
                {
                    Find<TextBox>(form, "findTextBox").Text = "p. 4";
                    Find<Button>(form, "okButton").PerformClick();
                });
                Assert.Equal(page4.ID, ((ICitationContainer)_dm.Facts.Get(_birth.ID)).Citations.GetAssociatedCitations().Single().ID);
            });
        }

        // A citation's usage lists what it is linked to.
        [Fact]
        public void CitationUsageListsItsLinks()
        {
            OnUiThread(() =>
            {
                var person = Load();
                var master = _dm.MasterSources.Create(new MasterSourceData { Title = "Parish register" });
                var citation = _dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4" });
                ((ICitationContainer)_birth).Citations.Attach(citation);
                var tab = Tab(person, _birth);

                int usage = -1;
                Modal(() => tab.Presenter.ShowSourceUsage(citation), form => usage = ((CitationUsageView)form).Usage.Count);
                Assert.Equal(1, usage);
            });
        }

        // Deleting a source's link to a person himself, while the sources view lists that
        // source's links, keeps the rows of its links to his facts.
        [Fact]
        public void DeletingAPersonsOwnLinkKeepsTheSourcesFactRowsListed()
        {
            OnUiThread(() =>
            {
                Load();
                var tom = (IPerson)_root.State["SelectedPerson"];
                var master = _dm.MasterSources.Create(new MasterSourceData { Title = "Parish register" });
                var citation = _dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4" });
                ((ICitationContainer)_birth).Citations.Attach(citation);
                var sources = _root.WorkItems.AddNew<WorkItem>();
                var view = sources.Items.AddNew<FTM.UI.SourceModule.SourcesPeoplePlaceView>();
                Assert.NotEqual(IntPtr.Zero, view.Handle);
                var presenter = sources.Items.FindByType<FTM.UI.SourceModule.SourcesPeoplePlaceViewPresenter>().Single();
                presenter.OnSourceSelected(this, new FTM.Shared.EventArgs<ICitation>(citation));
                for (int i = 0; i < 200 && !presenter.Evidences.Any(); i++)
                    System.Threading.Thread.Sleep(50);

                presenter.HandleSourceLinkDeleted(this, new FTM.Shared.EventArgs<Tuple<ICitationContainer, ICitation>>(Tuple.Create((ICitationContainer)tom, citation)));

                Assert.Equal(_birth.ID, presenter.Evidences.Single().Item2.ID);
            });
        }

        // A new source needs a title: with no template field filled in, OK says so and the dialog
        // stays open; nothing is added.
        [Fact]
        public void ANewSourceWithABlankTitleIsRefused()
        {
            OnUiThread(() =>
            {
                var person = Load();
                var tab = Tab(person, _birth);
                bool stayedOpen = false;
                string caption = null, title = null;
                Modal(() => tab.Presenter.AddSource(_birth), form =>
                {
                    var dialog = (AddEditSourceDialog)form;
                    title = dialog.Text;
                    dialog.SourceEditor.Template = SourceType.G1_24_FirsthandKnowledgeSource;
                    AnsweringMessageBox(() => Find<Button>(dialog, "okButton").PerformClick(), box => { caption = box.Text; box.Close(); });
                    stayedOpen = dialog.Visible && dialog.DialogResult == DialogResult.None;
                });
                Assert.True(stayedOpen);
                Assert.Equal(title, caption);
                Assert.Empty(_dm.Citations.GetAll());
                Assert.Empty(_dm.MasterSources.GetAll());
            });
        }

        // Edit > Master repositories opens the repository view with the tree's repositories;
        // deleting one there removes it and moves the selection to the other. Edit > Master
        // sources renames a source.
        [Fact]
        public void MasterSourcesAndRepositories()
        {
            OnUiThread(() =>
            {
                Load();
                var archives = _dm.Repositories.Create(new RepositoryData { Name = "State Archives" });
                var library = _dm.Repositories.Create(new RepositoryData { Name = "Town Library" });
                var master = _dm.MasterSources.Create(new MasterSourceData { Title = "Parish regster" });

                Modal(() => _root.Commands["EditMasterRepositories"].Execute(), form =>
                {
                    var view = Assert.IsType<MasterRepositoryView>(form);
                    Assert.Equal(2, Find<ListBox>(view, "repositoryListBox").Items.Count);
                    view.SelectedRepository = library;
                    AnsweringMessageBox(() => Find<Button>(view, "deleteButton").PerformClick(), box => box.DialogResult = DialogResult.Yes);
                    Assert.Equal(archives.ID, view.SelectedRepository.ID);
                });
                Assert.Equal(new[] { archives.ID }, _dm.Repositories.GetAll().Select(r => r.ID).ToArray());

                Modal(() => _root.Commands["EditMasterSources"].Execute(), form =>
                {
                    var view = Assert.IsType<MasterSourcesView>(form);
                    view.SelectedSource = view.Controls.Find("sourceListBox", true).Cast<ListBox>().Single().Items.Cast<IMasterSource>().Single();
                    view.SourceTitle = "Parish register";
                    view.Rename();
                });
                Assert.Equal("Parish register", _dm.MasterSources.Get(master.ID).Title);
            });
        }
    }
}
