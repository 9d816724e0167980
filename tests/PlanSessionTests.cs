using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The Plan module's own controller (ModuleController, as its Module starts it) running the
    /// file jobs, on tree files the tests make. Its toolbar part (Run: the cloud-backup button, a
    /// WPF control) can't run under Mono; its command handlers and event subscriptions can.
    /// </summary>
    public class PlanSessionTests : TreeFileTestBase
    {
        public PlanSessionTests() : base("PlanSession")
        {
            // The program reads its tree-file factory from App.config; the tests have none.
            typeof(FTM.Data.NextDB.DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new FTM.Data.DB.SQLite.SQLiteProviderFactory());
        }

        // The shell's commands the controller calls, and the controller built as the module builds it.
        private static ControlledWorkItem<ModuleController> PlanModule(WorkItem root)
        {
            root.CommandType = typeof(MyCommand);
            return root.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
        }

        // Answers each modal dialog as it comes up (progress dialogs close by themselves) until the
        // job ends; returns the kinds of dialog answered.
        private static System.Collections.Generic.List<string> Answering(Action job, Func<Form, bool> answer)
        {
            var answered = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !answered.Contains(f.GetType().Name + f.GetHashCode()));
                if (form != null && answer(form))
                    answered.Add(form.GetType().Name + form.GetHashCode());
            };
            timer.Start();
            try { job(); }
            finally { timer.Dispose(); }
            return answered.Select(a => new string(a.TakeWhile(char.IsLetter).ToArray())).ToList();
        }

        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var d in AllControls(c))
                    yield return d;
            }
        }

        // With no tree open, the Plan module's compact command asks for the file, then
        // checks, analyses and compacts it: the space of deleted people is given back.
        [Fact]
        public void CompactCommandWithNoTreeOpenCompactsTheChosenFile()
        {
            var dm = Open(true);
            var people = Enumerable.Range(0, 40).Select(i => dm.People.Create(new PersonData { Name = new PersonName("Person" + i + " /Lee/"), Sex = Sex.Male })).ToList();
            foreach (var person in people)
                dm.People.Delete(person);
            _db.Close();
            _db = null;
            // Connections the closed tree left to the finalizer would keep VACUUM from running.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            long before = new FileInfo(_file).Length;
            var oldDirectory = Environment.CurrentDirectory;
            System.Collections.Generic.List<string> dialogs = null;
            try
            {
                ModalDialogs.OnUiThread(() =>
                {
                    var root = ShellRoot("LaunchFileCompacter");
                    PlanModule(root);
                    dialogs = Answering(() => root.Commands["LaunchFileCompacter"].Execute(), form =>
                    {
                        if (form is CompactFileView)
                        {
                            ((Button)form.Controls.Find("buttonOK", true).Single()).PerformClick();
                            return true;
                        }
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            form.Close();
                            return true;
                        }
                        var open = AllControls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open");
                        if (open == null)
                            return false;
                        // The file dialog: the tree's path typed in, then Open.
                        AllControls(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = _file;
                        open.PerformClick();
                        return true;
                    });
                });
            }
            finally
            {
                Environment.CurrentDirectory = oldDirectory;
            }

            Assert.Contains("CompactFileView", dialogs);
            Assert.True(new FileInfo(_file).Length < before);
        }

        // An opened tree is recorded as the current project by the Plan module: a tree without a
        // project id gets one, saved into the tree file (the online sync needs it), with its counts.
        [Fact]
        public void OpenedTreeWithoutProjectIdGetsOneSavedIntoIt()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            _db.DbSettingsManager.ProjectId = "";
            var oldProject = FTM.Shared.MyProject.Current;
            try
            {
                ModalDialogs.OnUiThread(() =>
                {
                    var root = new WorkItem();
                    root.Services.Add<IDataService>(dm);
                    PlanModule(root);
                    root.EventTopics["FtmDatabaseOpened"].Fire(this, new FTM.Shared.EventArgs<string>(_file), root, Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);
                });
                Assert.True(Guid.TryParse(_db.DbSettingsManager.ProjectId, out var id));
                Assert.Equal(id, FTM.Shared.MyProject.Current.ID);
                Assert.Equal(2, FTM.Shared.MyProject.Current.CountPeople);
                var reopened = Open(false);
                Assert.Equal(id.ToString(), _db.DbSettingsManager.ProjectId);
            }
            finally
            {
                FTM.Shared.MyProject.Current = oldProject;
            }
        }

        // Runs the shell's Back Up command (the Plan module's handler, under the active work item)
        // with this test's folder as the project folder, answering its dialogs; returns their names.
        private System.Collections.Generic.List<string> BackUp(DataManager dm, Func<Form, bool> answer)
        {
            var settings = FTM.Shared.Settings.Default;
            var oldFolder = settings.ProjectFolder;
            settings.ProjectFolder = _dir;
            FTM.Data.ProjectSettingsProvider.DataProvider = dm.NextDB;
            System.Collections.Generic.List<string> dialogs = null;
            try
            {
                ModalDialogs.OnUiThread(() =>
                {
                    var root = ShellRoot("BackupFtmDatabase");
                    root.Services.Add<IDataService>(dm);
                    root.Workspaces.Add(new Microsoft.Practices.SmartClient.Library.Workspaces.WindowWorkspace(), "ModalWindows");
                    // The shell's activation service, with the root active as when the shell runs.
                    root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
                    root.Activate();
                    PlanModule(root);
                    dialogs = Answering(() => root.Commands["BackupFtmDatabase"].Execute(), answer);
                });
            }
            finally
            {
                settings.ProjectFolder = oldFolder;
                FTM.Data.ProjectSettingsProvider.DataProvider = null;
            }
            return dialogs;
        }

        // From the shell's Back Up command: the backup file holds the tree file.
        [Fact]
        public void BackupCommandWritesTheBackupOfTheOpenTree()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            BackUp(dm, form =>
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    form.Close();
                    return true;
                }
                // The backup runs in the OK button's click, outside the timer's tick, so that
                // the message it ends with is answered too.
                var ok = form.Controls.Find("btnOK", true).OfType<Button>().SingleOrDefault();
                if (ok != null)
                    form.BeginInvoke(new Action(ok.PerformClick));
                return ok != null;
            });
            var file = Directory.GetFiles(_dir, "*.ftmb").Single();
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(file))
                Assert.Contains(zip.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>(), e => e.Name.EndsWith("tree.ftm"));
        }

        // With the removable-media option chosen and its drive then gone (the list empty): OK
        // asks for a valid folder and keeps the dialog open, and nothing is backed up.
        [Fact]
        public void BackupToARemovedDriveAsksForAFolderAndWritesNothing()
        {
            Exception error = null;
            var dialogs = BackUp(Open(true), form =>
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    form.Close();
                    return true;
                }
                var ok = form.Controls.Find("btnOK", true).OfType<Button>().SingleOrDefault();
                if (ok == null)
                    return false;
                form.BeginInvoke(new Action(() =>
                {
                    form.Controls.Find("rbtnRemovableMedia", true).OfType<RadioButton>().Single().Checked = true;
                    var drives = form.Controls.Find("removableDriveList", true).OfType<ComboBox>().Single();
                    drives.Items.Clear();
                    drives.ResetText();
                    try { ok.PerformClick(); }
                    catch (Exception ex) { error = ex; }
                    form.Close();
                }));
                return true;
            });
            Assert.Null(error);
            Assert.Contains("MessageBoxForm", dialogs);
            Assert.Empty(Directory.GetFiles(_dir, "*.ftmb"));
        }

        // 011: a person-model export (JSON) imported as a new tree: the people with their names,
        // sex and birth, the couple and their child, and the source are in the tree.
        [Fact]
        public void PersonModelExportImportedAsANewTreeHoldsTheFamily()
        {
            Fenbera.PersonModel.Person Person(long id, string given, Fenbera.PersonModel.GenderEnum sex)
            {
                var p = new Fenbera.PersonModel.Person(new Fenbera.PersonModel.GID(id, 1));
                p.Names.Add(new Fenbera.PersonModel.Name { Given = given, Surname = "Lee" });
                p.Genders.Add(new Fenbera.PersonModel.Gender { Value = sex });
                return p;
            }
            var john = Person(1, "John", Fenbera.PersonModel.GenderEnum.Male);
            var ann = Person(2, "Ann", Fenbera.PersonModel.GenderEnum.Female);
            var mary = Person(3, "Mary", Fenbera.PersonModel.GenderEnum.Female);
            john.Family.Add(new Fenbera.PersonModel.FamilyRelation { Type = Fenbera.PersonModel.FamilyRelationType.Wife, TargetGid = ann.Gid });
            mary.Family.Add(new Fenbera.PersonModel.FamilyRelation { Type = Fenbera.PersonModel.FamilyRelationType.Father, TargetGid = john.Gid });
            mary.Family.Add(new Fenbera.PersonModel.FamilyRelation { Type = Fenbera.PersonModel.FamilyRelationType.Mother, TargetGid = ann.Gid });
            mary.Events.Add(new Fenbera.PersonModel.Event { Type = Fenbera.PersonModel.EventType.Birth, Date = "3 Mar 1901", Place = "Boston" });
            var container = new Fenbera.PersonModel.Container();
            container.Persons.Add(john);
            container.Persons.Add(ann);
            container.Persons.Add(mary);
            container.Sources.Add(new Fenbera.PersonModel.CitationSource { Title = "Parish register" });
            string file = Path.Combine(_dir, "family.json");
            File.WriteAllText(file, Newtonsoft.Json.JsonConvert.SerializeObject(container));

            var dm = Open(true);
            var provider = new FTM.Import.Import.PersonModelImportProvider(file);
            Assert.True(provider.InitImport(FTM.Import.ImportMode.New, _db, dm, false));
            Assert.True(provider.DoImport(), provider.CriticalError);

            dm = Open(false);
            var people = dm.People.GetAll().ToDictionary(p => p.Name.GivenName);
            Assert.Equal(new[] { "Ann", "John", "Mary" }, people.Keys.OrderBy(k => k));
            Assert.Equal(Sex.Female, people["Ann"].Sex);
            Assert.Equal(1901, ((Date)people["Mary"].Birth.Date).Year);
            Assert.Equal("Boston", people["Mary"].Birth.Place.Name.Text);
            Assert.Equal("John", people["Mary"].Father.Name.GivenName);
            Assert.Equal("Ann", people["Mary"].Mother.Name.GivenName);
            Assert.Single(dm.Relationships.GetAll());
            Assert.Equal("Parish register", dm.MasterSources.GetAll().Single().Title);
        }

        // A family exported to GEDCOM 5.5 names its spouses and child, and the child points back at it;
        // imported again as a new tree, the child has both parents.
        [Fact]
        public void GedcomExportKeepsTheFamilyThroughAnImport()
        {
            var dm = Open(true);
            var john = dm.People.Create(new PersonData { Name = new PersonName("John /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var mary = dm.People.Create(new PersonData { Name = new PersonName("Mary /Lee/"), Sex = Sex.Female });
            dm.Relationships.Create(new RelationshipData { Primary = john, Secondary = ann }).AddChild(mary);

            string ged = Path.Combine(_dir, "export.ged");
            var exporter = new FTM.Export.GedcomExportProvider();
            Assert.True(exporter.InitExport(dm, ged, false));
            exporter.SelectedPeople = null;
            exporter.IncludeLivingPeople = true;
            Assert.True(exporter.RunExport());
            var lines = File.ReadAllLines(ged).Select(l => l.Trim()).ToArray();
            int fam = Array.FindIndex(lines, l => l.EndsWith(" FAM"));
            Assert.True(fam > 0);
            Assert.Contains(lines.Skip(fam + 1).TakeWhile(l => !l.StartsWith("0 ")), l => l.StartsWith("1 CHIL @"));
            Assert.Contains(lines, l => l.StartsWith("1 FAMC @"));

            _db.Close();
            _db = null;
            File.Delete(_file);
            dm = Open(true);
            var provider = new FTM.Import.GedcomImportProvider(ged);
            Assert.True(provider.InitImport(FTM.Import.ImportMode.New, _db, dm, false));
            Assert.True(provider.DoImport(), provider.CriticalError);
            dm = Open(false);
            var child = dm.People.GetAll().Single(p => p.Name.GivenName == "Mary");
            Assert.Equal("John", child.Father.Name.GivenName);
            Assert.Equal("Ann", child.Mother.Name.GivenName);
        }
    }
}
