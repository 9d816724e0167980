using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.DB.SQLite;
using FTM.Export;
using FTM.Shared;
using FTM.Import;
using FTM.UI.PlanModule;
using ImExGED;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using DbProviderFactory = FTM.Data.NextDB.DbProviderFactory;

namespace FTM.Tests
{
    /// <summary>
    /// Importing a file as a new tree (037's import dialog over 011's providers), on files the tests make.
    /// </summary>
    public class PlanImportTests : TreeFileTestBase
    {
        public PlanImportTests() : base("PlanImport")
        {
            // The program reads its tree-file factory from App.config; the tests have none.
            typeof(DbProviderFactory).GetField("s_default", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new SQLiteProviderFactory());
        }

        private const string Gedcom = "0 HEAD\n1 SOUR TEST\n1 GEDC\n2 VERS 5.5\n2 FORM LINEAGE-LINKED\n1 CHAR UTF-8\n" +
            "0 @I1@ INDI\n1 NAME John /Smith/\n1 SEX M\n0 @I2@ INDI\n1 NAME Mary /Jones/\n1 SEX F\n" +
            "0 @F1@ FAM\n1 HUSB @I1@\n1 WIFE @I2@\n0 TRLR\n";

        // Runs the dialog as the new-tree panel does and waits for its outcome.
        private string RunImport(string fileToImport, out bool completed, bool useMemoryDatabase = false)
        {
            bool done = false, ok = false;
            string error = null;
            var dialog = new ImportDialog(fileToImport, _file, useMemoryDatabase);
            dialog.ImportCompleted += (s, e) => { ok = true; done = true; dialog.Close(); };
            dialog.ImportFailed += (s, e) => { error = e.Data; done = true; };
            dialog.ImportCancelled += (s, e) => done = true;
            dialog.RunImport();
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done);
            Assert.Equal(_file, dialog.FileName);
            completed = ok;
            return error;
        }

        // A GEDCOM file imported through the import dialog is a new tree with its people and family.
        [Fact]
        public void GedcomImportedThroughTheImportDialogIsANewTree()
        {
            string ged = Path.Combine(_dir, "in.ged");
            File.WriteAllText(ged, Gedcom);
            bool completed;
            string error = RunImport(ged, out completed);

            Assert.True(completed, error);
            var dm = Open(false);
            Assert.Equal(new[] { "Jones", "Smith" }, dm.People.GetAll().Select(p => p.Name.FamilyName).OrderBy(n => n));
            Assert.Single(dm.Relationships.GetAll());
        }

        // A gedzip (the GEDCOM in a zip) goes to the gedzip provider; imported in memory, the
        // tree reaches its file when the import closes it.
        [Fact]
        public void GedzipImportedThroughTheImportDialogIsANewTree()
        {
            string gedzip = Path.Combine(_dir, "in.gedzip");
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(gedzip)))
            {
                zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("gedcom.ged"));
                // A gedzip holds GEDCOM 7.
                byte[] bytes = Encoding.UTF8.GetBytes(Gedcom.Replace("2 VERS 5.5\n2 FORM LINEAGE-LINKED\n1 CHAR UTF-8\n", "2 VERS 7.0\n"));
                zip.Write(bytes, 0, bytes.Length);
            }
            bool completed;
            string error = RunImport(gedzip, out completed, true);

            Assert.True(completed, error);
            Assert.Equal(2, Open(false).People.GetAll().Count);
        }

        // Another program's file goes through ImportHelper; the stand-in import library reads no
        // foreign format, so the dialog reports the import's failure.
        [Fact]
        public void AnotherProgramsFileThatTheHelperCannotReadFailsTheImport()
        {
            string paf = Path.Combine(_dir, "old tree.paf");
            File.WriteAllText(paf, "a tree of another program");
            bool completed;
            string error = RunImport(paf, out completed);

            Assert.False(completed);
            Assert.Equal(ImportStrings.ImportUnknownErrorRestart, error);
        }

        // The records ImportHelper writes for another program's file become people, a union
        // with its marriage, and a child of both.
        [Fact]
        public void TheHelpersRecordsBecomePeopleAUnionAndAChild()
        {
            var dm = Open(true);
            var provider = new XMLImportProvider(Path.Combine(_dir, "old.paf"));
            Assert.True(provider.InitImport(ImportMode.New, _db, dm, false));
            provider._factTypes = new XMLFactType(_db);
            var wrapper = new XMLWrapper();
            wrapper.Initialize(provider);
            IImportGedCom records = wrapper;

            records.OnPersona(1, 0, "<persona><NAME>John /Smith/</NAME><SEX>M</SEX><BIRT DATE=\"12 May 1901\" PLAC=\"Springfield, Ohio\"/></persona>", "I1");
            records.OnPersona(2, 0, "<persona><NAME>Mary /Jones/</NAME><SEX>F</SEX></persona>", "I2");
            records.OnPersona(3, 0, "<persona><NAME>Ann /Smith/</NAME></persona>", "I3");
            records.OnRelationship(1, "spouse", 2, 0, "<union><MARR DATE=\"1925\"/></union>", "F1");
            records.OnRelationship(3, "father", 1, 0, null, null);
            records.OnRelationship(3, "mother", 2, 0, null, null);
            records.OnCompletion();
            _db.SaveAllChanges();

            dm = Open(false);
            var john = dm.People.GetAll().Single(p => p.Name.GivenName == "John");
            Assert.Equal(Sex.Male, john.Sex);
            Assert.Equal(1901, ((Date)john.Birth.Date).Year);
            Assert.Equal("Springfield, Ohio", john.Birth.Place.Name.Text);
            Assert.Single(dm.Relationships.GetAll());
            var ann = dm.People.GetAll().Single(p => p.Name.GivenName == "Ann");
            Assert.Equal("John", ann.Father.Name.GivenName);
            Assert.Equal("Mary", ann.Mother.Name.GivenName);
        }
    
        // GEDCOM 7 is written without indentation under a 7.0 header.
        [Fact]
        public void Gedcom7ExportWritesAVersion7FileWithoutIndentation()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });

            string ged = Path.Combine(_dir, "export.ged");
            var exporter = new GedcomExportProvider7();
            exporter.FileExt = "ftmb";
            exporter.ZipPassword = string.Empty;
            Assert.True(exporter.InitExport(dm, ged, false));
            exporter.SelectedPeople = null;
            exporter.IncludeLivingPeople = true;
            Assert.True(exporter.RunExport());

            var lines = File.ReadAllLines(ged);
            Assert.Equal(new[] { "0 HEAD", "1 GEDC", "2 VERS 7.0.0" }, lines.Take(3).ToArray());
            int at = Array.FindIndex(lines, l => l.EndsWith(" INDI"));
            Assert.Equal(new[] { "1 NAME Ann /Lee/", "1 SEX F" }, lines.Skip(at + 1).Take(2).ToArray());
            Assert.Equal("0 TRLR", lines.Last());
        }

        // The crop of a person's preferred photo in a GEDCOM 7 file is kept on the person of the
        // new tree (the reader's photo-crop step).
        [Fact]
        public void Gedcom7PhotoCropIsKeptOnThePerson()
        {
            string ged = Path.Combine(_dir, "in.ged");
            File.WriteAllText(ged, "0 HEAD\n1 GEDC\n2 VERS 7.0\n" +
                "0 @I1@ INDI\n1 NAME Ann /Lee/\n1 SEX F\n1 OBJE @M1@\n2 _PHOTO\n2 CROP\n3 TOP 5\n3 LEFT 4\n3 WIDTH 20\n3 HEIGHT 10\n" +
                "0 @M1@ OBJE\n1 FILE ann.png\n2 FORM image/png\n0 TRLR\n");
            var dm = Open(true);
            var provider = new GedcomImportProvider(ged);
            Assert.True(provider.InitImport(ImportMode.New, _db, dm, false));
            Assert.True(provider.DoImport(), provider.CriticalError);

            Open(false);
            var crop = _db.DbPersonManager.GetAll().Single().PreferredMediaFileCrop;
            Assert.Equal(new double[] { 4, 5, 20, 10 }, new[] { crop.X, crop.Y, crop.Width, crop.Height });
        }
    
        // The tree exported as a tree file (FTMExportProvider) is a tree of its own with the
        // people and their family.
        [Fact]
        public void TreeFileExportIsATreeWithThePeopleAndTheirFamily()
        {
            var dm = Open(true);
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Ray/"), Sex = Sex.Female });
            dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = ann });

            string output = Path.Combine(_dir, "export.ftm");
            var exporter = new FTMExportProvider();
            Assert.True(exporter.InitExport(dm, output, false));
            exporter.SelectedPeople = null;
            exporter.IncludeLivingPeople = true;
            exporter.IncludePrivateFacts = true;
            exporter.IncludePrivateNotes = true;
            exporter.IncludeMedia = false;
            Assert.True(exporter.RunExport());
            _db.Close();
            _db = null;

            var factory = new SQLiteProviderFactory();
            var storage = factory.CreateStorageProvider(output);
            Assert.True(storage.Open());
            var exported = factory.CreateDataProvider(storage, true);
            try
            {
                var copy = new DataManager(exported);
                Assert.Equal(new[] { "Ann", "Tom" }, copy.People.GetAll().Select(p => p.Name.GivenName).OrderBy(n => n));
                Assert.Single(copy.Relationships.GetAll());
            }
            finally
            {
                exported.Close();
            }
        }
    
        // The books of another tree file are added to the open tree.
        [Fact]
        public void BooksOfAnotherTreeFileAreImported()
        {
            string other = Path.Combine(_dir, "other.ftm");
            var factory = new SQLiteProviderFactory();
            var storage = factory.CreateStorageProvider(other);
            Assert.True(storage.Create());
            var otherDb = factory.CreateDataProvider(storage, true);
            var book = otherDb.DbPublicationManager.CreatePublication();
            book.Name = "Lee family history";
            book.Type = "Book";
            book.Save();
            otherDb.SaveAllChanges();
            otherDb.Close();

            var dm = Open(true);
            using (var dialog = new ImportFtwBooksDialog(dm))
            {
                dialog.RunImportBooks(other);
                Assert.True(dialog.ImportComplete);
            }

            Open(false);
            Assert.Equal("Lee family history", _db.DbPublicationManager.GetAll().Single().Name);
        }
    
        // The dashboard options dialog keeps the sections the user leaves checked.
        [Fact]
        public void DashboardOptionsKeepTheSectionsLeftChecked()
        {
            var settings = FTM.UI.PlanModule.Properties.Settings.Default;
            settings.DashboardOptionFlags = 0xFFF;
            ModalDialogs.OnUiThread(() => ModalDialogs.Modal(
                () => new Microsoft.Practices.CompositeUI.WorkItem().WorkItems.AddNew<Microsoft.Practices.SmartClient.Library.ControlledWorkItem<DashboardOptionsController>>().Run(),
                form =>
                {
                    var list = (CheckedListBox)form.Controls.Find("listOptions", true).Single();
                    list.SetItemChecked(list.Items.IndexOf(DashboardOptions.ShowFeeds), false);
                    ((Button)form.Controls.Find("buttonOK", true).Single()).PerformClick();
                }));

            Assert.Equal(0xFFF & ~(int)DashboardOptions.ShowFeeds, settings.DashboardOptionFlags);
        }

        /// <summary>
        /// Tree dashboard: the recent view lists the recently used trees, newest first, and
        /// opening one runs the shell's OpenFtmDatabase command with its file and hides the window.
        /// </summary>
        [Fact]
        public void TheDashboardListsTheRecentTreesAndOpensOneThroughTheShell()
        {
            var root = new Microsoft.Practices.CompositeUI.WorkItem();
            string opened = null;
            root.Commands.AddNew<Microsoft.Practices.SmartClient.Library.Commands.MyCommand>("OpenFtmDatabase").ExecuteAction +=
                (s, e) => opened = ((EventArgs<string>)e).Data;
            var older = new MRUItem(Path.Combine(Path.GetTempPath(), "dash-older.ftm")) { LastAccessed = DateTime.Now.AddDays(-2) };
            var newer = new MRUItem(Path.Combine(Path.GetTempPath(), "dash-newer.ftm")) { LastAccessed = DateTime.Now.AddDays(-1) };
            var mru = FTM.Shared.Settings.Default.MRU;
            // The list stays in memory: the test writes no MRU file.
            using ((mru as MRUList)?.SuppressSaving())
            {
                mru.Add(older);
                mru.Add(newer);
                try
                {
                    var viewModel = new FTM.UI.PlanModule.Views.TreeDashBoard.ViewModel.TreeDashBoardViewModel(root);
                    var hidden = false;
                    viewModel.HideRequested += (s, e) => hidden = true;

                    var ours = viewModel.Trees.Where(t => t == older || t == newer).ToList();
                    Assert.Equal(new[] { newer, older }, ours);

                    viewModel.OpenTree(older);
                    Assert.Equal(older.Filename, opened);
                    Assert.True(hidden);
                }
                finally
                {
                    mru.Remove(older);
                    mru.Remove(newer);
                }
            }
        }
    }
}
