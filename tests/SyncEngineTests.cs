using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using FTM.Data;
using FTM.Shared;
using FTM.Sync.Data;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;
using Xunit;
using SyncEngine = FTM.Sync.Manager.SyncManager;

namespace FTM.Tests
{
    /// <summary>
    /// The sync engine (008's SyncManager) on a tree file the test makes: its own offline work on the
    /// tree file's sync tables, and an upload through the program's SyncManager (016's, over the
    /// engine) that reaches the online tree service, which can't be had (an unreachable server).
    /// </summary>
    [Collection("SyncEngine")]
    public class SyncEngineTests : TreeFileTestBase
    {
        public SyncEngineTests() : base("SyncEngine")
        {
        }

        private string MakeTreeFile(out int personId)
        {
            var dm = Open(true);
            personId = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }).ID;
            _db.Close();
            _db = null;
            return "Data Source=" + _file + ";Pooling=False";
        }

#pragma warning disable CS0618 // opening the sync tables alone is what the tests need
        [Fact]
        public void UploadedPersonIsMappedToItsOnlineIdInTheTreeFile()
        {
            string connection = MakeTreeFile(out int personId);
            var project = new Project();
            var person = new Person { Id = personId.ToString(), AmtId = "P-1", Operation = OperationType.Add };
            person.Facts.Add(new Fact { ClientId = "31", AmtId = "E-1", Token = FactTokenName.Birth, Operation = OperationType.Add });
            project.People.Add(person);

            using (var engine = new SyncEngine(true))
            {
                engine.OpenDatabase(connection, Guid.NewGuid(), true);
                engine.ImportMappings(project);

                Assert.Equal("P-1", engine.GetPersonAmtId((long)personId));
                Assert.Equal(personId, engine.GetPersonFtmId("P-1"));
                Assert.Equal("E-1", engine.GetFactAmtId("31"));
            }
        }

        // Restoring a backup's sync files (FTMController's restore): the live sync state row becomes
        // the restore row (Id -1) under the new tree id.
        [Fact]
        public void RestoredSyncFilesKeepTheSyncStateAsTheRestoreRow()
        {
            string connection = MakeTreeFile(out _);
            var ftmId = Guid.NewGuid();
            using (var engine = new SyncEngine(true))
            {
                engine.OpenDatabase(connection, ftmId, true);
                engine.SetSyncState(new FtmSyncState { FtmId = ftmId, TreeId = 42, TreeName = "Lee", LastSync = DateTime.UtcNow }, false);
            }
            var newFtmId = Guid.NewGuid();

            Assert.True(SyncEngine.UpdateForSyncFilesRestore(_file, newFtmId));

            using (var conn = new System.Data.SQLite.SQLiteConnection(connection))
            {
                conn.Open();
                var cmd = new System.Data.SQLite.SQLiteCommand("select Id, FtmId from [Sync_State]", conn);
                using (var reader = cmd.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(-1L, reader.GetInt64(0));
                    Assert.Equal(newFtmId, Guid.Parse(reader.GetValue(1).ToString()));
                }
            }
        }

        // Conflicts: a person changed both in the tree and online conflicts on the facts the two
        // sides changed differently; a person changed on one side only gives no conflict.
        [Fact]
        public void FactChangedDifferentlyOnBothSidesIsAConflict()
        {
            string connection = MakeTreeFile(out int personId);
            var ftmId = Guid.NewGuid();
            Project Changes(string birthPlace, params string[] people)
            {
                var changes = new Project();
                foreach (string amtId in people)
                {
                    var person = new Person { Id = personId.ToString(), AmtId = amtId, Operation = OperationType.Modify };
                    person.Facts.Add(new Fact { AmtId = amtId + "-birth", Token = FactTokenName.Birth, Value = birthPlace, Operation = OperationType.Modify });
                    changes.People.Add(person);
                }
                return changes;
            }

            using (var engine = new SyncEngine(true))
            {
                engine.OpenDatabase(connection, ftmId, true);
                engine.SetSyncState(new FtmSyncState { FtmId = ftmId, TreeId = 42, TreeName = "Lee" }, false);

                var conflicts = engine.IdentifyConflicts(Changes("Leeds", "P-1"), Changes("York", "P-1", "P-2"), new System.Collections.Generic.HashSet<string>());

                var person = Assert.Single(conflicts.People);
                Assert.Equal("P-1", person.Person.AmtId);
                Assert.Equal("P-1-birth", Assert.Single(person.Facts).Amt.AmtId);
            }
        }

        [Fact]
        public void UploadEndsAtTheUnreachableServiceWithTheErrorRecorded()
        {
            string connection = MakeTreeFile(out int personId);
            var ftmId = Guid.NewGuid();
            var project = new Project { Id = ftmId.ToString(), Name = "Lee" };
            project.People.Add(new Person { Id = personId.ToString(), Operation = OperationType.Add });

            // As the program does at start: the throttle manager gets the root work item, and the
            // service addresses come from a location list (an empty one gives the fallback addresses).
            // A member is signed in, and the online tree is at an address where nothing answers.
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
                    engine.OpenDatabase(connection, ftmId, true);
                    engine.SetSyncState(new FtmSyncState { FtmId = ftmId, TreeId = 42, TreeName = "Lee" }, false);

                    var state = engine.IncrementalUpload(project, null);

                    var error = Assert.IsType<RestServiceProviderException>(engine.Error);
                    Assert.Equal(WebExceptionStatus.ConnectFailure, Assert.IsType<WebException>(error.InnerException).Status);
                    Assert.Equal(42, state.TreeId);
                    // The project file the upload wrote before reaching the service reads back whole.
                    Assert.Equal(personId.ToString(), engine.ReadProject(FTM.Sync.Shared.SchemaType.IncrementalApi3, state.ProjectFile).People[0].Id);
                }
            }
            finally
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = keptUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = keptLocations;
                WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(null);
            }
        }

        // An upload after a repository and a source were changed and then made private (all their
        // citations cite private facts): each is deleted online, sent once, and its progress counts it once.
        [Fact]
        public void ChangedRepositoryAndSourceMadePrivateAreDeletedOnlineAndCountedOnce()
        {
            string connection = MakeTreeFile(out _);
            var ftmId = Guid.NewGuid();
            var project = new Project { Id = ftmId.ToString(), Name = "Lee" };
            project.Repositories.Add(new Repository { Id = "1", AmtId = "5", Name = "State Archives", IsPrivate = true, Operation = OperationType.Modify });
            project.Sources.Add(new Source { Id = "2", AmtId = "6", Title = "Parish book", IsPrivate = true, Operation = OperationType.Modify });

            // A member is signed in, and the online tree's service answers each request with an
            // empty answer (no errors); the paths and bodies it got are kept.
            var keptLocations = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            string keptUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;
            WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(new Microsoft.Practices.CompositeUI.WorkItem());
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(
                () => new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes("{\"version\":\"1\"}")) });
            var token = new API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
            WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));
            string url = UploadTests.FreeLocalUrl();
            global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = url;
            var requests = new System.Collections.Generic.List<string>();
            var server = new HttpListener();
            server.Prefixes.Add(url + "/");
            server.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); } catch (Exception) { return; }
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    lock (requests) requests.Add(context.Request.Url.AbsolutePath + " " + body);
                    var bytes = System.Text.Encoding.UTF8.GetBytes("{}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            try
            {
                using (var engine = new SyncEngine(true))
                {
                    engine.OpenDatabase(connection, ftmId, true);
                    engine.SetSyncState(new FtmSyncState { FtmId = ftmId, TreeId = 42, TreeName = "Lee" }, false);
                    var totals = new System.Collections.Generic.List<int>();
                    engine.CurrentProgressIsBlock += (s, e) => totals.Add(e.Data.Item2);

                    new FTM.Sync.Manager.Tasks.ProjectUploaderRepositories(project, engine,
                        new FTM.Sync.Shared.API3.AP3TreesDataWriter(FTM.Sync.Shared.SchemaType.IncrementalApi3), () => { }, () => false)
                        .Upload(new System.Collections.Generic.Dictionary<string, string>(), 50, null);
                    new FTM.Sync.Manager.Tasks.ProjectUploaderSources(project, engine,
                        new FTM.Sync.Shared.API3.AP3TreesDataWriter(FTM.Sync.Shared.SchemaType.IncrementalApi3), () => { }, () => false)
                        .Upload(new System.Collections.Generic.Dictionary<string, string>(), new System.Collections.Generic.Dictionary<string, string>(), 50, () => { });

                    Assert.Equal(2, requests.Count);
                    Assert.All(requests, request => Assert.StartsWith("/btas/person/updatecontainer ", request));
                    Assert.All(requests, request => Assert.Contains("Delete", request));
                    Assert.Equal(new[] { 1, 1 }, totals);
                }
            }
            finally
            {
                server.Close();
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = keptUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = keptLocations;
                WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(null);
            }
        }
#pragma warning restore CS0618
    }
}
