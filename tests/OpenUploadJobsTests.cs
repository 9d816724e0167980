using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Sync;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Translators;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;
using Xunit;
using SyncManager = FTM.Sync.Composite.SyncManager;

namespace FTM.Tests
{
    /// <summary>
    /// A tree opens with what the shell registers, and the upload and link runs
    /// the upload the upload dialog makes. FTMApplication and FTMController can't load
    /// under Mono (their fields hold WPF types): the shell's services are the ones its
    /// AddServices code registers, read from that code, and the controller's steps run with the
    /// classes they call. The sync engine keeps its running instance in a static.
    /// </summary>
    [Collection("SyncEngine")]
    public class OpenUploadJobsTests : TreeFileTestBase
    {
        public OpenUploadJobsTests() : base("OpenUploadJobs") { }

        /// <summary>The methods a method's body calls, in order.</summary>
        private static IEnumerable<MethodBase> CallsIn(MethodInfo method)
        {
            var opCodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);
            byte[] il = method.GetMethodBody().GetILAsByteArray();
            for (int i = 0; i < il.Length;)
            {
                OpCode op = opCodes[il[i] == 0xFE ? unchecked((short)(0xFE00 | il[i + 1])) : il[i]];
                i += op.Size;
                switch (op.OperandType)
                {
                    case OperandType.InlineNone: break;
                    case OperandType.ShortInlineBrTarget:
                    case OperandType.ShortInlineI:
                    case OperandType.ShortInlineVar: i += 1; break;
                    case OperandType.InlineVar: i += 2; break;
                    case OperandType.InlineI8:
                    case OperandType.InlineR: i += 8; break;
                    case OperandType.InlineSwitch: i += 4 + 4 * BitConverter.ToInt32(il, i); break;
                    case OperandType.InlineMethod:
                        yield return method.Module.ResolveMethod(BitConverter.ToInt32(il, i));
                        i += 4;
                        break;
                    default: i += 4; break;
                }
            }
        }

        /// <summary>
        /// The shell's root with the services FTMApplication.AddServices registers for the given
        /// contracts: each AddNew&lt;TService, TRegisterAs&gt; its code makes, after the translator
        /// service it adds first.
        /// </summary>
        private static WorkItem ShellServices(params Type[] contracts)
        {
            var root = new WorkItem();
            root.Services.Add<IEntityTranslatorService>(WebServiceProxies.Translator.Service);
            MethodInfo addNew = typeof(ServiceCollection).GetMethods().Single(m => m.Name == "AddNew" && m.GetGenericArguments().Length == 2);
            foreach (MethodBase call in CallsIn(typeof(FTMApplication).GetMethod("AddServices", BindingFlags.Instance | BindingFlags.NonPublic)))
            {
                if (call is MethodInfo registration && registration.IsGenericMethod && registration.GetGenericMethodDefinition() == addNew
                    && contracts.Contains(registration.GetGenericArguments()[1]))
                    addNew.MakeGenericMethod(registration.GetGenericArguments()).Invoke(root.Services, null);
            }
            return root;
        }

        /// <summary>
        /// The shell's open of the tree the Plan workspace names (FTMController.OnOpenFtmFile →
        /// OpenFtmDatabase → OnOpenFtmDatabase), the steps that need no WPF window: the file opens
        /// through the provider factory, the tree is the data service, its changes go through
        /// the sync service, which gets the shell's transfer and locator services and opens the
        /// tree's sync tables.
        /// </summary>
        public class ShellOpen
        {
            [ServiceDependency]
            public WorkItem WorkItem { get; set; }

            public DataManager Tree;
            public IFtmFileDatabase Storage;
            public Exception Stop;

            [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("OpenFtmFile")]
            public void OnOpenFtmFile(object sender, EventArgs<Tuple<string, bool>> e)
            {
                try
                {
                    var factory = DbProviderFactory.Default;
                    Storage = factory.CreateStorageProvider(e.Data.Item1);
                    Assert.True(Storage.Open(e.Data.Item2));
                    IFtmDatabaseNext db = factory.CreateDataProvider(Storage);
                    Tree = new DataManager(db);
                    WorkItem.RootWorkItem.Services.Add<IFtmDatabaseNext>(db);
                    ProjectSettingsProvider.DataProvider = Tree.NextDB;
                    WorkItem.Services.Add<IDataService>(Tree);

                    SyncManager syncManager = WorkItem.Services.Get<ISyncService>(true) as SyncManager;
                    Tree.NextDB.SetCustomSyncManager(new EntitySyncManager(syncManager, new DbSyncManager(db, Storage.IDatabaseManager().GetSyncProvider())));
                    var syncService = WorkItem.Services.Get<ISyncService>(true);
                    syncManager.TransferService = WorkItem.Services.Get<ITransferService>(true);
                    syncManager.LocatorService = WorkItem.Services.Get<ILocatorService>(true);
                    syncService.SetDatabaseIsReadOnly(Storage.IsReadOnly);
                    syncService.OpenDatabase(Storage.IDatabaseManager().SyncManager, Tree.Settings.ProjectID);
                }
                catch (Exception ex)
                {
                    Stop = ex;
                }
            }
        }

        // A tree made in the new-tree panel opens as the shell opens it: the services the
        // open asks for are the ones the shell registers (the transfer service among them), the
        // sync service opens the new tree, which is linked to no online tree, and its home person
        // is the one the panel made.
        [Fact]
        public void NewTreeOpensWithTheServicesTheShellRegisters()
        {
            var factory = typeof(DbProviderFactory).GetField("s_default", BindingFlags.NonPublic | BindingFlags.Static);
            object kept = factory.GetValue(null);
            factory.SetValue(null, new SQLiteProviderFactory());
            WorkItem root = ShellServices(typeof(ISyncService), typeof(ITransferService), typeof(ILocatorService));
            ShellOpen shell = null;
            try
            {
                ModalDialogs.OnUiThread(() =>
                {
                    shell = root.Items.AddNew<ShellOpen>();
                    root.Commands.AddNew<Microsoft.Practices.SmartClient.Library.Commands.MyCommand>("CloseFtmDatabase");
                    root.Commands.AddNew<Microsoft.Practices.SmartClient.Library.Commands.MyCommand>("Plan_View");
                    var create = root.Items.AddNew<PlanNewProjectPanel>()._createView;
                    create.projectNameTextBox.Text = "Lee";
                    create.projectLocationLabel.Text = _dir;
                    create.givenNamesTextBox.Text = "Mary";
                    create.surnameTextBox.Text = "Lee";
                    create.sexComboBox.SelectedItem = Sex.Female;
                    create.btnCreate.PerformClick();
                });

                Assert.Null(shell.Stop);
                var sync = (SyncManager)root.Services.Get<ISyncService>();
                Assert.Same(root.Services.Get<ITransferService>(), sync.TransferService);
                Assert.Null(sync.GetCurrentState());
                Assert.Equal("Mary", shell.Tree.People.Get(shell.Tree.HomePerson).Name.GivenName);
            }
            finally
            {
                (root.Services.Get<ISyncService>() as IDisposable)?.Dispose();
                ProjectSettingsProvider.DataProvider = null;
                shell?.Storage?.Close();
                factory.SetValue(null, kept);
            }
        }

        // Upload and link (UploadToFenbera, InitialSyncToFenbera): the upload dialog's progress
        // dialog exports the tree into the upload it hands back; the handler runs that upload with
        // its progress (under the toolbar), which follows the upload's steps as far as the online
        // tree service, which can't be reached: nothing is linked.
        [Fact]
        public void UploadTheDialogMakesRunsWithItsProgressAsFarAsTheUnreachableServer()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var options = new SyncImportOptions { TreeName = "Lee family", FtmFullFilename = _file, FtmFilename = "tree" };
            var keptLocations = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            string keptUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;
            var keptValidateState = FTM.Shared.Settings.Default.SyncValidateState;
            // A member signed in, the online tree at an address where nothing answers.
            WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(new WorkItem());
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(
                () => new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes("{\"version\":\"1\"}")) });
            WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"),
                new API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" }));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                using (var engine = new SyncManager())
                {
                    engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", dm.Settings.ProjectID, true);
                    FTM.UI.PlanModule.SpecificSyncEntities.IUploadSyncEntity upload = null;
                    Exception stop = null;
                    System.Threading.ThreadExceptionEventHandler atLoad = (s, e) => stop = e.Exception;
                    // The upload dialog's OK (UploadToVeldaniaDialog.RunExport). The progress
                    // dialog's view is WPF: under Mono its Load stops there (its loop reports it),
                    // while its workers export the tree and make the upload.
                    ModalDialogs.OnUiThread(() =>
                    {
                        System.Windows.Forms.Application.ThreadException += atLoad;
                        try
                        {
                            using (var dialog = new BulkUploadProgressDialog(false, null))
                            {
                                dialog.InitBulkUpload(dm, engine, options, null);
                                dialog.ShowDialog();
                                upload = dialog.Success ? dialog.SyncEntity : null;
                            }
                        }
                        finally
                        {
                            System.Windows.Forms.Application.ThreadException -= atLoad;
                        }
                    });
                    Assert.Contains("PresentationFramework", stop?.Message ?? "");
                    Assert.NotNull(upload);

                    // The handler's run of it (FTMController.RunUpload).
                    var cancel = new CancellationTokenSource();
                    var progress = new UploadProgressViewModel(GlobalStrings.UploadProgress,
                        string.Format(GlobalStrings.UploadingToFenberaFromFTM, "tree", upload.VeldaniaTreeName), "tree", Environment.MachineName, upload);
                    progress.CancelationRequested += (s, a) => cancel.Cancel();
                    bool success = upload.ExecuteAsync(cancel.Token).Result;

                    Assert.False(success);
                    Assert.Equal("Lee family", progress.FenberaMemberTree);
                    Assert.Equal(13, progress.TotalStepCount);
                    Assert.Equal(2, progress.CurrentTotalStep);
                    Assert.Equal(GlobalStrings.CreatingYourFamilyTreeOnFenbera, progress.StepDescription);
                    var error = Assert.IsType<RestServiceProviderException>(engine.Error);
                    Assert.Equal(WebExceptionStatus.ConnectFailure, Assert.IsType<WebException>(error.InnerException).Status);
                    Assert.Null(engine.GetCurrentState());
                }
            }
            finally
            {
                ProjectSettingsProvider.DataProvider = null;
                FTM.Shared.Settings.Default.SyncValidateState = keptValidateState;
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = keptUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = keptLocations;
                WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(null);
            }
        }
    }
}
