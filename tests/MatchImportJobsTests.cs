using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using FTM.Data;
using FTM.Data.DB.SQLite;
using FTM.Import;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies.FamilySearch;
using Xunit;
using DbProviderFactory = FTM.Data.NextDB.DbProviderFactory;

namespace FTM.Tests
{
    // These set process-wide state (the FamilySearch sign-in, the web proxy, the environment the
    // import helper inherits), so they run on their own.
    [CollectionDefinition("MatchImport", DisableParallelization = true)]
    public class MatchImportCollection { }

    /// <summary>
    /// The FamilySearch match of a tree's person and the import of another program's file
    /// from the handler and the dialog the program runs them with.
    /// </summary>
    [Collection("MatchImport")]
    public class MatchImportJobsTests : TreeFileTestBase
    {
        public MatchImportJobsTests() : base("MatchImport") { }

        // The People module's FamilySearch match, signed in through the FamilySearch front end.
        // A person with too little known to search for is not searched; a person with a dated birth
        // and a named father is: the FamilySearch client's own sign-in is answered with the front
        // end's user and, once the sign-in server (nothing answers here) refuses it, cancelled, so
        // the search ends and the person stays unmatched.
        [Fact]
        public void FamilySearchMatchSearchesForThePersonWithTheFrontEndsSignIn()
        {
            var dm = Open(true);
            var john = dm.People.Create(new PersonData { Name = new PersonName("John /Lee/"), Sex = Sex.Male });
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, new DateAuthority().ParseDate("1850"), null));
            dm.Relationships.Create(new RelationshipData { Primary = john, Secondary = null }).AddChild(ann);

            var root = ShellRoot("FamilySearchConnectPerson");
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<FamilySearchServices, FTM.Shared.Controls.ResearchService.IFamilySearchServices>();
            var client = root.Services.AddNew<FamilySearchService, IFamilySearchService>();
            string catalog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
            string module = XDocument.Parse(catalog).Descendants("ModuleInfo").Select(e => (string)e.Attribute("AssemblyFile")).Single(f => f == "FTM.UI.Common.dll");
            new ModuleLoaderService().Load(root, new ModuleInfo(module));

            int asked = 0;
            LoginViewModel login = null;
            // Counts the client's requests; stops a sign-in that nobody ends.
            client.NeedCredentials += (s, e) => { login = e.Data; if (++asked > 5) e.Data.Cancelled = true; };

            var keptProxy = WebRequest.DefaultWebProxy;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port, true);
            listener.Stop();
            FamilySearchSecurity.SetCredentials(new SecurityContext(new System.IdentityModel.Tokens.UserNameSecurityToken("ann.lee", "secret"),
                new WebServiceProxies.API3.Authorization.API3Token { access_token = "token", token_type = "Bearer", expires_in = "3600" }));
            try
            {
                ((MyCommand)root.Commands["FamilySearchConnectPerson"]).Execute(new EventArgs<IFamilySearchPerson>((IFamilySearchPerson)john));
                Assert.Equal(0, asked);

                ((MyCommand)root.Commands["FamilySearchConnectPerson"]).Execute(new EventArgs<IFamilySearchPerson>((IFamilySearchPerson)ann));
                Assert.Equal(2, asked);
                Assert.Equal("ann.lee", login.Username);
                Assert.True(login.Cancelled);
                Assert.True(client.AuthenticationFailed);
            }
            finally
            {
                FamilySearchSecurity.SetCredentials(FamilySearchSecurity.DefaultCredentials);
                WebRequest.DefaultWebProxy = keptProxy;
            }
            Assert.Null(((IFamilySearchPerson)Open(false).People.Get(ann.ID)).Id);
        }

        // Another program's file imported through the import dialog: ImportHelper starts from
        // the program's folder and hands the file to the import library, whose stand-in answers
        // Fatal (the library logs the failure to the event log, here a folder); the import fails
        // and the user is told as the provider tells it.
        [Fact]
        public void AnotherProgramsFileGoesThroughTheImportHelper()
        {
            typeof(DbProviderFactory).GetField("s_default", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new SQLiteProviderFactory());
            string paf = Path.Combine(_dir, "old tree.paf"), events = Path.Combine(_dir, "events");
            File.WriteAllText(paf, "a tree of another program");
            string keptEvents = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + events);
            bool done = false;
            string error = null;
            try
            {
                var dialog = new ImportDialog(paf, _file, false);
                dialog.ImportCompleted += (s, e) => { done = true; dialog.Close(); };
                dialog.ImportFailed += (s, e) => { error = e.Data; done = true; };
                dialog.RunImport();
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (!done && watch.Elapsed < TimeSpan.FromSeconds(60))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", keptEvents);
            }

            Assert.Equal(ImportStrings.ImportUnknownErrorRestart, error);
            Assert.True(Directory.Exists(events));
            Assert.Contains(Directory.GetFiles(events, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText),
                entry => entry.Contains("Source: ImExGED") && entry.Contains("Internal error while importing file"));
        }
    }
}
