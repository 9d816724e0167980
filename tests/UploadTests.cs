using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FTM.Export;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.UI.PlanModule.SpecificSyncEntities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Issue 17, the upload dialog's job (File › Upload to the online tree): the bulk upload
    /// progress dialog exports the tree file into a sync project and hands it to the bulk upload
    /// entity, which makes the online tree and fills it.
    /// </summary>
    [Collection("SyncEngine")]
    public class UploadTests : TreeFileTestBase
    {
        public UploadTests() : base("Upload") { }

        [Fact]
        public void BulkUploadOfATreeFileEndsAtTheUnreachableServiceWithNoTreeLeftBehind()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Ray/"), Sex = Sex.Female });
            var ftmId = Guid.NewGuid();
            var options = new SyncImportOptions { TreeName = "Ray family", TreeRights = 1, FtmFullFilename = _file };
            // An earlier upload was cut off after it made its online tree.
            dm.NextDB.DbSettingsManager.FenberaTempTree = "77";
            var keptValidateState = Settings.Default.SyncValidateState;

            // A member is signed in, and the online tree is at an address where nothing answers
            // (as SyncEngineTests sets it up).
            var keptLocations = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            string keptUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;
            WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(new Microsoft.Practices.CompositeUI.WorkItem());
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(
                () => new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes("{\"version\":\"1\"}")) });
            var token = new API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
            WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            try
            {
                using (var engine = new FTM.Sync.Composite.SyncManager())
                {
                    engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", ftmId, true);
                    // What the dialog's upload worker hands the entity: the exported project.
                    Project project = new VeldaniaSyncExportGenerator().GenerateProject(dm, engine);
                    var entity = new BulkUploadEntity(engine, ftmId, project, null, options, dm);
                    bool? done = null;
                    entity.ExecutionDone += (s, ok) => done = ok;

                    Assert.False(entity.ExecuteAsync(CancellationToken.None).Result);

                    Assert.False(done);
                    var error = Assert.IsType<RestServiceProviderException>(engine.Error);
                    Assert.Equal(WebExceptionStatus.ConnectFailure, Assert.IsType<WebException>(error.InnerException).Status);
                    // The upload leaves no sync state in the file, marks the failed sync for the
                    // next check, and drops the cut-off upload's tree (the server can't be asked
                    // to delete it either).
                    Assert.Null(engine.GetCurrentState());
                    Assert.Equal(SyncValidateState.Error, Settings.Default.SyncValidateState);
                    Assert.Equal("", dm.NextDB.DbSettingsManager.FenberaTempTree);
                }
            }
            finally
            {
                Settings.Default.SyncValidateState = keptValidateState;
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = keptUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = keptLocations;
                WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(null);
            }
        }
    }
}
