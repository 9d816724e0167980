using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using FTM.Export;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.UI.PlanModule.SpecificSyncEntities;
using Newtonsoft.Json.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The upload dialog's job (File › Upload to the online tree): the bulk upload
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
            string url = FreeLocalUrl();
            try
            {
                using (var engine = SignedInEngineAt(url, ftmId))
                {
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
                SignOut();
            }
        }

        // A tree holding a family uploads to a service that answers each request as the
        // upload reads it, and each family link's mapping row takes the online id the service gave it.
        [Fact]
        public void TreeWithAFamilyUploadsAndItsFamilyLinksTakeTheOnlineIdsTheServiceGave()
        {
            var dm = Open(true);
            var bob = dm.People.Create(new PersonData { Name = new PersonName("Bob /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var cy = dm.People.Create(new PersonData { Name = new PersonName("Cy /Lee/"), Sex = Sex.Male });
            var couple = dm.Relationships.Create(new RelationshipData { Primary = bob, Secondary = ann });
            ((IFactContainer)couple).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Marriage),
                null, TaldaTor.Shared.Date.CreateInstance(SDNDate.Encode(1870, 0, 0)), dm.Places.Create(new PlaceName("York"))));
            couple.AddChild(cy);
            var ftmId = Guid.NewGuid();
            var options = new SyncImportOptions { TreeName = "Lee family", TreeRights = 1, FtmFullFilename = _file };
            var keptValidateState = Settings.Default.SyncValidateState;
            var keptValidateError = Settings.Default.SyncValidateError;
            string url = FreeLocalUrl();
            var exchanges = new List<Tuple<string, JObject, JObject>>();
            var server = UploadServer(url, exchanges);
            try
            {
                using (var engine = SignedInEngineAt(url, ftmId))
                {
                    Project project = new VeldaniaSyncExportGenerator().GenerateProject(dm, engine);
                    var entity = new BulkUploadEntity(engine, ftmId, project, null, options, dm);

                    Assert.True(entity.ExecuteAsync(CancellationToken.None).Result, engine.Error?.ToString());

                    Assert.Equal(4204, engine.GetCurrentState().TreeId);
                    // Each new family link sent, by its local id, with the online id the service gave it:
                    // Bob and Ann are each linked to the other, and Cy to both.
                    var linkIds = new Dictionary<string, string>();
                    foreach (var exchange in exchanges)
                    {
                        foreach (var link in exchange.Item2.SelectTokens("Container.Persons[*].family[?(@.us == 'CreateNew')]"))
                        {
                            linkIds[(string)link["id"]] = (string)exchange.Item3["UpdatePersonsResponse"]["AttributeIdMap"][(string)link["id"]];
                        }
                    }
                    Assert.Equal(4, linkIds.Count);
                    foreach (var link in linkIds)
                    {
                        Assert.Equal(link.Value, engine.GetRelationshipAmtId(link.Key));
                    }
                }
            }
            finally
            {
                Settings.Default.SyncValidateState = keptValidateState;
                Settings.Default.SyncValidateError = keptValidateError;
                SignOut();
                server.Close();
            }
        }

        // A tree whose person has a note, a cited birth and a picture linked to her and to
        // the citation uploads with its repository, source and picture; her media link and the
        // citation's name the media id the picture's upload gave, and so do the media link rows.
        [Fact]
        public void TreeWithASourceAndAPictureUploadsAndItsMediaLinksNameTheUploadedMedia()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Ray/"), Sex = Sex.Female });
            var birth = ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth),
                null, TaldaTor.Shared.Date.CreateInstance(SDNDate.Encode(1850, 0, 0)), dm.Places.Create(new PlaceName("Leeds"))));
            CiteWithANoteAndAPicture(dm, _db, _dir, ann, birth);
            var ftmId = Guid.NewGuid();
            var options = new SyncImportOptions { TreeName = "Ray family", TreeRights = 1, FtmFullFilename = _file };
            var keptValidateState = Settings.Default.SyncValidateState;
            var keptValidateError = Settings.Default.SyncValidateError;
            string url = FreeLocalUrl();
            var exchanges = new List<Tuple<string, JObject, JObject>>();
            var server = UploadServer(url, exchanges);
            try
            {
                using (var engine = SignedInEngineAt(url, ftmId))
                {
                    var generator = new VeldaniaSyncExportGenerator();
                    Project project = generator.GenerateProject(dm, engine);
                    var media = generator.MediaToUpload.ToDictionary(m => m.Key, m => m.Value.LocalFilePath);
                    var entity = new BulkUploadEntity(engine, ftmId, project, media, options, dm);

                    Assert.True(entity.ExecuteAsync(CancellationToken.None).Result, engine.Error?.ToString());

                    string mediaId = (string)exchanges.Single(e => e.Item1.StartsWith("/mediaupload/")).Item3["ExternalMediaId"];
                    var sent = exchanges.Select(e => e.Item2).ToList();
                    Assert.Equal(mediaId, (string)sent.SelectMany(r => r.SelectTokens("Container.Persons[*].mp[*].id")).Single());
                    Assert.Equal(mediaId, (string)sent.SelectMany(r => r.SelectTokens("Container.Citations[*].mp[*].id")).Single());
                    Assert.Equal(mediaId, Assert.Single(engine.GetMediaReferences(ann.ID)).AmtId);
                }
            }
            finally
            {
                Settings.Default.SyncValidateState = keptValidateState;
                Settings.Default.SyncValidateError = keptValidateError;
                SignOut();
                server.Close();
            }
        }

        // Ann's birth cited by a citation of the source "Parish register" in "State Archives", a
        // note on her, and a picture (in dir) linked to her and to the citation.
        internal static void CiteWithANoteAndAPicture(FTM.Data.DataManager dm, FTM.Data.NextDB.IFtmDatabaseNext db, string dir, IPerson ann, IFact birth)
        {
            var archive = dm.Repositories.Create(new RepositoryData { Name = "State Archives" });
            var master = dm.MasterSources.Create(new MasterSourceData { Title = "Parish register", Author = "St Mary", RepositoryID = archive.ID });
            var citation = db.DbCitationManager.Get((int)dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4", CitationText = "Entry 12" }).ID);
            Assert.True(db.DbFactManager.Get((int)birth.ID).AddSource(citation));
            var note = db.DbPersonManager.Get(ann.ID).CreateNote();
            note.Text = "Ann kept bees.";
            Assert.True(note.Save());
            string png = Path.Combine(dir, "ann.png");
            File.WriteAllBytes(png, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            var picture = db.DbMediaFileManager.CreateMediaFile();
            picture.FileName = png;
            picture.Caption = "Ann";
            picture.Save();
            db.DbPersonManager.Get(ann.ID).AddMediaFile(picture, 0);
            citation.AddMediaFile(picture);
        }

        // A listener at url that answers each upload request from what it got: the new tree, each
        // person, repository, source and citation made online and each new attribute of a person
        // get an online id, each media file a media id, and the tree asked for is found (an empty
        // answer reads as "not found", and the program keeps the last answer). Each request's path,
        // body and answer go into exchanges.
        private static HttpListener UploadServer(string url, List<Tuple<string, JObject, JObject>> exchanges)
        {
            var server = new HttpListener();
            server.Prefixes.Add(url + "/");
            server.Start();
            Task.Run(() =>
            {
                int next = 0;
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); } catch (Exception) { return; }
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var sent = body.StartsWith("{") ? JObject.Parse(body) : new JObject();
                    var reply = new JObject();
                    switch (context.Request.Url.AbsolutePath)
                    {
                        case "/btas/person/addtrees":
                            reply["GidMap"] = new JObject { [(string)sent["Trees"][0]["gid"]["v"]] = new JObject { ["v"] = ":1030:4204" } };
                            break;
                        case "/btas/person/gettrees":
                            reply["Container"] = new JObject { ["Trees"] = new JArray(new JObject { ["gid"] = new JObject { ["v"] = sent["TreeGids"][0]["v"] }, ["name"] = "Lee family" }) };
                            break;
                        case "/btas/person/addpersons":
                            // Each person made empty gets an online id, and its placeholder name one.
                            var persons = new JObject();
                            var names = new JObject();
                            foreach (var person in sent["Persons"])
                            {
                                persons[(string)person["gid"]["v"]] = new JObject { ["v"] = ++next + ":1000:4204" };
                                names[(string)person["gid"]["v"]] = "n" + next;
                            }
                            reply["GidMap"] = persons;
                            reply["AttributeIdMap"] = names;
                            break;
                        case "/btas/person/updatecontainer":
                            // Each new attribute of a person gets an online id, each new record its
                            // gid in the record's collection.
                            var attributes = new JObject();
                            foreach (var attribute in sent.SelectTokens("Container.Persons[*].*[?(@.us == 'CreateNew' && @.id)]"))
                            {
                                attributes[(string)attribute["id"]] = "a" + ++next;
                            }
                            if (attributes.Count > 0)
                            {
                                reply["UpdatePersonsResponse"] = new JObject { ["AttributeIdMap"] = attributes };
                            }
                            AnswerNewRecords(sent, reply, () => ++next);
                            break;
                        default:
                            if (context.Request.Url.AbsolutePath.StartsWith("/mediaupload/"))
                            {
                                reply["ExternalMediaId"] = Guid.NewGuid().ToString();
                            }
                            break;
                    }
                    lock (exchanges) exchanges.Add(Tuple.Create(context.Request.Url.AbsolutePath, sent, reply));
                    var bytes = System.Text.Encoding.UTF8.GetBytes(reply.ToString());
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            return server;
        }

        // The answer to an updatecontainer request's records: each new repository, source, citation
        // and media record gets its gid in the record's collection, numbered by next.
        internal static void AnswerNewRecords(JObject sent, JObject reply, Func<int> next)
        {
            foreach (var kind in new[] { "Repositories", "Sources", "Citations", "Media" })
            {
                var records = new JObject();
                foreach (var gid in sent.SelectTokens("Container." + kind + "[?(@.us == 'CreateNew')].gid.v"))
                {
                    records[(string)gid] = new JObject { ["v"] = next() + ((string)gid).Substring(((string)gid).IndexOf(':')) };
                }
                if (sent.SelectToken("Container." + kind) != null)
                {
                    reply[kind == "Media" ? "AddMediaResponse" : kind == "Citations" ? "AddCitationsResponse" : "AddCitation" + kind + "Response"] = new JObject { ["ErrorCode"] = 0, ["GidMap"] = records };
                }
            }
        }

        // An address on this machine where nothing listens yet.
        internal static string FreeLocalUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return url;
        }

        // A sync engine on the test's tree file, with a member signed in to the online tree at url.
        private FTM.Sync.Composite.SyncManager SignedInEngineAt(string url, Guid ftmId)
        {
            _keptLocations = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            _keptUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;
            WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(new Microsoft.Practices.CompositeUI.WorkItem());
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(
                () => new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes("{\"version\":\"1\"}")) });
            var token = new API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
            WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));
            global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = url;
            var engine = new FTM.Sync.Composite.SyncManager();
            engine.OpenDatabase("Data Source=" + _file + ";Pooling=False", ftmId, true);
            return engine;
        }

        private TaldaTor.Shared.LocationConfiguration.ILocationProvider _keptLocations;
        private string _keptUrl;

        private void SignOut()
        {
            global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = _keptUrl;
            WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = _keptLocations;
            WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(null);
        }
    }

    /// <summary>
    /// A file sent through the transfer service (the export to the online service and the usage
    /// log upload): the service authorizes the upload, the file is posted in chunks to the
    /// authorized address, and each chunk's reply carries the checksum the upload checks.
    /// </summary>
    public class FileTransferUploadTests
    {
        private class TestAuthorization : FTM.Services.Authorization
        {
            private readonly FTM.Services.Endpoint _location;
            public TestAuthorization(string location) { _location = new FTM.Services.Endpoint(location, "POST", "application/octet-stream"); }
            public override FTM.Services.Endpoint Location { get { return _location; } }
            public override string FileID { get { return "f1"; } }
        }

        private class TestTransferService : FTM.Services.ITransferService
        {
            private readonly string _location;
            public string FinalizedFileId;
            public TestTransferService(string location) { _location = location; }
            public void AuthorizeUpload(FTM.Services.Destination dest, long fileSize, Action<bool, FTM.Services.Authorization> callback) { callback(true, new TestAuthorization(_location)); }
            public FTM.Services.Authorization AuthorizeUpload(FTM.Services.Destination dest, long filesize) { return new TestAuthorization(_location); }
            public void FinalizeUpload(string fileID, string mimeType, string filename, FTM.Services.Destination dest, Action<bool, FTM.Services.Endpoint> callback) { FinalizedFileId = fileID; callback(true, null); }
            public FTM.Services.Endpoint FinalizeUpload(string fileID, string mimeType, string filename, FTM.Services.Destination dest) { FinalizedFileId = fileID; return null; }
        }

        // The upload server writes its reply to a chunk with no whitespace between the elements;
        // the checksum it echoes is read, so the chunk is taken and the upload succeeds.
        [Fact]
        public void ChunkReplyWrittenWithoutWhitespaceIsReadAndTheUploadSucceeds()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 });
            string url = UploadTests.FreeLocalUrl();
            var posts = new List<string>();
            var server = new HttpListener();
            server.Prefixes.Add(url + "/");
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); } catch (Exception) { return; }
                    long length;
                    using (var body = new MemoryStream())
                    {
                        context.Request.InputStream.CopyTo(body);
                        length = body.Length;
                    }
                    lock (posts) posts.Add(context.Request.Url.Query + " " + length);
                    // The checksum of the two words 1 and 2 is 1 ^ 2 = 3.
                    byte[] reply = System.Text.Encoding.UTF8.GetBytes(
                        "<response><fileid>f1</fileid><offset>0</offset><bytes>8</bytes><checksum>3</checksum><time>1</time></response>");
                    context.Response.ContentLength64 = reply.Length;
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            });
            try
            {
                var service = new TestTransferService(url + "/upload?fileid=f1");
                var upload = new FileTransferUpload { LocalFilePath = path, MimeType = "application/zip" };

                Assert.True(upload.GetAuthorization(FTM.Services.Destination.MEDIA, service));

                Assert.Equal(new[] { "?fileid=f1&offset=0 8" }, posts);
                Assert.Equal(8, upload.Offset);
                Assert.Equal("f1", service.FinalizedFileId);
            }
            finally
            {
                server.Stop();
                File.Delete(path);
            }
        }

        // The user cancels after the first of two chunks: the upload is not finalized and reports
        // failure, so the export dialog does not end as if the file were sent.
        [Fact]
        public void UploadCancelledAfterItsFirstChunkIsNotFinalizedAndReportsFailure()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 });
            string url = UploadTests.FreeLocalUrl();
            var server = new HttpListener();
            server.Prefixes.Add(url + "/");
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); } catch (Exception) { return; }
                    // A 4-byte chunk's checksum is its one word.
                    var body = new BinaryReader(context.Request.InputStream).ReadBytes(4);
                    byte[] reply = System.Text.Encoding.UTF8.GetBytes("<response><checksum>" + BitConverter.ToInt32(body, 0) + "</checksum></response>");
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            });
            try
            {
                var service = new TestTransferService(url + "/upload?fileid=f1");
                var upload = new FileTransferUpload { LocalFilePath = path, MimeType = "application/zip", ChunkSize = 4, AutoSetChunkSize = false };
                upload.TotalBytesTransfered += (s, e) => upload.IsCancelling = true;

                Assert.False(upload.GetAuthorization(FTM.Services.Destination.MEDIA, service));

                Assert.Equal(4, upload.Offset);
                Assert.Null(service.FinalizedFileId);
            }
            finally
            {
                server.Stop();
                File.Delete(path);
            }
        }

        // The sync upload's server can't be reached: once its retries run out the upload fails
        // with the connection's error, instead of returning as if the file were sent.
        [Fact]
        public void SyncFileUploadToAnUnreachableServerFailsWithTheConnectionError()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 0, 0, 0 });
            try
            {
                var error = Assert.Throws<WebException>(() => new FileUploader().UploadFile(path, UploadTests.FreeLocalUrl() + "/upload?fileid=f1"));
                Assert.Equal(WebExceptionStatus.ConnectFailure, error.Status);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
