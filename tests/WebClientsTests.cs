using System.Collections.Generic;
using System.Linq;
using Gx.Conclusion;
using Gx.Types;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.FamilySearch;
using WebServiceProxies.FamilySearch.Helpers;
using Xunit;
using Fb = Fenbera.PersonModel;

namespace FTM.Tests
{
    // Sets the online service's address and locations that the other online tests set too.
    [Collection("SyncEngine")]
    public class WebClientsTests
    {
        static Fact FsFact(FactType type, string date, string place)
        {
            return FamilySearchHelper.CreateFamilySearchFact(Gedcomx.Model.Util.XmlQNameEnumUtil.GetNameValue(type), date, place);
        }

        // A FamilySearch person's name, gender and facts become the tree's name, sex and fact
        // data (type, parsed date, place) through the download's helper.
        [Fact]
        public void FamilySearchPersonBecomesTheTreesPerson()
        {
            var nameForm = new NameForm
            {
                FullText = "Mary Ann Smith",
                Parts = new List<NamePart>
                {
                    new NamePart { Type = "http://gedcomx.org/Given", Value = "Mary Ann" },
                    new NamePart { Type = "http://gedcomx.org/Surname", Value = "Smith" },
                },
            };
            var name = FamilySearchHelper.GetPersonNameFromFSPersonNameForm(nameForm);
            Assert.Equal("Mary Ann", name.GivenName);
            Assert.Equal("Smith", name.FamilyName);

            var gender = new Gender { Type = "http://gedcomx.org/Female" };
            Assert.Equal(Sex.Female, FamilySearchHelper.GetFTMSexFromFsGenderType(gender.KnownType));

            var birth = FamilySearchHelper.GetFactDataFromFSFact(FsFact(FactType.Birth, "3 Mar 1850", "Boston, Massachusetts"));
            Assert.Equal((FactTypeID)FactTypeID.Birth, birth.Type.ID);
            Assert.Equal(1850, birth.Date.Year);
            Assert.Contains("Boston", birth.Place.ToString());

            // The tree's fact type goes back out as the same FamilySearch type.
            Assert.Equal("http://gedcomx.org/Birth", FamilySearchHelper.GetFsFactTypeFromFTMFactType(birth.Type.ID));
        }

        // A death with neither date nor place is dropped; a type FamilySearch lets users name
        // ("data:,<label>") becomes a custom fact type under that label.
        [Fact]
        public void EmptyDeathIsDroppedAndAUserTypeKeepsItsLabel()
        {
            Assert.Null(FamilySearchHelper.GetFactDataFromFSFact(FsFact(FactType.Death, null, null)));

            var own = new Fact().SetType("data:,Family%20Reunion").SetDate(new DateInfo { Original = "1901" });
            var data = FamilySearchHelper.GetFactDataFromFSFact(own);
            Assert.Equal("Family Reunion", data.Type.Label);
            Assert.True((data.Type.Info & FactTypeInfo.Custom) != 0);
            Assert.True((data.Type.Info & FactTypeInfo.Date) != 0);
            Assert.False(FamilySearchHelper.IsNonameFSFactType(own));
            Assert.True(FamilySearchHelper.IsNonameFSFactType(new Fact().SetType("data:,")));
        }

        // Sign-in: without a browser sign-in that hands back a code, the token request gets
        // nothing, so the sign-in is refused and nobody is signed in.
        [Fact]
        public void FamilySearchSignInIsRefused()
        {
            Assert.Throws<API3AuthorizationTokenException>(() => FamilySearchSecurity.SetCredentials("someone", "secret"));
            Assert.False(FamilySearchSecurity.IsLoggedIn);
        }

        // Through the FamilySearch front end the plan's FamilySearch panel uses: a call that
        // needs a signed-in user asks for the sign-in (the registration dialog's login step); with
        // nobody signing in it answers nothing, and the download service is the tree downloader.
        [Fact]
        public void FamilySearchFrontEndAsksForTheSignInAndAnswersNothingWithoutIt()
        {
            var services = new FamilySearchServices(null);
            var steps = new List<InstallerLib.Registration.RegistrationSteps>();
            System.Action<InstallerLib.Registration.RegistrationSteps> asked = steps.Add;
            FamilySearchSecurity.OnDisplayRegistrationDialog += asked;
            try
            {
                Assert.Null(services.GetCurrentUserAsync(System.Threading.CancellationToken.None).Result);
                Assert.False(services.IsLoggedIn);
                Assert.Equal(InstallerLib.Registration.RegistrationSteps.LoginAttempt, Assert.Single(steps));
                Assert.IsType<FamilySearchDownloadService>(services.DownloadService);
            }
            finally
            {
                FamilySearchSecurity.OnDisplayRegistrationDialog -= asked;
            }
        }

        // Sign-in through the FamilySearch client the LDS views use: with no saved
        // credentials it asks for them; a user who cancels is not signed in and the failure is kept.
        [Fact]
        public void FamilySearchClientSignInEndsWhenTheUserCancels()
        {
            var service = new FamilySearchService(null, null);
            int asked = 0;
            service.NeedCredentials += (s, e) => { asked++; e.Data.Cancelled = true; };

            Assert.False(service.Login());
            Assert.Equal(1, asked);
            Assert.False(service.IsLoggedIn);
            Assert.True(service.AuthenticationFailed);
            Assert.Null(service.GetCurrentUserAsync(System.Threading.CancellationToken.None).Result);
        }

        // Matching a person on FamilySearch needs a name, a gender and two of: a dated birth or
        // christening, a named mother, father, spouse or child; adding one needs only one event.
        [Fact]
        public void FamilySearchMatchNeedsTwoClues()
        {
            var service = new FamilySearchService(null, null);
            var person = new Fb.Person();
            person.Names.Add(new Fb.Name { Given = "Mary" });
            person.Genders.Add(new Fb.Gender());
            person.Events.Add(new Fb.Event { Type = Fb.EventType.Birth, Date = "1850" });

            Assert.True(service.IsSufficientDataForAdd(person));
            Assert.False(service.IsSufficientDataForSearch(person, new Fb.Container()));

            person.Events.Add(new Fb.Event { Type = Fb.EventType.Christening, Place = "Boston" });
            Assert.True(service.IsSufficientDataForSearch(person, new Fb.Container()));
        }
    
        // DNA matches: the DNA service of an open tree asks the web site for the user's kits;
        // nobody is signed in to the site, so the request ends at the sign-in refusal with no kits.
        [Fact]
        public void DnaKitsRequestEndsWithoutKitsWhenNobodyIsSignedIn()
        {
            var kept = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(
                () => new[] { new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes("{\"version\":\"1\"}")) });
            try
            {
                var kits = new WebServiceProxies.DnaMatchService().GetDnaKits();
                Assert.True(kits.Wait(60000));
                Assert.Null(((System.Threading.Tasks.Task<WebServiceProxies.FenberaWebSite.Response.GetDnaKitsResponse>)kits).Result);
            }
            finally
            {
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = kept;
            }
        }

        // The sync-log sender (the manual sync report's upload): opening a log at an unreachable
        // log service fails, and without a log id nothing is uploaded.
        [Fact]
        public void SyncLogSenderSendsNothingWhenTheLogServiceIsUnreachable()
        {
            var sender = WebServiceProxies.FTMSMKLogger.JALTALORSyncManualLogSenderProvider.Instance;
            var keptUrl = global::Sync.BRATAVO.ATM3Settings.LogCollector_URL;
            var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            global::Sync.BRATAVO.ATM3Settings.LogCollector_URL = "http://127.0.0.1:" + ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            try
            {
                Assert.ThrowsAny<System.Exception>(() => sender.CreateLog("a@b.example", "Ann", "Lee", "sync failed", "24.0", "en-US"));
            }
            finally { global::Sync.BRATAVO.ATM3Settings.LogCollector_URL = keptUrl; }

            var file = System.IO.Path.GetTempFileName();
            try
            {
                Assert.Equal(string.Empty, sender.UploadSyncLog(string.Empty, file, System.Threading.CancellationToken.None, p => { }));
            }
            finally { System.IO.File.Delete(file); }
        }
    
        // Download, first step: the FamilySearch reader fetches a person from the tree API
        // (here a local server the test starts, answering as the API does) and the download's
        // helper turns its name and facts into the tree's. Without a signed-in token the reader
        // sends nothing (the sign-in test above shows the refusal), so the test signs in a token.
        [Fact]
        public async System.Threading.Tasks.Task FamilySearchReaderFetchesAPersonForTheDownload()
        {
            const string json = "{\"persons\":[{\"id\":\"KWQ7-ABC\",\"gender\":{\"type\":\"http://gedcomx.org/Male\"}," +
                "\"names\":[{\"preferred\":true,\"nameForms\":[{\"fullText\":\"John Smith\",\"parts\":[" +
                "{\"type\":\"http://gedcomx.org/Given\",\"value\":\"John\"},{\"type\":\"http://gedcomx.org/Surname\",\"value\":\"Smith\"}]}]}]," +
                "\"facts\":[{\"type\":\"http://gedcomx.org/Death\",\"date\":{\"original\":\"12 May 1901\"}}]}]}";
            var listener = new System.Net.HttpListener();
            int port = new System.Random().Next(20000, 60000);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            string auth = null;
            var serve = System.Threading.Tasks.Task.Run(() =>
            {
                var context = listener.GetContext();
                auth = context.Request.Headers["Authorization"];
                var body = System.Text.Encoding.UTF8.GetBytes(json);
                context.Response.ContentType = "application/x-gedcomx-v1+json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            FamilySearchSecurity.SetCredentials(new SecurityContext(null,
                new WebServiceProxies.FamilySearch.Authorization.FsToken { access_token = "token-1", token_type = "Bearer" }));
            try
            {
                var reader = new FamilySearchAPIProvider(ct => System.Threading.Tasks.Task.FromResult("token-1"));
                var answer = await reader.GetResourceAsync<GetGXPersonResponse>(new System.Uri($"http://127.0.0.1:{port}/platform/tree/persons/KWQ7-ABC"), System.Threading.CancellationToken.None, FTM.Shared.TaskPriority.Normal);
                await serve;

                Assert.Equal("Bearer token-1", auth);
                var person = Assert.Single(answer.persons);
                Assert.Equal("KWQ7-ABC", person.Id);
                Assert.Equal(Sex.Male, FamilySearchHelper.GetFTMSexFromFsGenderType(person.Gender.KnownType));
                Assert.Equal("Smith", FamilySearchHelper.GetPersonNameFromFSPersonNameForm(person.Names[0].NameForm).FamilyName);
                var death = FamilySearchHelper.GetFactDataFromFSFact(person.Facts[0]);
                Assert.Equal((FactTypeID)FactTypeID.Death, death.Type.ID);
                Assert.Equal(1901, death.Date.Year);
            }
            finally
            {
                FamilySearchSecurity.SetCredentials((SecurityContext)null);
                listener.Close();
            }
        }
    
        // The FamilySearch tree API confirms a deletion with 204 No Content; the reader
        // takes that as done and sends the delete once.
        [Fact]
        public void FamilySearchDeleteConfirmedWithNoContentIsDone()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var asked = new List<string>();
            var server = new System.Net.HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                while (server.IsListening)
                {
                    System.Net.HttpListenerContext context;
                    try { context = server.GetContext(); } catch (System.Exception) { return; }
                    lock (asked) asked.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
                    context.Response.StatusCode = 204;
                    context.Response.Close();
                }
            });
            FamilySearchSecurity.SetCredentials(new SecurityContext(null,
                new WebServiceProxies.FamilySearch.Authorization.FsToken { access_token = "token-1", token_type = "Bearer" }));
            try
            {
                var reader = new FamilySearchAPIProvider(ct => System.Threading.Tasks.Task.FromResult("token-1"));

                Assert.True(reader.DeleteResource(new System.Uri($"http://127.0.0.1:{port}/platform/tree/persons/KWQ7-ABC")));
                lock (asked) Assert.Equal(new[] { "DELETE /platform/tree/persons/KWQ7-ABC" }, asked);
            }
            finally
            {
                FamilySearchSecurity.SetCredentials((SecurityContext)null);
                server.Close();
            }
        }

        // The genealogy site's sign-in requests, sent to the site on this machine.
        class ToLocalSite : System.Net.IWebRequestCreate
        {
            internal static int Port;
            public System.Net.WebRequest Create(System.Uri uri) => System.Net.WebRequest.Create($"http://127.0.0.1:{Port}{uri.PathAndQuery}");
        }

        // Sign-in to the genealogy site with a wrong password: the site answers 401, and the
        // sign-in ends in an authentication failure, as often as the user tries.
        [Fact]
        public void SiteSignInRefusedWithA401IsAnAuthenticationFailure()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            ToLocalSite.Port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            System.Net.WebRequest.RegisterPrefix("https://www.genealogy-site.example/", new ToLocalSite());
            var asked = new List<string>();
            var server = new System.Net.HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{ToLocalSite.Port}/");
            server.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                while (server.IsListening)
                {
                    System.Net.HttpListenerContext context;
                    try { context = server.GetContext(); } catch (System.Exception) { return; }
                    lock (asked) asked.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
                    context.Response.StatusCode = 401;
                    context.Response.Close();
                }
            });
            try
            {
                using (new OnlineJobsTests.AtAnUnreachableServer(false))
                {
                    var provider = new WebServiceProxies.FenberaWebSite.Authorization.TokenProvider();
                    for (int attempt = 0; attempt < 3; attempt++)
                        Assert.Throws<System.Security.Authentication.AuthenticationException>(() => provider.ReceivingToken("ann.lee", "wrong"));
                }
                lock (asked) Assert.Equal(Enumerable.Repeat("POST /account/signin", 3), asked);
            }
            finally
            {
                server.Close();
            }
        }

        // Hints (web search's hint side): the hint client first asks for the persons' hint
        // counts and fetches the hints only once a person's hints are no longer in process.
        [Fact]
        public async System.Threading.Tasks.Task HintsAreFetchedOnceTheCountsAreReady()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var paths = new List<string>();
            var server = new System.Net.HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var serving = System.Threading.Tasks.Task.Run(() =>
            {
                foreach (var reply in new[] { "{\"HintCounts\":{\"p1\":{\"HintsInProcess\":false}}}", "{}" })
                {
                    var context = server.GetContext();
                    using (var reader = new System.IO.StreamReader(context.Request.InputStream))
                        paths.Add(context.Request.Url.AbsolutePath + " " + reader.ReadToEnd());
                    var body = System.Text.Encoding.UTF8.GetBytes(reply);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            string oldUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;
            try
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = $"http://127.0.0.1:{port}";
                var token = new WebServiceProxies.API3.Authorization.API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
                WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                    new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));
                var request = new global::Sync.BRATAVO.Model.GetHintsRequest
                {
                    Gids = new List<global::Sync.BRATAVO.Model.Gid> { new global::Sync.BRATAVO.Model.Gid("p1") },
                    Options = new global::Sync.BRATAVO.Model.HintOptions(new List<global::Sync.BRATAVO.Model.HintType> { global::Sync.BRATAVO.Model.HintType.R }, null),
                };

                var hints = await new WebServiceProxies.SearchAsyncService.Fenbera.AsyncServiceApi3().GetHintAsync(request, System.Threading.CancellationToken.None);

                Assert.True(serving.Wait(10000));
                Assert.NotNull(hints);
                Assert.Equal(2, paths.Count);
                Assert.StartsWith("/btas/getpersonhintcounts ", paths[0]);
                Assert.Contains("p1", paths[0]);
                Assert.Contains("\"HintTypes\"", paths[0]);
                Assert.Contains("\"r\"", paths[0]);
                Assert.StartsWith("/btas/gethints ", paths[1]);
            }
            finally
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = oldUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                server.Close();
            }
        }
    }
}

namespace FTM.Tests
{
    /// <summary>
    /// Download: a FamilySearch person, served by a local listener standing for the tree API,
    /// is downloaded into a new tree file and read back.
    /// </summary>
    public class FamilySearchDownloadTests : TreeFileTestBase
    {
        public FamilySearchDownloadTests() : base("FamilySearchDownload") { }

        // The tree API's addresses, turned to the local listener; the reads go through the real reader.
        class LocalTreeApi : FTM.Shared.Controls.ResearchService.IFamilySearchAPIProvider
        {
            readonly FamilySearchAPIProvider _reader = new FamilySearchAPIProvider(ct => System.Threading.Tasks.Task.FromResult("token-1"));
            readonly int _port;
            public LocalTreeApi(int port) { _port = port; }
            public bool UseTaskCaching { get => _reader.UseTaskCaching; set => _reader.UseTaskCaching = value; }
            public System.Threading.Tasks.Task<T> GetResourceAsync<T>(System.Uri endpoint, System.Threading.CancellationToken cancellationToken, FTM.Shared.TaskPriority priority = FTM.Shared.TaskPriority.Normal)
                => _reader.GetResourceAsync<T>(new System.Uri($"http://127.0.0.1:{_port}{endpoint.PathAndQuery}"), cancellationToken, priority);
            public System.Threading.Tasks.Task<TResponse> PostResourceAsync<TResponse>(System.Uri endpoint, object data, System.Threading.CancellationToken cancellationToken)
                => _reader.PostResourceAsync<TResponse>(new System.Uri($"http://127.0.0.1:{_port}{endpoint.PathAndQuery}"), data, cancellationToken);
            public void ClearResourceCache() => _reader.ClearResourceCache();
            public void ClearThrottlingManagers() => _reader.ClearThrottlingManagers();
        }

        class Progress : FTM.Shared.Interfaces.ICustomDoubleProgress
        {
            public string HeaderText { get; set; }
            public string BoldText1 { get; set; }
            public string RegularText1 { get; set; }
            public string BoldText2 { get; set; }
            public string RegularText2 { get; set; }
            public string TotalProgressText { get; set; }
            public double TotalProgressValue { get; set; }
            public double TotalProgressMax { get; set; }
            public bool IsTotalProgressIndeterminate { get; set; }
            public string ProgressText { get; set; }
            public double ProgressValue { get; set; }
            public double ProgressMax { get; set; }
            public bool IsProgressIndeterminate { get; set; }
        }

        // A person whose answer carries no notes link is downloaded too.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async System.Threading.Tasks.Task FamilySearchPersonIsDownloadedIntoANewTree(bool notesLinked)
        {
            string person = "{\"persons\":[{\"id\":\"KWQ7-ABC\",\"gender\":{\"type\":\"http://gedcomx.org/Male\"}," +
                (notesLinked ? "\"links\":[{\"rel\":\"notes\",\"href\":\"https://api.familysearch.org/platform/tree/persons/KWQ7-ABC/notes\"}]," : "") +
                "\"names\":[{\"preferred\":true,\"nameForms\":[{\"fullText\":\"John Smith\",\"parts\":[" +
                "{\"type\":\"http://gedcomx.org/Given\",\"value\":\"John\"},{\"type\":\"http://gedcomx.org/Surname\",\"value\":\"Smith\"}]}]}]," +
                "\"facts\":[{\"type\":\"http://gedcomx.org/Birth\",\"date\":{\"original\":\"3 March 1850\"}}]}]}";
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new System.Net.HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var serving = System.Threading.Tasks.Task.Run(() =>
            {
                while (server.IsListening)
                {
                    System.Net.HttpListenerContext context;
                    try { context = server.GetContext(); } catch (System.Exception) { return; }
                    var path = context.Request.Url.AbsolutePath;
                    var body = System.Text.Encoding.UTF8.GetBytes(path.EndsWith("/KWQ7-ABC") ? person
                        : path.EndsWith("/notes") ? "{\"persons\":[{\"id\":\"KWQ7-ABC\"}]}" : "{}");
                    context.Response.ContentType = "application/x-fs-v1+json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            typeof(FTM.Data.NextDB.DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new FTM.Data.DB.SQLite.SQLiteProviderFactory());
            FamilySearchSecurity.SetCredentials(new SecurityContext(null,
                new WebServiceProxies.FamilySearch.Authorization.FsToken { access_token = "token-1", token_type = "Bearer" }));
            try
            {
                var service = new FamilySearchDownloadService(new LocalTreeApi(port));
                await service.DownloadTreeAsync(new FTM.Shared.Controls.ResearchService.FsTreeDownloadArgs { RootId = "KWQ7-ABC", ProjectLocationText = _file, Progress = new Progress() });
            }
            finally
            {
                FamilySearchSecurity.SetCredentials((SecurityContext)null);
                server.Close();
            }

            var john = Open(false).People.GetAll().Single();
            Assert.Equal("John", john.Name.GivenName);
            Assert.Equal("Smith", john.Name.FamilyName);
            Assert.Equal(1850, ((TaldaTor.Shared.Date)john.Birth.Date).Year);
        }

        // The download of a person and his wife: the couple comes into the new tree with the
        // marriage FamilySearch holds on their relationship.
        [Fact]
        public async System.Threading.Tasks.Task FamilySearchCoupleIsDownloadedWithItsMarriage()
        {
            string Person(string id, string gender, string given) => "{\"persons\":[{\"id\":\"" + id + "\",\"gender\":{\"type\":\"http://gedcomx.org/" + gender + "\"}," +
                "\"links\":[{\"rel\":\"notes\",\"href\":\"https://api.familysearch.org/platform/tree/persons/" + id + "/notes\"}]," +
                "\"names\":[{\"preferred\":true,\"nameForms\":[{\"fullText\":\"" + given + " Smith\",\"parts\":[" +
                "{\"type\":\"http://gedcomx.org/Given\",\"value\":\"" + given + "\"},{\"type\":\"http://gedcomx.org/Surname\",\"value\":\"Smith\"}]}]}]}]}";
            const string spouses = "{\"relationships\":[{\"type\":\"http://gedcomx.org/Couple\"," +
                "\"person1\":{\"resourceId\":\"KWQ7-ABC\"},\"person2\":{\"resourceId\":\"KWQ7-DEF\"}," +
                "\"facts\":[{\"type\":\"http://gedcomx.org/Marriage\",\"date\":{\"original\":\"4 May 1872\"}}]}]}";
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new System.Net.HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                while (server.IsListening)
                {
                    System.Net.HttpListenerContext context;
                    try { context = server.GetContext(); } catch (System.Exception) { return; }
                    var path = context.Request.Url.AbsolutePath;
                    var body = System.Text.Encoding.UTF8.GetBytes(path.EndsWith("/KWQ7-ABC") ? Person("KWQ7-ABC", "Male", "John")
                        : path.EndsWith("/KWQ7-DEF") ? Person("KWQ7-DEF", "Female", "Mary")
                        : path.EndsWith("/KWQ7-ABC/spouses") ? spouses
                        : path.EndsWith("/notes") ? "{\"persons\":[{}]}" : "{}");
                    context.Response.ContentType = "application/x-fs-v1+json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            typeof(FTM.Data.NextDB.DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new FTM.Data.DB.SQLite.SQLiteProviderFactory());
            FamilySearchSecurity.SetCredentials(new SecurityContext(null,
                new WebServiceProxies.FamilySearch.Authorization.FsToken { access_token = "token-1", token_type = "Bearer" }));
            bool done;
            try
            {
                var service = new FamilySearchDownloadService(new LocalTreeApi(port));
                done = await service.DownloadTreeAsync(new FTM.Shared.Controls.ResearchService.FsTreeDownloadArgs { RootId = "KWQ7-ABC", ProjectLocationText = _file, Progress = new Progress() });
            }
            finally
            {
                FamilySearchSecurity.SetCredentials((SecurityContext)null);
                server.Close();
            }

            Assert.True(done);
            var couple = Open(false).Relationships.GetAll().Single();
            Assert.Equal(new[] { "John", "Mary" }, new[] { couple.Primary, couple.Secondary }.Select(p => p.Name.GivenName).OrderBy(n => n));
            var marriage = ((IFactContainer)couple).Facts.GetAll().Single(f => f.Type.ID == FactTypeID.Marriage);
            Assert.Equal(1872, ((TaldaTor.Shared.Date)marriage.Date).Year);
        }
    }
}
