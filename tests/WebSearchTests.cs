using System.Collections.Generic;
using System.Linq;
using FTM.Services;
using Newtonsoft.Json;
using WebServiceProxies.SearchService;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Web search: a record is fetched through the search proxy from a local listener standing
    /// for the record service, and the record service's answer is turned into the search record.
    /// </summary>
    // Sets the online service's address and locations that the other online tests set too.
    [Collection("SyncEngine")]
    public class WebSearchTests
    {
        const string RecordJson =
            "{\"Container\":{\"Focus\":{\"v\":\"42:8054\"},\"Persons\":[{\"gid\":{\"v\":\"42:8054\"}," +
            "\"names\":[{\"g\":\"John\",\"s\":\"Smith\"}],\"genders\":[{\"g\":\"m\"}]," +
            "\"events\":[{\"t\":\"Birth\",\"p\":\"Boston\"},{\"t\":\"Marriage\",\"p\":\"Salem\"}]," +
            "\"family\":[{\"t\":\"F\",\"tgid\":{\"v\":\"43:8054\"}},{\"t\":\"W\",\"tgid\":{\"v\":\"44:8054\"}},{\"t\":\"C\",\"tgid\":{\"v\":\"45:8054\"}}]}," +
            "{\"gid\":{\"v\":\"43:8054\"},\"names\":[{\"g\":\"Adam\",\"s\":\"Smith\"}]}]}}";

        static System.Net.HttpListener StartServer(out int port)
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new System.Net.HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            return server;
        }

        static System.Tuple<bool, System.Tuple<string, global::Sync.BRATAVO.Model.GetPersonResponse, RecordType, string>> FetchThroughTheProxy(int port, string moniker)
        {
            string oldUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;
            try
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = $"http://127.0.0.1:{port}";
                var token = new WebServiceProxies.API3.Authorization.API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
                WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                    new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));
                var done = new System.Threading.ManualResetEventSlim();
                System.Tuple<bool, System.Tuple<string, global::Sync.BRATAVO.Model.GetPersonResponse, RecordType, string>> answer = null;
                using (ISearchServiceProxy proxy = new SearchServiceProxy())
                {
                    proxy.FenberaSearchProxy.FetchRecord(30, moniker, (success, result) =>
                    {
                        answer = System.Tuple.Create(success, result);
                        done.Set();
                    });
                    Assert.True(done.Wait(60000));
                }
                return answer;
            }
            finally
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = oldUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
            }
        }

        // The record asked for by its moniker comes back as the search record: the focus
        // person's name, sex and facts, and the families of the record.
        [Fact]
        public void RecordFetchedThroughTheSearchProxyBecomesTheSearchRecord()
        {
            var server = StartServer(out int port);
            string request = null;
            var serving = System.Threading.Tasks.Task.Run(() =>
            {
                var context = server.GetContext();
                using (var reader = new System.IO.StreamReader(context.Request.InputStream))
                    request = context.Request.Url.AbsolutePath + " " + reader.ReadToEnd();
                var body = System.Text.Encoding.UTF8.GetBytes(RecordJson);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            try
            {
                var answer = FetchThroughTheProxy(port, "42:8054");

                Assert.True(serving.Wait(10000));
                Assert.StartsWith("/recordservice/getperson ", request);
                Assert.Contains("42:8054", request);
                Assert.True(answer.Item1);
                RecordType record = answer.Item2.Item3;
                Assert.Equal("42:8054", record.ID);
                Assert.Equal("42:8054", record.Focus);
                PersonType john = record.People[0];
                Assert.Equal("John", john.Name.GivenName);
                Assert.Equal("Smith", john.Name.LastName);
                Assert.Equal(SexType.M, john.Sex);
                var birth = john.Facts.Single(f => f.Type.Name == FactTypeTypeName.BIRT);
                Assert.Equal("Boston", birth.Place.Name.Text);
                Assert.Equal("John/Smith/", john.Facts.Single(f => f.Type.Name == FactTypeTypeName.NAME).Text);
                Assert.Equal("Adam", record.People[1].Name.GivenName);
            }
            finally
            {
                server.Close();
            }
        }

        // Rule: the record's relatives are split into the family with the parents and spouses and
        // the family with the children and siblings; a marriage is a fact of the second family,
        // not of the person.
        [Fact]
        public void RecordRelativesAreSplitIntoTwoFamiliesAndTheMarriageGoesToTheChildrensFamily()
        {
            var response = JsonConvert.DeserializeObject<global::Sync.BRATAVO.Model.GetPersonResponse>(RecordJson);

            RecordType record = new ClientSearchServiceAPI3().ConvertPersonResponse("42:8054", response);

            Assert.DoesNotContain(record.People[0].Facts, f => f.Type.Name == FactTypeTypeName.MARR);
            Assert.Equal(2, record.Clans.Length);
            var parents = record.Clans[0];
            Assert.Empty(parents.Facts);
            Assert.Equal("Self Parent Spouse", string.Join(" ", parents.Members.Select(m => m.Role)));
            Assert.Equal("43:8054", parents.Members[1].Person);
            var children = record.Clans[1];
            Assert.Equal("Self Child", string.Join(" ", children.Members.Select(m => m.Role)));
            Assert.Equal("Salem", children.Facts.Single(f => f.Type.Name == FactTypeTypeName.MARR).Place.Name.Text);
        }

        // Web search on the web: the search page of a web provider is made for the person
        // searched for, the names in its query.
        [Fact]
        public void WebProviderSearchPageCarriesThePersonsNames()
        {
            var criteria = new SearchCriteriaType
            {
                People = new[] { new PersonType { Name = new PersonNameType { GivenName = "John", LastName = "Smith" } } }
            };
            var done = new System.Threading.ManualResetEventSlim();
            bool ok = false;
            SearchTemplateType template = null;
            // A new client empties the search page folder in the background: let that end first.
            string searchFolder = System.IO.Path.Combine(FTM.Shared.FileUtils.TempDirectory, "Search");
            System.IO.Directory.CreateDirectory(searchFolder);
            using (ISearchServiceProxy proxy = new SearchServiceProxy())
            {
                for (int i = 0; i < 100 && System.IO.Directory.Exists(searchFolder); i++)
                    System.Threading.Thread.Sleep(100);
                proxy.GetTemplate(30, (int)ClientSearchServiceAPI3.SearchProviderID.BingSearch, criteria, (success, result) =>
                {
                    ok = success;
                    template = result;
                    done.Set();
                });
                Assert.True(done.Wait(60000));
            }

            Assert.True(ok);
            Assert.StartsWith("file:///", template.Location);
            Assert.EndsWith(".html?gsln=Smith&gsfn=John&gsby=&gsdy=", template.Location);
        }

        // Error path: the record service answers 500; the fetch ends with no record.
        [Fact]
        public void RecordFetchEndsWithoutARecordWhenTheRecordServiceFails()
        {
            var server = StartServer(out int port);
            var requests = new List<string>();
            var serving = System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = server.GetContext();
                        lock (requests)
                            requests.Add(context.Request.Url.AbsolutePath);
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }
                }
                catch (System.Exception)
                {
                }
            });
            try
            {
                var answer = FetchThroughTheProxy(port, "42:8054");

                Assert.NotEmpty(requests);
                Assert.False(answer.Item1);
                Assert.Null(answer.Item2);
            }
            finally
            {
                server.Close();
            }
        }
    }
}
