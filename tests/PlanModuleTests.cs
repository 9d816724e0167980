using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.UI.PlanModule;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.UI.Common;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Workspaces;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The Plan module's file jobs through its own controllers, on tree files the tests make.
    /// </summary>
    public class PlanModuleTests : TreeFileTestBase
    {
        public PlanModuleTests() : base("PlanModule") { }

        // Backs the open tree up through the backup dialog, as the Plan module's BackupFtmDatabase
        // handler runs it, with the dialog's media box set as given; returns the backup's entries.
        private string[] BackUp(DataManager dm, bool withMedia)
        {
            var settings = FTM.Shared.Settings.Default;
            var oldFolder = settings.ProjectFolder;
            settings.ProjectFolder = _dir;
            // The shell points the tree's settings at the open tree; the backup date is kept there.
            FTM.Data.ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                bool succeeded = false;
                ModalDialogs.OnUiThread(() =>
                {
                    var root = new WorkItem();
                    root.Services.Add<IDataService>(dm);
                    root.Workspaces.Add(new WindowWorkspace(), "ModalWindows");
                    var backup = root.WorkItems.AddNew<ControlledWorkItem<BackupFileController>>();
                    ModalDialogs.Modal(() => backup.Run(), form =>
                    {
                        ((CheckBox)form.Controls.Find("cboxIncludeExternalMedia", true).Single()).Checked = withMedia;
                        // The backup ends with a message telling where the file went: closed as the user does.
                        using (var answer = new Timer { Interval = 100 })
                        {
                            answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")?.Close();
                            answer.Start();
                            ((Button)form.Controls.Find("btnOK", true).Single()).PerformClick();
                        }
                    });
                    succeeded = (bool)backup.State["Succeeded"];
                });
                Assert.True(succeeded);
                Assert.False(string.IsNullOrEmpty(dm.Settings.FileBackupDate));
            }
            finally
            {
                settings.ProjectFolder = oldFolder;
                FTM.Data.ProjectSettingsProvider.DataProvider = null;
            }
            var file = Directory.GetFiles(_dir, "*.ftmb").Single();
            using (var zip = new ZipFile(file))
                return zip.Cast<ZipEntry>().Select(e => e.Name.Replace('\\', '/')).ToArray();
        }

        // A backup without media holds the tree file, not the files of its media folder.
        [Fact]
        public void BackupWithoutMediaHoldsTheTreeFileOnly()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            Directory.CreateDirectory(_db.MediaDirectory);
            File.WriteAllText(Path.Combine(_db.MediaDirectory, "letter.txt"), "Dear Ann");

            var entries = BackUp(dm, false);

            Assert.Contains("tree.ftm", entries);
            Assert.DoesNotContain(entries, e => e.EndsWith("letter.txt"));
        }

        // With media, the backup also holds the files of the tree's media folder.
        [Fact]
        public void BackupWithMediaHoldsTheMediaFolder()
        {
            var dm = Open(true);
            Directory.CreateDirectory(_db.MediaDirectory);
            File.WriteAllText(Path.Combine(_db.MediaDirectory, "letter.txt"), "Dear Ann");

            var entries = BackUp(dm, true);

            Assert.Contains("tree.ftm", entries);
            Assert.Contains(entries, e => e.EndsWith("/letter.txt"));
        }

        // A backup made by the backup dialog, restored through the restore controller (as the
        // shell's RestoreFtmDatabase command runs it, with the backup handed over) into a new file
        // chosen in the save dialog: the restored tree holds the people, its media folder the files.
        [Fact]
        public void BackupRestoredIntoANewFileHoldsThePeopleAndMedia()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            Directory.CreateDirectory(_db.MediaDirectory);
            File.WriteAllText(Path.Combine(_db.MediaDirectory, "letter.txt"), "Dear Ann");
            BackUp(dm, true);
            _db.Close();
            _db = null;
            var backup = Directory.GetFiles(_dir, "*.ftmb").Single();
            var target = Path.Combine(_dir, "restored.ftm");
            string opened = null;
            var oldDirectory = Environment.CurrentDirectory;
            try
            {
                ModalDialogs.OnUiThread(() =>
                {
                    var root = new WorkItem();
                    root.State["RestoreFileName"] = backup;
                    var restore = root.WorkItems.AddNew<ControlledWorkItem<RestoreFtmDatabaseController>>();
                    var opener = root.Items.AddNew<OpenFtmFileListener>();
                    ModalDialogs.Modal(() => restore.Run(), form =>
                    {
                        // The save dialog: the new file's path typed in, then Save.
                        var name = AllControls(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                        name.Text = target;
                        AllControls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
                    });
                    opened = opener.Opened;
                });
            }
            finally
            {
                Environment.CurrentDirectory = oldDirectory;
            }

            Assert.Equal(target, opened);
            var factory = new FTM.Data.DB.SQLite.SQLiteProviderFactory();
            var storage = factory.CreateStorageProvider(target);
            Assert.True(storage.Open());
            _db = factory.CreateDataProvider(storage, true);
            Assert.Equal("Ann", new DataManager(_db).People.GetAll().Single().Name.GivenName);
            Assert.Equal("Dear Ann", File.ReadAllText(Path.Combine(_db.MediaDirectory, "letter.txt")));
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

        // Hears the restore controller ask the shell to open the restored tree.
        public class OpenFtmFileListener
        {
            public string Opened;

            [EventSubscription("OpenFtmFile")]
            public void OnOpenFtmFile(object sender, FTM.Shared.EventArgs<Tuple<string, bool>> e)
            {
                Opened = e.Data.Item1;
            }
        }
    }
}
