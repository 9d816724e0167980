using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.FamilySearchPanel;
using FTM.UI.PlanModule.Views.SyncUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using SyncEngine = FTM.Sync.Manager.SyncManager;

namespace FTM.Tests
{
    /// <summary>
    /// The Plan module's sync screens: conflicts the sync engine finds between the tree file's and
    /// the online changes, settled through AutoResolveConflictsDialog and its presenter.
    /// </summary>
    public class PlanSyncTests : TreeFileTestBase
    {
        public PlanSyncTests() : base("PlanSync")
        {
        }

        // A person whose birth was changed in the tree file (Leeds) and online (York), as the engine
        // finds it on a tree file the test makes.
        private ConflictCollection Conflicts(out Project ftmChanges, out Project amtChanges)
        {
            var dm = Open(true);
            int personId = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }).ID;
            _db.Close();
            _db = null;
            Project Changes(string birthPlace)
            {
                var changes = new Project();
                var person = new Person { Id = personId.ToString(), AmtId = "P-1", Operation = OperationType.Modify };
                person.Facts.Add(new Fact { Id = "B-1", AmtId = "P-1-birth", Token = FactTokenName.Birth, Type = "Birth", Value = birthPlace, Operation = OperationType.Modify });
                changes.People.Add(person);
                return changes;
            }

            ftmChanges = Changes("Leeds");
            amtChanges = Changes("York");
            var ftmId = Guid.NewGuid();
#pragma warning disable CS0618 // opening the sync tables alone is what the test needs
            using (var engine = new SyncEngine(true))
            {
                engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", ftmId, true);
                engine.SetSyncState(new FtmSyncState { FtmId = ftmId, TreeId = 42, TreeName = "Lee" }, false);
                return engine.IdentifyConflicts(ftmChanges, amtChanges, new HashSet<string>());
            }
#pragma warning restore CS0618
        }

        // The dialog lists each conflict; "keep the tree file's version" clears the online change, so
        // the resolved online changes leave the person alone, while the tree file's change stays to
        // be uploaded.
        [Fact]
        public void ConflictsAreSettledForTheTreeFileThroughTheDialog()
        {
            var conflicts = Conflicts(out Project ftmChanges, out Project amtChanges);
            string[] listed = null;
            ModalDialogs.OnUiThread(() =>
            {
                using (var dialog = new AutoResolveConflictsDialog { Presenter = new AutoResolveConflictsDialogPresenter() })
                {
                    dialog.Conflicts = conflicts;
                    ModalDialogs.Modal(() => dialog.ShowDialog(), form =>
                    {
                        var list = form.Controls.Find("listViewConflicts", true).OfType<ListView>().Single();
                        listed = list.Items.Cast<ListViewItem>().Single().SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
                        form.Controls.Find("radioButtonFTM", true).OfType<RadioButton>().Single().Checked = true;
                        form.Controls.Find("buttonContinue", true).OfType<Button>().Single().PerformClick();
                    });
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    amtChanges = dialog.AmtProject(amtChanges);
                    ftmChanges = dialog.FtmProject(ftmChanges);
                }
            });

            Assert.Equal(new[] { "Birth", "York" }, listed.Skip(1));
            var online = Assert.Single(amtChanges.People);
            Assert.Equal(OperationType.None, Assert.Single(online.Facts).Operation);
            Assert.Equal(OperationType.None, online.Operation);
            Assert.Equal(OperationType.Modify, Assert.Single(Assert.Single(ftmChanges.People).Facts).Operation);
        }

        // Taking the online version instead keeps the online change to be written to the tree file
        // and drops the tree file's change from the upload.
        [Fact]
        public void ConflictsSettledForTheOnlineTreeDropTheTreeFilesChange()
        {
            var conflicts = Conflicts(out Project ftmChanges, out Project amtChanges);
            var presenter = new AutoResolveConflictsDialogPresenter { Conflicts = conflicts };

            presenter.ResolveFenbera();

            Assert.Equal(OperationType.None, Assert.Single(Assert.Single(ftmChanges.People).Facts).Operation);
            Assert.Equal(OperationType.Modify, Assert.Single(Assert.Single(amtChanges.People).Facts).Operation);
        }

        // The new-tree panel's FamilySearch download view, through its service as its view model
        // registers it on the work item: the account's tree name needs the FamilySearch sign-in (the
        // sign-in stand-in); nobody signs in, so there is none and the view stays disabled.
        [Fact]
        public void FamilySearchDownloadViewGetsNoTreeWithoutTheSignIn()
        {
            var steps = new List<InstallerLib.Registration.RegistrationSteps>();
            Action<InstallerLib.Registration.RegistrationSteps> asked = steps.Add;
            WebServiceProxies.FamilySearch.FamilySearchSecurity.OnDisplayRegistrationDialog += asked;
            try
            {
                var root = new Microsoft.Practices.CompositeUI.WorkItem();
                root.Services.AddNew<WebServiceProxies.FamilySearch.FamilySearchServices, FTM.Shared.Controls.ResearchService.IFamilySearchServices>();
                var service = root.Services.AddNew<FamilySearchPanelService, IFamilySearchPanelService>();

                var (isAccountWithTree, personId, _, treeName) = service.GetFamilySearchTreeName().Result;

                Assert.False(isAccountWithTree);
                Assert.Equal(string.Empty, personId);
                Assert.Equal(string.Empty, treeName);
                Assert.Equal(InstallerLib.Registration.RegistrationSteps.LoginAttempt, Assert.Single(steps));
            }
            finally
            {
                WebServiceProxies.FamilySearch.FamilySearchSecurity.OnDisplayRegistrationDialog -= asked;
            }
        }

        // Sync duplicates: a tree file's person and an online person match when their father, mother,
        // spouses and children match by name, sex, birth and death; one relative born elsewhere is
        // no match.
        [Fact]
        public void PeopleMatchWhenTheirRelativesMatchByFacts()
        {
            // The tree file's people are keyed by Id, the online people by AmtId.
            Person Someone(string id, string amtId, string given, string birthPlace)
            {
                var person = new Person { Id = id, AmtId = amtId };
                person.Facts.Add(new Fact { Token = FactTokenName.Name, Given = given, Family = "Lee" });
                person.Facts.Add(new Fact { Token = FactTokenName.Birth, Date = new FTM.Sync.Data.Date { Value = "1870" }, Place = new FTM.Sync.Data.Place { Value = birthPlace } });
                return person;
            }
            List<Person> Family(string prefix, string fatherBirthPlace)
            {
                var child = Someone(prefix == "" ? "1" : null, prefix + "1", "Ann", "York");
                child.Relationships.Add(new Relationship { Role = Role.HusbandFather, Target = prefix == "" ? "2" : prefix + "2" });
                return new List<Person> { child, Someone(prefix == "" ? "2" : null, prefix + "2", "John", fatherBirthPlace) };
            }
            var comparer = new FTM.UI.PlanModule.Views.SyncUI.SyncDuplicate.SyncRelationsComporator(null);

            Assert.True(comparer.IsEqual("1", "A1", Family("", "Leeds"), Family("A", "Leeds")));
            Assert.False(comparer.IsEqual("1", "A1", Family("", "Leeds"), Family("A", "Hull")));
        }

        // FamilySearch download: the export is read into a sync project by the download's reader
        // and imported as a new tree file, as TreeDownloader joins them (its WPF progress dialog
        // can't run under Mono); the new tree holds the two people, the child's father linked.
        [Fact]
        public void FamilySearchExportIsImportedAsANewTree()
        {
            typeof(FTM.Data.NextDB.DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new FTM.Data.DB.SQLite.SQLiteProviderFactory());
            Fenbera.PersonModel.Person Fs(string gid, string given, Fenbera.PersonModel.GenderEnum sex)
            {
                var person = new Fenbera.PersonModel.Person { Gid = new Fenbera.PersonModel.GID(gid) };
                person.Names.Add(new Fenbera.PersonModel.Name { Given = given, Surname = "Lee" });
                person.Genders.Add(new Fenbera.PersonModel.Gender(sex));
                return person;
            }
            var father = Fs("1:1030", "John", Fenbera.PersonModel.GenderEnum.Male);
            var child = Fs("2:1030", "Ann", Fenbera.PersonModel.GenderEnum.Female);
            child.Family.Add(new Fenbera.PersonModel.FamilyRelation { Type = Fenbera.PersonModel.FamilyRelationType.Father, TargetGid = father.Gid });
            var export = new FTM.Services.FamilySearch.ExportPersonResponse { Data = new Fenbera.PersonModel.Container() };
            export.Data.Persons.Add(father);
            export.Data.Persons.Add(child);

            var provided = FTM.Sync.Shared.API3.ProvideDataCreator.Create(export);
            var project = new FTM.Sync.Shared.FS.FSTreesDataReader(FTM.Sync.Shared.SchemaType.FamilySearchTrees, null)
                .ReadProjectAsync(provided, System.Threading.CancellationToken.None).Result;
            Assert.True(new FTM.Sync.Shared.FS.TreeImporter(null, null).ImportFile(project, _file, System.Threading.CancellationToken.None).Result);

            var people = Open(false).People.GetAll().ToDictionary(p => p.Name.GivenName);
            Assert.Equal(new[] { "Ann", "John" }, people.Keys.OrderBy(k => k));
            Assert.Equal(Sex.Female, people["Ann"].Sex);
            Assert.Equal("John", people["Ann"].Father.Name.GivenName);
        }

        // The upload progress dialog opened with no sync service, which it takes as a refused
        // authorization: nothing is uploaded and the dialog closes itself as failed (Abort).
        [Fact]
        public void UploadProgressWithNoSyncServiceClosesItselfAsFailed()
        {
            var dm = Open(true);
            var options = new SyncImportOptions { TreeName = "Lee family", FtmFullFilename = _file };
            var result = DialogResult.None;
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                ModalDialogs.OnUiThread(() =>
                {
                    // The dialog's view is WPF: under Mono its Load stops there, and its loop reports it.
                    System.Threading.ThreadExceptionEventHandler atLoad = (s, e) => { };
                    Application.ThreadException += atLoad;
                    try
                    {
                        using (var dialog = new FTM.UI.PlanModule.BulkUploadProgressDialog(false, null))
                        using (var stop = new Timer { Interval = 10000 })
                        {
                            dialog.InitBulkUpload(dm, null, options, null);
                            // Ends a dialog that does not close by itself.
                            stop.Tick += (s, e) => dialog.Close();
                            stop.Start();
                            result = dialog.ShowDialog();
                        }
                    }
                    finally
                    {
                        Application.ThreadException -= atLoad;
                    }
                });
            }
            finally
            {
                ProjectSettingsProvider.DataProvider = null;
            }
            Assert.Equal(DialogResult.Abort, result);
        }
    }
}
