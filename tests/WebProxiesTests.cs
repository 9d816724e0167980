using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.FamilySearch.ServiceAsyncProvider;
using Xunit;

namespace FTM.Tests
{
    // Sets the online service's address and locations that the other online tests set too.
    [Collection("SyncEngine")]
    public class WebProxiesTests
    {
        class HeaderResponse : WebResponse
        {
            readonly WebHeaderCollection _headers = new WebHeaderCollection();
            public HeaderResponse(string processingTime, string millisLeft)
            {
                _headers["X-PROCESSING-TIME"] = processingTime;
                _headers["X-THROTTLE-MILLIS-LEFT"] = millisLeft;
            }
            public override WebHeaderCollection Headers => _headers;
        }

        // FamilySearch pacing: once the credit the server reports falls below 120% of the average
        // processing time, the next call waits for the one-minute window to end.
        [Fact]
        public async Task FamilySearchThrottlingWaitsWhenCreditIsLow()
        {
            var manager = new ThrottlingManager();
            await manager.Delay(CancellationToken.None); // opens the window
            manager.ReadHeaders(new HeaderResponse("1000", "100"));
            using (var cts = new CancellationTokenSource(300))
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => manager.Delay(cts.Token));
        }

        [Fact]
        public async Task FamilySearchThrottlingGoesOnWhileCreditLasts()
        {
            var manager = new ThrottlingManager();
            await manager.Delay(CancellationToken.None);
            manager.ReadHeaders(new HeaderResponse("1000", "1300"));
            using (var cts = new CancellationTokenSource(5000))
                await manager.Delay(cts.Token);
        }

        // Online tree list: pages are asked for from 1 in the given order, and the trees of every
        // page are joined until a page comes back empty.
        [Fact]
        public void TreeListJoinsPagesUntilAnEmptyPage()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var bodies = new List<string>();
            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var serving = Task.Run(() =>
            {
                for (int page = 1; page <= 3; page++)
                {
                    var context = server.GetContext();
                    using (var reader = new StreamReader(context.Request.InputStream))
                        bodies.Add(context.Request.Url.AbsolutePath + " " + reader.ReadToEnd());
                    string trees = page == 3 ? "" : $"{{\"Gid\":{{\"V\":\"tree{page}\"}}}}";
                    var reply = System.Text.Encoding.UTF8.GetBytes($"{{\"Container\":{{\"Trees\":[{trees}]}}}}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            });
            string oldUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;
            try
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = $"http://127.0.0.1:{port}";
                var token = new API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
                WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                    new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));

                var response = new TreeListServiceProvider("Date").SendRequest();

                Assert.True(serving.Wait(10000));
                Assert.Equal(new[] { "tree1", "tree2" }, response.Container.Trees.ConvertAll(t => t.Gid.V));
                Assert.Equal(3, bodies.Count);
                Assert.StartsWith("/btas/person/listtrees ", bodies[0]);
                Assert.Contains("\"Order\":\"Date\"", bodies[0]);
                Assert.Contains("\"Page\":\"1\"", bodies[0]);
                Assert.Contains("\"Page\":\"2\"", bodies[1]);
            }
            finally
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = oldUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                server.Close();
            }
        }

        // The paged tree list goes on past a tree that the service lists without a name,
        // and the trees after it are listed too.
        [Fact]
        public void PagedTreeListGoesOnPastATreeWithoutAName()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); } catch (Exception) { return; }
                    var reply = System.Text.Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/btas/person/listtrees"
                        ? "{\"Container\":{\"Trees\":[{\"Gid\":{\"V\":\"1:1030:4269\"}},{\"Gid\":{\"V\":\"1:1030:4270\"},\"Name\":\"Lee\"}]}}" : "{}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            });
            string oldUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;
            WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(new Microsoft.Practices.CompositeUI.WorkItem());
            try
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = $"http://127.0.0.1:{port}";
                var token = new API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
                WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                    new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));
                var proxy = new WebServiceProxies.SyncService.SyncServiceAPI3Proxy();
                proxy.StartGetCommonTreeInfoForTreeList(10);

                var trees = proxy.GetCommonTreeInfoForTreeList();

                Assert.Equal(new long[] { 4269, 4270 }, trees.ConvertAll(t => t.TreeId));
                Assert.Equal(new[] { null, "Lee" }, trees.ConvertAll(t => t.Name));
            }
            finally
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = oldUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(null);
                server.Close();
            }
        }

        // Citations are asked for in batches (here 50 and 10); when the service fails on one
        // batch, or on a citation of a batch it answered with an error and that is then asked for
        // one by one, the lookup fails instead of giving the other batch's citations as all of them.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CitationLookupFailsWhenTheServiceFailsOnABatch(bool batchAnsweredWithAnError)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); } catch (Exception) { return; }
                    string asked = new StreamReader(context.Request.InputStream).ReadToEnd();
                    string reply = asked.Contains("\"1:9000:4204\"") ? "{\"Container\":{\"Citations\":[{\"gid\":{\"v\":\"1:9000:4204\"},\"title\":\"Census\"}]}}"
                        : batchAnsweredWithAnError && asked.Contains(",") ? "{\"Errors\":{\"ServiceException\":{\"Code\":1,\"Message\":\"failed\"}}}" : null;
                    if (reply == null)
                        context.Response.StatusCode = 500;
                    else
                    {
                        var bytes = System.Text.Encoding.UTF8.GetBytes(reply);
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    context.Response.Close();
                }
            });
            string oldUrl = global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL;
            try
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = $"http://127.0.0.1:{port}";
                var token = new API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600", refresh_expires_in = "90000" };
                WebServiceProxies.FTMSecurity.SetCredentials(new WebServiceProxies.FTMSecurityContext(
                    new System.IdentityModel.Tokens.UserNameSecurityToken("member", "secret"), token));
                var ids = Enumerable.Range(1, 60).Select(i => new global::Sync.BRATAVO.Model.Gid(i + ":9000:4204")).ToList();

                Assert.ThrowsAny<Exception>(() => GetCitationInfoProvider.GetCitationsInfo(ids, 50, 10));
            }
            finally
            {
                global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL = oldUrl;
                WebServiceProxies.FTMSecurity.SetCredentials(WebServiceProxies.FTMSecurity.DefaultCredentials);
                server.Close();
            }
        }

        // Download of the online changes: the change list's workers ask for pages at once, and
        // those past its end come back empty; once the list is read, the people-loaded event
        // gives the number of changed people, which the sync shows as the download's total.
        [Fact]
        public void ChangedPeopleCountIsGivenOnceTheChangeListIsRead()
        {
            using (new OnlineJobsTests.AtAnUnreachableServer())
            using (var online = new SyncNowTests.OnlineTree(global::Sync.BRATAVO.ATM3Settings.Fenbera_API_URL))
            {
                foreach (var given in new[] { "Ann", "Bob", "Cy" })
                    online.Add(online.Persons.Count + 1 + ":1030:4204", new Newtonsoft.Json.Linq.JObject
                    {
                        ["names"] = new Newtonsoft.Json.Linq.JArray(new Newtonsoft.Json.Linq.JObject { ["g"] = given, ["s"] = "Lee" })
                    });
                var loaded = new List<int>();
                var provider = new DownloadChangesTreeServiceProvider(4204, null);
                provider.OnPeopleChangesLoaded += count => { lock (loaded) loaded.Add(count); };

                provider.SendRequest(true, () => false);

                Assert.False(provider.HasErrors, provider.DownloadException?.ToString());
                lock (loaded)
                    Assert.Equal(3, Assert.Single(loaded.Distinct()));
            }
        }
    }
}
