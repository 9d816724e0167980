using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The Plan workspace (037) through its own presenters and controllers, over tree files made in the test.
    /// </summary>
    public class PlanWorkspaceTests : TreeFileTestBase
    {
        public PlanWorkspaceTests() : base("PlanWorkspace") { }

        // The tasks panel the Plan workspace shows, with the presenter it makes for itself.
        private static PlanProjectTasksPanelPresenter TasksPresenter(DataManager dm, out PlanProjectTasksPanel view)
        {
            var workItem = new WorkItem();
            workItem.Services.Add<IDataService>(dm);
            view = workItem.Items.AddNew<PlanProjectTasksPanel>();
            var presenter = workItem.Items.FindByType<PlanProjectTasksPanelPresenter>().Single();
            workItem.Activate();
            return presenter;
        }

        // A research task added through the tasks panel is in the tree file when it is opened again.
        [Fact]
        public void ResearchTaskAddedInTheTasksPanelIsReadBackFromTheReopenedTree()
        {
            PlanProjectTasksPanel view;
            var presenter = TasksPresenter(Open(true), out view);
            presenter.CreateTask(new TaskData { Text = "Find the 1901 census", Priority = 2, DueDate = new DateTime(2030, 3, 4) }, new string[0]);

            presenter = TasksPresenter(Open(false), out view);
            presenter.OnFtmDatabaseOpened(this, EventArgs.Empty);
            var task = presenter.Tasks.Single();
            Assert.Equal("Find the 1901 census", task.Text);
            Assert.Equal(new DateTime(2030, 3, 4), task.DueDate);
            Assert.Equal(2, task.Priority);
            var list = (ListView)view.Controls["listViewTasks"];
            var row = list.Items.Cast<ListViewItem>().Single();
            Assert.Equal("Find the 1901 census", row.Text);

            // Removed through the panel, it is gone from the tree file.
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            row.Selected = true;
            ((Button)view.Controls.Find("buttonRemove", true).Single()).PerformClick();
            presenter = TasksPresenter(Open(false), out view);
            presenter.OnFtmDatabaseOpened(this, EventArgs.Empty);
            Assert.Empty(presenter.Tasks);
        }

        // A damaged tree file is checked and, when the user agrees, repaired in place.
        [Fact]
        public void IntegrityCheckRepairsADamagedTreeWhenTheUserAgrees()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            _db.Close();
            _db = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // An index page overwritten with zeros: the rows are whole, the file is not sound.
            long page, pageSize;
            using (var conn = new SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA page_size";
                    pageSize = Convert.ToInt64(cmd.ExecuteScalar());
                    cmd.CommandText = "SELECT rootpage FROM sqlite_master WHERE type = 'index' AND sql IS NOT NULL LIMIT 1";
                    page = Convert.ToInt64(cmd.ExecuteScalar());
                }
            }
            using (var file = new FileStream(_file, FileMode.Open))
            {
                file.Position = (page - 1) * pageSize;
                file.Write(new byte[pageSize], 0, (int)pageSize);
            }

            var workItem = new WorkItem().WorkItems.AddNew<ControlledWorkItem<CheckAndFixIntegrityFileController>>();
            workItem.Controller.FileName = _file;
            bool asked = false;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    var prompt = Application.OpenForms.OfType<DamagedFtmTree>().FirstOrDefault(f => f.Visible);
                    if (prompt == null)
                        return;
                    asked = true;
                    prompt.DialogResult = DialogResult.OK;
                };
                timer.Start();
                workItem.Run();
            }

            Assert.True(asked);
            Assert.Equal(false, workItem.State["Cancelled"]);
            using (var conn = new SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA integrity_check";
                    Assert.Equal("ok", cmd.ExecuteScalar());
                }
            }
            Assert.Equal("Ann", Open(false).People.GetAll().Single().Name.GivenName);
        }

        // The tree's summary panel shows its home person and counts its people once the tree is open.
        [Fact]
        public void SummaryPanelShowsTheHomePersonAndCountsThePeople()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var bob = dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            dm.HomePerson = bob.ID;
            var workItem = new WorkItem();
            workItem.Services.Add<IDataService>(dm);
            var view = workItem.Items.AddNew<PlanProjectSummaryPanel>();
            var presenter = workItem.Items.FindByType<PlanProjectSummaryPanelPresenter>().Single();

            // As the program does when it opens a tree: the tree's settings are read from it.
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                presenter.OnFtmDatabaseOpened(this, new FTM.Shared.EventArgs<string>(_file));
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (view.Controls.Find("labelMarriages", true).Single().Text == string.Empty && watch.Elapsed < TimeSpan.FromSeconds(20))
                    System.Threading.Thread.Sleep(20);
            }
            finally
            {
                ProjectSettingsProvider.DataProvider = null;
            }

            Assert.Equal("Bob Lee", view.Controls.Find("linkHomePerson", true).Single().Text);
            Assert.Equal("2", view.Controls.Find("labelPeople", true).Single().Text);
        }

        // The new-tree panel as the Plan workspace makes it; its create view writes the tree
        // file with the first person, her birth and her parents, and asks the shell to open it.
        [Fact]
        public void NewTreeCreatedInTheNewTreePanelHoldsThePersonAndHerParents()
        {
            typeof(DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new SQLiteProviderFactory());
            string opened = null;
            ModalDialogs.OnUiThread(() =>
            {
                var root = ShellRoot("CloseFtmDatabase", "Plan_View");
                var listener = root.Items.AddNew<PlanModuleTests.OpenFtmFileListener>();
                var panel = root.Items.AddNew<PlanNewProjectPanel>();
                var create = panel._createView;
                create.projectNameTextBox.Text = "Lee";
                create.projectLocationLabel.Text = _dir;
                create.givenNamesTextBox.Text = "Mary";
                create.surnameTextBox.Text = "Lee";
                create.sexComboBox.SelectedItem = Sex.Female;
                create.birthDateTextBox.Text = "1901";
                create.birthPlaceTextBox.Text = "Boston";
                create.fatherGivenNamesTextBox.Text = "John";
                create.fatherSurnameTextBox.Text = "Lee";
                create.motherGivenNamesTextBox.Text = "Ann";
                create.motherSurnameTextBox.Text = "Smith";
                create.btnCreate.PerformClick();
                opened = listener.Opened;
                // The form is cleared once the tree is made.
                Assert.Equal(string.Empty, create.givenNamesTextBox.Text);
            });

            Assert.Equal(Path.Combine(_dir, "Lee.ftm"), opened);
            var storage = new SQLiteProviderFactory().CreateStorageProvider(opened);
            Assert.True(storage.Open());
            _db = new SQLiteProviderFactory().CreateDataProvider(storage, true);
            var people = new DataManager(_db).People.GetAll().ToDictionary(p => p.Name.GivenName);
            Assert.Equal(new[] { "Ann", "John", "Mary" }, people.Keys.OrderBy(k => k));
            var mary = people["Mary"];
            Assert.Equal(Sex.Female, mary.Sex);
            Assert.Equal(1901, ((Date)mary.Birth.Date).Year);
            Assert.Equal("Boston", mary.Birth.Place.Name.Text);
            Assert.Equal("John", mary.Father.Name.GivenName);
            Assert.Equal("Ann", mary.Mother.Name.GivenName);
        }

        // A tree file of that name already there is replaced only when the user agrees; declined,
        // the file is left as it was and nothing is opened.
        [Fact]
        public void NewTreeOverAnExistingFileIsNotMadeWhenTheUserDeclines()
        {
            string existing = Path.Combine(_dir, "Lee.ftm");
            File.WriteAllText(existing, "keep");
            string opened = null;
            ModalDialogs.OnUiThread(() =>
            {
                var root = ShellRoot("CloseFtmDatabase", "Plan_View");
                var listener = root.Items.AddNew<PlanModuleTests.OpenFtmFileListener>();
                var create = root.Items.AddNew<PlanNewProjectPanel>()._createView;
                create.projectNameTextBox.Text = "Lee";
                create.projectLocationLabel.Text = _dir;
                create.givenNamesTextBox.Text = "Mary";
                ModalDialogs.Modal(() => create.btnCreate.PerformClick(), form => { });
                opened = listener.Opened;
            });

            Assert.Null(opened);
            Assert.Equal("keep", File.ReadAllText(existing));
        }

        // The shell's part in opening a tree: it opens the file it is asked to and offers the tree
        // as the data service.
        public class ShellOpener
        {
            [ServiceDependency]
            public WorkItem WorkItem { get; set; }

            public string Opened;
            public IFtmDatabaseNext Db;

            [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("OpenFtmFile")]
            public void OnOpenFtmFile(object sender, FTM.Shared.EventArgs<Tuple<string, bool>> e)
            {
                Opened = e.Data.Item1;
                var factory = new SQLiteProviderFactory();
                var storage = factory.CreateStorageProvider(Opened);
                Assert.True(storage.Open());
                Db = factory.CreateDataProvider(storage, true);
                WorkItem.Services.Add<IDataService>(new DataManager(Db));
            }
        }

        // File > Import as the new-tree panel runs it: the command opens the import view on the
        // file, Save imports it through the import dialog into a new tree in the trees folder, and
        // the shell is asked to open that tree.
        [Fact]
        public void GedcomImportedFromTheNewTreePanelIsOpenedAsANewTree()
        {
            typeof(DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new SQLiteProviderFactory());
            string ged = Path.Combine(_dir, "family.ged");
            File.WriteAllText(ged, "0 HEAD\n1 GEDC\n2 VERS 5.5\n1 CHAR UTF-8\n0 @I1@ INDI\n1 NAME John /Smith/\n1 SEX M\n" +
                "0 @I2@ INDI\n1 NAME Mary /Jones/\n1 SEX F\n0 @F1@ FAM\n1 HUSB @I1@\n1 WIFE @I2@\n0 TRLR\n");
            string folder = FTM.Shared.Settings.Default.ProjectFolder;
            FTM.Shared.Settings.Default.ProjectFolder = _dir;
            ShellOpener shell = null;
            try
            {
                ModalDialogs.OnUiThread(() =>
                {
                    var root = ShellRoot("CloseFtmDatabase", "Plan_View", "ImportNewDatabase");
                    shell = root.Items.AddNew<ShellOpener>();
                    var panel = root.Items.AddNew<PlanNewProjectPanel>();
                    ((Microsoft.Practices.SmartClient.Library.Commands.MyCommand)root.Commands["ImportNewDatabase"]).Execute(new FTM.Shared.EventArgs<string>(ged));
                    ((Button)panel.Controls.Find("btnSaveProject", true).Single()).PerformClick();
                    var watch = System.Diagnostics.Stopwatch.StartNew();
                    while (shell.Opened == null && watch.Elapsed < TimeSpan.FromSeconds(60))
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                });
            }
            finally
            {
                FTM.Shared.Settings.Default.ProjectFolder = folder;
            }

            Assert.Equal(Path.Combine(_dir, "family.ftm"), shell.Opened);
            _db = shell.Db;
            var dm = new DataManager(_db);
            Assert.Equal(new[] { "Jones", "Smith" }, dm.People.GetAll().Select(p => p.Name.FamilyName).OrderBy(n => n));
            Assert.Single(dm.Relationships.GetAll());
        }
    }
}
