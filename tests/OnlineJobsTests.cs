using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.Linq;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Sync;
using FTM.Sync.Data;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies.API3.Authorization;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// The online jobs from the handlers the program runs them with, as far as the
    /// stand-ins' answers: the sync now run, its conflicts step, the upload and the download of
    /// an online tree and the FamilySearch match of the tree's people. The sync engine keeps its
    /// running instance in a static, so these run in the sync engine's collection.
    /// </summary>
    [Collection("SyncEngine")]
    public class OnlineJobsTests : TreeFileTestBase
    {
        public OnlineJobsTests() : base("OnlineJobs") { }

        /// <summary>
        /// The online tree at an address where nothing answers, as the program sets the sync up at
        /// start (the throttle manager's work item and the service locations), with a member
        /// signed in or nobody.
        /// </summary>
        internal sealed class AtAnUnreachableServer : IDisposable
        {
            private readonly TaldaTor.Shared.LocationConfiguration.ILocationProvider _keptLocations = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            private readonly string _keptUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;

            public AtAnUnreachableServer(bool signedIn = true)
            {
                WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(new WorkItem());
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(
                    () => new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes("{\"version\":\"1\"}")) });
                var token = new API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
                if (signedIn)
                    WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                        new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
            }

            public void Dispose()
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = _keptUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = _keptLocations;
                WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(null);
            }
        }

        // The text a message box shows (Mono's message box form keeps it in a field).
        internal static string MessageText(Form box)
        {
            var field = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return field?.GetValue(box) as string;
        }

        private static IPerson AddPerson(DataManager dm, string name) =>
            dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Female });

        // Sync now (IncrementalSyncDown, IncrementalSyncDownOnShutdown): the linked tree's run
        // asks the online tree service for the tree, which can't be reached; the user is told.
        [Fact]
        public void SyncNowEndsAtTheUnreachableServerAndTellsTheUser()
        {
            var dm = Open(true);
            AddPerson(dm, "Ann /Lee/");
            var ftmId = Guid.NewGuid();
            using (new AtAnUnreachableServer())
            using (var engine = new FTM.Sync.Composite.SyncManager())
            {
                engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", ftmId, true);
                engine.SetSyncState(new FtmSyncState { FtmId = ftmId, TreeId = 4201, TreeName = "Lee" }, false);
                var root = new WorkItem();
                root.Services.Add<IDataService>(dm);
                root.Services.Add<ISyncService>(engine);
                bool success = true;
                string caption = null, text = null;

                OnUiThread(() => Modal(() =>
                {
                    var run = root.WorkItems.AddNew<ControlledWorkItem<IncrementalSyncController>>();
                    run.Run();
                    success = run.Controller.Success;
                }, box => { caption = box.Text; text = MessageText(box); }));

                Assert.False(success);
                Assert.Equal(GlobalStrings.SyncError, caption);
                Assert.Equal(GlobalStrings.ThereWasAnErrorConnectingToYourOnlineTree, text);
            }
        }

        // Conflicts: the run's conflicts step shows the conflicts the engine finds (a birth
        // changed in the tree file and online); keeping the tree file's version leaves it to be
        // uploaded and drops the online change.
        [Fact]
        public void SyncConflictsAreSettledInTheConflictsDialog()
        {
            var dm = Open(true);
            int personId = AddPerson(dm, "Ann /Lee/").ID;
            Project Changes(string birthPlace)
            {
                var changes = new Project();
                var person = new Person { Id = personId.ToString(), AmtId = "P-1", Operation = OperationType.Modify };
                person.Facts.Add(new Fact { Id = "B-1", AmtId = "P-1-birth", Token = FactTokenName.Birth, Type = "Birth", Value = birthPlace, Operation = OperationType.Modify });
                changes.People.Add(person);
                return changes;
            }
            Project ftmChanges = Changes("Leeds"), amtChanges = Changes("York");
            var ftmId = Guid.NewGuid();
            ConflictCollection conflicts;
#pragma warning disable CS0618 // opening the sync tables alone is what the test needs
            using (var engine = new FTM.Sync.Manager.SyncManager(true))
            {
                engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", ftmId, true);
                engine.SetSyncState(new FtmSyncState { FtmId = ftmId, TreeId = 4202, TreeName = "Lee" }, false);
                conflicts = engine.IdentifyConflicts(ftmChanges, amtChanges, new HashSet<string>());
            }
#pragma warning restore CS0618
            bool settled = false;

            OnUiThread(() => Modal(() => settled = new IncrementalSyncController().SettleConflicts(conflicts, ref ftmChanges, ref amtChanges), form =>
            {
                form.Controls.Find("radioButtonFTM", true).OfType<RadioButton>().Single().Checked = true;
                form.Controls.Find("buttonContinue", true).OfType<Button>().Single().PerformClick();
            }));

            Assert.True(settled);
            Assert.Equal(OperationType.Modify, Assert.Single(Assert.Single(ftmChanges.People).Facts).Operation);
            Assert.Equal(OperationType.None, Assert.Single(Assert.Single(amtChanges.People).Facts).Operation);
        }

        // Upload and link (UploadToFenbera, InitialSyncToFenbera → the upload dialog → its
        // progress dialog): with nobody signed in the progress dialog asks for the sign-in, which
        // the sign-in stand-in refuses, so nothing is exported or uploaded.
        [Fact]
        public void UploadWithoutASignInEndsAtTheRefusedSignIn()
        {
            var dm = Open(true);
            AddPerson(dm, "Ann /Lee/");
            var options = new SyncImportOptions { TreeName = "Lee family", FtmFullFilename = _file };
            int signInsAsked = 0;
            Action asked = () => signInsAsked++;
            WebServiceProxies.FTMSecurity.OnDisplayLoginDialogOnly += asked;
            using (new AtAnUnreachableServer(signedIn: false))
            using (var engine = new FTM.Sync.Composite.SyncManager())
            using (var dialog = new BulkUploadProgressDialog(false, null))
            {
                engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", Guid.NewGuid(), true);
                // The open tree's settings (the program sets them when the tree opens).
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                try
                {
                    dialog.InitBulkUpload(dm, engine, options, null);
                }
                finally
                {
                    ProjectSettingsProvider.DataProvider = null;
                    WebServiceProxies.FTMSecurity.OnDisplayLoginDialogOnly -= asked;
                }

                Assert.Equal(1, signInsAsked);
                Assert.False(dialog.Success);
                Assert.Null(engine.GetCurrentState());
            }
        }

        // Download an online tree (the download view's tree not linked here → the bulk
        // download dialog): the tree service can't be reached, no tree file is made, and the
        // engine's error is what the view tells the user.
        [Fact]
        public void DownloadOfAnOnlineTreeEndsAtTheUnreachableServer()
        {
            var fileToSave = Path.Combine(_dir, "Lee family.ftm");
            using (new AtAnUnreachableServer())
            using (var engine = new FTM.Sync.Manager.SyncManager(true))
            using (var dialog = new BulkDownloadProgressDialog(null))
            {
                dialog.InitBulkDownload(null, engine, null, new FTM.Services.MemberTreeAttributes { TreeId = 4203, Name = "Lee family" },
                    LinkedUnlinkedAction.Linked, fileToSave);

                dialog.API3DownloadTree();

                Assert.False(dialog.Success);
                Assert.IsType<WebServiceProxies.API3.Exception.RestServiceProviderException>(engine.Error);
                Assert.False(File.Exists(fileToSave));
            }
        }

        // Download of an online tree through the engine with no tree open (no sync tables): the
        // download ends at the unreachable server, and its state, for a tree not yet listed, is
        // returned and kept in the list of synced trees.
        [Fact]
        public void DownloadWithNoTreeOpenKeepsTheStateOfATreeNotYetListed()
        {
            using (new AtAnUnreachableServer())
            using (var engine = new FTM.Sync.Manager.SyncManager())
            {
                try
                {
                    var download = engine.DownloadProject("Lee family", 4205);

                    Assert.Equal(4205, download.State.TreeId);
                    using (var projects = new FTM.Sync.Shared.SyncProjects(true, true))
                        Assert.Equal("Lee family", projects.FindProject(4205)?.TreeName);
                }
                finally
                {
                    using (var projects = new FTM.Sync.Shared.SyncProjects())
                        projects.RemoveProject(4205);
                }
            }
        }

        // FamilySearch match and unmatch through the People module's handlers (the LDS strip,
        // the ordinance window's button, the main window's UnMatchPerson): the match asks for the
        // FamilySearch sign-in, which the stand-in refuses, so nothing is matched; a person matched
        // by a FamilySearch download keeps the id in the tree file, and unmatching removes it.
        [Fact]
        public void FamilySearchMatchIsRefusedAtTheSignInAndUnmatchRemovesTheMatch()
        {
            var dm = Open(true);
            var ann = AddPerson(dm, "Ann /Lee/");
            var root = ShellRoot("FamilySearchConnectPerson", "FamilySearchDisconnectPerson");
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<WebServiceProxies.FamilySearch.FamilySearchServices, FTM.Shared.Controls.ResearchService.IFamilySearchServices>();
            string catalog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
            string module = XDocument.Parse(catalog).Descendants("ModuleInfo").Select(e => (string)e.Attribute("AssemblyFile")).Single(f => f == "FTM.UI.Common.dll");
            new ModuleLoaderService().Load(root, new ModuleInfo(module));
            void Execute(string command, IPerson person) =>
                ((MyCommand)root.Commands[command]).Execute(new EventArgs<IFamilySearchPerson>((IFamilySearchPerson)person));

            Execute("FamilySearchConnectPerson", ann);
            Assert.Null(((IFamilySearchPerson)dm.People.Get(ann.ID)).Id);

            ((IFamilySearchPerson)dm.People.Get(ann.ID)).Connect("KWZ1-ABC", "Ready");
            dm = Open(false);
            var matched = (IFamilySearchPerson)dm.People.Get(ann.ID);
            Assert.Equal("KWZ1-ABC", matched.Id);
            Assert.Equal("Ready", matched.Status);
            root.Services.Remove<IDataService>();
            root.Services.Add<IDataService>(dm);

            Execute("FamilySearchDisconnectPerson", (IPerson)matched);

            dm = Open(false);
            Assert.Null(((IFamilySearchPerson)dm.People.Get(ann.ID)).Id);
            Assert.Empty(dm.People.Get(ann.ID).Facts.FindAll((FactTypeID)FactType.PidFs));
        }
    }
}
