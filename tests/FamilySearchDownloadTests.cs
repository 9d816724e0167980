using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Fenbera.PersonModel;
using FTM.Data;
using FTM.Services.FamilySearch;
using FTM.Shared.Services;
using FTM.UI.PlanModule;
using Microsoft.Practices.SmartClient.Library.Commands;
using Newtonsoft.Json;
using WebServiceProxies.FamilySearch;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Download a tree from FamilySearch, through the new-tree panel's FamilySearch view
    /// (FamilySearchPanel) as the DownloadFamilySearch command opens it, against a FamilySearch
    /// service on this machine that the client reaches through the web proxy.
    /// </summary>
    [Collection("MatchImport")]
    public class FamilySearchPanelDownloadTests : TreeFileTestBase
    {
        public FamilySearchPanelDownloadTests() : base("FamilySearchPanelDownload")
        {
            typeof(FTM.Data.NextDB.DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new FTM.Data.DB.SQLite.SQLiteProviderFactory());
        }

        private const string Exports = "POST /platform/tree/persons/KWZ1-ANN/exports";

        // The service's sign-in: ann.lee with her password gets a token and her person id, anything
        // else is refused (null: 401).
        private static object SignIn(string request, string body) => request == "POST /cis-web/oauth2/v3/token" && body.Contains("\"ann.lee\"") && body.Contains("\"secret\"")
            ? new CreateTokenResponse { Token = "token", User = new FsUser { PersonId = "KWZ1-ANN", FullName = "Ann Lee" } } : null;

        // The FamilySearch view shown in a window, as the DownloadFamilySearch command opens it;
        // showing it signs in.
        private static FamilySearchPanel Shown(Microsoft.Practices.CompositeUI.WorkItem root)
        {
            var panel = root.Items.AddNew<PlanNewProjectPanel>();
            ((MyCommand)root.Commands["DownloadFamilySearch"]).Execute(EventArgs.Empty);
            new Form { Controls = { panel } }.Show();
            return panel._familySearchView;
        }

        private static void Pump(Func<bool> done)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        private static Control Find(Control panel, string name) => panel.Controls.Find(name, true).Single();

        // Save with 2 generations and complete families: the export of the signed-in user's person
        // is written to the download file, imported as a new tree in the trees folder, and the tree
        // is opened: Ann with her birth and death, her parents John and Mary, her husband Bob and
        // their son Cy.
        [Fact]
        public void FamilySearchTreeSavedFromThePanelIsOpenedAsANewTreeWithTheFamily()
        {
            Person Person(long id, string given, GenderEnum sex, int born, params (FamilyRelationType, Person)[] family)
            {
                var p = new Person(new GID(id, 1));
                p.Names.Add(new Name { Given = given, Surname = "Lee" });
                p.Genders.Add(new Gender { Value = sex });
                p.Events.Add(new Event { Type = EventType.Birth, Date = born.ToString(), Place = "Leeds" });
                foreach (var (type, to) in family)
                    p.Family.Add(new FamilyRelation { Type = type, TargetGid = to.Gid });
                return p;
            }
            var mary = Person(1, "Mary", GenderEnum.Female, 1822);
            var john = Person(0, "John", GenderEnum.Male, 1820, (FamilyRelationType.Wife, mary));
            var ann = Person(2, "Ann", GenderEnum.Female, 1850, (FamilyRelationType.Father, john), (FamilyRelationType.Mother, mary));
            ann.Events.Add(new Event { Type = EventType.Death, Date = "3 Mar 1920", Place = "Hull" });
            var bob = Person(3, "Bob", GenderEnum.Male, 1848, (FamilyRelationType.Wife, ann));
            var cy = Person(4, "Cy", GenderEnum.Male, 1880, (FamilyRelationType.Father, bob), (FamilyRelationType.Mother, ann));
            var family = new Container();
            foreach (var p in new[] { john, mary, ann, bob, cy })
                family.Persons.Add(p);

            string folder = FTM.Shared.Settings.Default.ProjectFolder;
            FTM.Shared.Settings.Default.ProjectFolder = _dir;
            PlanWorkspaceTests.ShellOpener shell = null;
            string tree = null;
            try
            {
                using (var server = new FamilySearchServer((request, body) => request == Exports && body.Contains("\"Generations\":2")
                    ? new ExportPersonResponse { EntityState = new EntityState { Status = ResponseStatusType.Complete }, Data = family } : SignIn(request, body)))
                    ModalDialogs.OnUiThread(() =>
                    {
                        var root = ShellRoot("CloseFtmDatabase", "Plan_View", "DownloadFamilySearch");
                        root.Services.Add<IFamilySearchService>(new FamilySearchService("ann.lee", "secret"));
                        shell = root.Items.AddNew<PlanWorkspaceTests.ShellOpener>();
                        var panel = Shown(root);
                        Pump(() => Find(panel, "btnSaveProject").Enabled);
                        tree = Find(panel, "txtProjectLocation").Text;
                        ((NumericUpDown)Find(panel, "numericUpDownNumGens")).Value = 2;
                        ((Button)Find(panel, "btnSaveProject")).PerformClick();
                        Pump(() => shell.Opened != null);
                    });
            }
            finally
            {
                FTM.Shared.Settings.Default.ProjectFolder = folder;
            }

            Assert.Equal(tree, shell.Opened);
            _db = shell.Db;
            var people = new DataManager(_db).People.GetAll().ToDictionary(p => p.Name.GivenName);
            Assert.Equal(new[] { "Ann", "Bob", "Cy", "John", "Mary" }, people.Keys.OrderBy(k => k));
            Assert.Equal(1850, ((TaldaTor.Shared.Date)people["Ann"].Birth.Date).Year);
            Assert.Equal("Hull", people["Ann"].Death.Place.Name.Text);
            Assert.Equal(new[] { "John", "Mary" }, new[] { people["Ann"].Father.Name.GivenName, people["Ann"].Mother.Name.GivenName });
            Assert.Equal(new[] { "Bob", "Ann" }, new[] { people["Cy"].Father.Name.GivenName, people["Cy"].Mother.Name.GivenName });
            Assert.Equal(2, new DataManager(_db).Relationships.GetAll().Count());
        }

        // With nobody signed in, showing the view asks for a name and password; Cancel ends the
        // sign-in with no request and no second prompt, and the view shows its Login button.
        [Fact]
        public void SignInPromptCancelledEndsTheSignIn()
        {
            int asked = 0;
            bool loginShown = false;
            using (var server = new FamilySearchServer(SignIn))
            {
                ModalDialogs.OnUiThread(() =>
                {
                    var root = ShellRoot("CloseFtmDatabase", "Plan_View", "DownloadFamilySearch");
                    var client = new FamilySearchService(null, null);
                    // Counts the prompts; stops a sign-in that nobody ends.
                    client.NeedCredentials += (s, e) => { if (++asked > 5) e.Data.Cancelled = true; };
                    root.Services.Add<IFamilySearchService>(client);
                    FamilySearchPanel panel = null;
                    ModalDialogs.Modal(() => panel = Shown(root), prompt => prompt.CancelButton.PerformClick());
                    loginShown = Find(panel, "tableLayoutPanelLogin").Visible;
                });
                Assert.Empty(server.Asked);
            }
            Assert.Equal(1, asked);
            Assert.True(loginShown);
        }

        // Cancel during the export closes the progress window, and no tree is written.
        [Fact]
        public void CancelDuringTheExportClosesTheProgress()
        {
            var running = new ExportPersonResponse
            {
                EntityState = new EntityState { Status = ResponseStatusType.Unknown },
                Links = { new FsLink { Rel = "self", Href = "https://api.familysearch.org/platform/tree/exports/1" } }
            };
            DialogResult closedWith = DialogResult.None;
            string tree = null;
            using (var server = new FamilySearchServer((request, body) => request == Exports || request == "GET /platform/tree/exports/1" ? running : SignIn(request, body)))
            {
                ModalDialogs.OnUiThread(() =>
                {
                    var root = ShellRoot("CloseFtmDatabase", "Plan_View", "DownloadFamilySearch");
                    root.Services.Add<IFamilySearchService>(new FamilySearchService("ann.lee", "secret"));
                    var panel = Shown(root);
                    Pump(() => Find(panel, "btnSaveProject").Enabled);
                    tree = Find(panel, "txtProjectLocation").Text;
                    ModalDialogs.Modal(() => ((Button)Find(panel, "btnSaveProject")).PerformClick(), progress =>
                    {
                        Pump(() => server.Asked.Contains(Exports));
                        progress.Controls.OfType<Button>().Single().PerformClick();
                        closedWith = progress.DialogResult;
                    });
                });
            }
            Assert.Equal(DialogResult.Cancel, closedWith);
            Assert.False(File.Exists(tree));
        }

        /// <summary>
        /// The FamilySearch service on 127.0.0.1, set as the web proxy: each tunnel the client asks
        /// for is served over TLS with a certificate of its own, and each request ("METHOD path")
        /// is answered with the object the answer function gives for it and its body (null: 401).
        /// </summary>
        private sealed class FamilySearchServer : IDisposable
        {
            private const string Certificate =
            "MIIJVQIBAzCCCR8GCSqGSIb3DQEHAaCCCRAEggkMMIIJCDCCA78GCSqGSIb3DQEHBqCCA7AwggOsAgEAMIIDpQYJKoZIhvcNAQcBMBwGCiqGSIb3" +
            "DQEMAQMwDgQIH3Se68Y6fe0CAggAgIIDeEBBtxKehXw20cZKB/+8S1bpMZoaOoZOlOe8zr1Bxw7XTnGqnMLO1/8W4GvDBvTixMj8BbUhqJWpRnYC" +
            "0zmvFRFTd/sP/ORjQ84aIORjH8U8LSb9pZvLTAIoo1j6GuBUGby1wfz4p3mk9q5YqUY0TTqGtTUsZsgOhKEksKuTy7A+kyB5NzRqOF+Murg/+/Db" +
            "2Fpdttu7NerVcUCOC3NYoq53JOzjdRSYVw3ryrGYbtbELM1mgpcKFj/frEQr4ojYa1/lRu7zNeAJ0MCCcGSn69G9oPftxXzxLjgteUYydqkV3Amj" +
            "nLMFmsHL6+tuX3AVOj7TJCA5QutvEs1Hv0DU9cztJlbrHTAQgC/YWrelMm3cHVjL2G3+Ne+h4DgJIi3MmCxxX20H3ePISDj5SWwnLI67KaFdJP88" +
            "VjIUBgSozDjOo2u0AMDQbKVo/rok75lNxANZs0NGGocJFsA/5pP3DebJcWNb2y+h0t8BenavIvHnbBT7qc91O3mG45gsV59Ylp78vMn8atd3+o4I" +
            "oo1rmwAtIj7s8+Rbp9QWsAQlIBeGWlTs4kzR6VaD4RhQqdxNUflGvd00o4t5Wv6hOuK4Ci/MmkX9OCs0cKSr+0GhqC49coFzOyMFpeHlSmWelyyj" +
            "qYcUtjvHKW/6xzq8fFJEj4E8AZm/5EbRJ6pOW6PZUY755OEW2dat8J4nMMNgdgiecdS9zVMuWSw6H09fmdfeutYlQc/sKZE09I1q7AGulOfDc+li" +
            "ayhgeoQZwgwxwZYskpYsZT3Uvivvtnxql6zbIIWHoWa78nexEpB+Qn8vM2JGLL8fOALHuQ0fIapbydc5CnTUlesxGvEx8a7+4q83B0wKLC6LFWDi" +
            "Slm+O3JpJOIlEDWiJX2SE5TAsLhQlDr+dPgJVFU6jx0JKdZdKxxOIzaGKzfobjJtEnLR48Q6zaesaQaohQKydkP1IZ0pt8CyYYOA/JhjHb1H6NvB" +
            "X35MiH7Yf4QDc9hUo8I56idag8URL0hbjF0ho6VKr6Zis1GvY32UaqvPBdONMxxIyS9gO32WLNhPEQ8dxyBV651rlmGr1Zyl7APjcR7IQEo3Ev3t" +
            "Ey5MWjuZvDSe9n7ndItW+uP5W1+vWxFrCKE1OZ+NHDcLpIF4GQWNy53LPWUmwQM75udE8PwKiOWGIok052KvSb2qx+XApF7EITCCBUEGCSqGSIb3" +
            "DQEHAaCCBTIEggUuMIIFKjCCBSYGCyqGSIb3DQEMCgECoIIE7jCCBOowHAYKKoZIhvcNAQwBAzAOBAj94ugbbfOgBwICCAAEggTIeJR8HagxF8tn" +
            "GKRtKSRRLomO3tovSVQmvpYoxYqd1uNiccJ41RIg9wY90mBILcGeq5oglHqFNGspVUt9XoI8ITHWL6I7I7VbEvv733fJZOooomvllOPgctNHEt2F" +
            "lPT60/Q1VwR1HJRvP0wfwihXs/cKmuSTX6xRyPlIavl56VoOXgx6hK2PbcgZC8EEPYENaBSw3p6Nz53K0f5kxNU+QUMbYjl5z2J2hbXve/GIIr/1" +
            "dIgRL+LhecGt6uTndWM3H0cvcYgDAlZaMtUuxDAySLxq+IFLUvuPQ6APNCpwGlCdxKfHT27EAJZAKHVb0vs8L2CGvSXLaANADNR7Rzd/KEDSSawL" +
            "YtF2KmVyLQ7yAYX/RShcJ4t85/e1vYdJMf+/o/JRJswM1BVVaGXELP6rFWUW0+pmfp8n2vsqyIuIXAkRc67FplYBgQfM57Ua38W36seYKZQG1YkA" +
            "gUWCEcoS/ZnwSWriWABAD1AxnQRVe2yzsVZVsCGCX4khE/RkSJ4hTe7k3XGNzDuCAHVa+tSSG+AyUNf4zVC92i06qDDImRihpW95WosaK+LHRNn4" +
            "aRwSYvVzWVZqQKMT8a+DSn1asxcVEpNCFk3jzrB8EkOy/nMkF0TpNdtQgTS680U/PkMfYsWTa7+bTPXgKVxDjByGLjijFJE6dpc0gV7Bm0by8HJL" +
            "743Y3Qat5deYskW3SScQaUAb3EJwPwYuXj0Usf/qhWUQVV372BPkZRUZuFtvA0/oncucq13qRHtrWvwY0JZYEY8hdk0XkBFRo2rONyVCBfCMUftx" +
            "z5zvwPJjNx4uOO8lyUG18lt93ihZCj7XI6atGqt5vPo3f76wsoONLAjxcYjK5zfOrR5pOoMv/yiXJ7VwuFIi86Zo6n21BiqmB9Ipegvdwe9DI4Nt" +
            "WULotsaxB535751qJZCjs9cIAskMpUbjcydZpMXvSOTgWY6qDF4olufR+SqXDWW21dJ7U5l06qbdvsDWSKYpvR+SjDaQ2bQS+f6F8qPohHuWa6LP" +
            "a4VWI7aVpP6UX/TzmN6jDP81QMLAAR+NNd9HlWq47xeq6/QAi62pT4qL5Q7UAxP+jDSv8i6kAxOJXkZ0Lc1SWb7jiKExkuoWnctfpFJdltQUUaVH" +
            "RBRtH56BwCz3gm1r8vwTcmgPWzjWN9Qmnndl8ocajKuzSbJuu7ghmGCiQqyvjtMZL9c3Ue2PdpApX6tWC4QaapWPpWGSU12wE7fzj86HRBH3sbcn" +
            "Jv4s/p+PCXC2OeDxCUPL/IISrxSl16n56HiWubDl2MNXhsWZ31wZ9d40epb+59clevcrXXyDKTVWKTqziT3ZiJKTKN9njghtp9cNRK4zWVKxjmtD" +
            "m1/Pu9adjnT0Hkh23aRWexojY94kfsWZN5U5q1dBqKobqn/YQ+5HrP4zRhfU6Ah51XnbgncYaQ14mnxQz7ihxRhMruSZg1pm3Ef/2CL5/6ljNaiv" +
            "5CdBd8JyLCIEH+wiCfWWeuQBB4AIOlnTQWyV6U5UcCDYAIf7bDGRGpoe3Pkd/LWdoD2OxTuzA5kZlxL2oJTSsnmpeKZkLhXktSszgHWPLlQoM8t3" +
            "GDwpgNfXI2daI1YBd4rUhO90wqVt5NogTkCPYQ9YiU3UnNLsIyO9MSUwIwYJKoZIhvcNAQkVMRYEFOjjb74NFO8t3KTTUw4Kq1BOJ3zvMC0wITAJ" +
            "BgUrDgMCGgUABBSL0uqpEmn/OZ9inv99WtcXLhRSSAQIFrELe+8DtZI=";

            public readonly List<string> Asked = new List<string>();
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly IWebProxy _keptProxy = WebRequest.DefaultWebProxy;
            private readonly RemoteCertificateValidationCallback _keptCheck = ServicePointManager.ServerCertificateValidationCallback;

            public FamilySearchServer(Func<string, string, object> answer)
            {
                var certificate = new X509Certificate2(Convert.FromBase64String(Certificate), "");
                _listener.Start();
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port, true);
                ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
                Task.Run(() =>
                {
                    while (true)
                    {
                        TcpClient client;
                        try { client = _listener.AcceptTcpClient(); } catch (Exception) { return; }
                        Task.Run(() => Serve(client, certificate, answer));
                    }
                });
            }

            private void Serve(TcpClient client, X509Certificate2 certificate, Func<string, string, object> answer)
            {
                using (client)
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    while (reader.ReadLine() != "") { }
                    var established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                    stream.Write(established, 0, established.Length);
                    using (var tls = new SslStream(stream))
                    {
                        tls.AuthenticateAsServer(certificate);
                        reader = new StreamReader(tls);
                        string[] line = reader.ReadLine().Split(' ');
                        string request = line[0] + " " + line[1], header;
                        int length = 0;
                        while ((header = reader.ReadLine()) != "")
                        {
                            if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                                length = int.Parse(header.Substring(15));
                            if (header.StartsWith("Expect: 100", StringComparison.OrdinalIgnoreCase))
                                tls.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
                        }
                        var body = new char[length];
                        for (int read = 0; read < length;)
                            read += reader.Read(body, read, length - read);
                        lock (Asked)
                            Asked.Add(request);
                        object reply = answer(request, new string(body));
                        string json = reply == null ? "" : JsonConvert.SerializeObject(reply);
                        var bytes = Encoding.UTF8.GetBytes((reply == null ? "HTTP/1.1 401 Unauthorized" : "HTTP/1.1 200 OK") +
                            "\r\nContent-Type: application/json\r\nConnection: close\r\nContent-Length: " + Encoding.UTF8.GetByteCount(json) + "\r\n\r\n" + json);
                        tls.Write(bytes, 0, bytes.Length);
                    }
                }
            }

            public void Dispose()
            {
                _listener.Stop();
                WebRequest.DefaultWebProxy = _keptProxy;
                ServicePointManager.ServerCertificateValidationCallback = _keptCheck;
            }
        }
    }
}
