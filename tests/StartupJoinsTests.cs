using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    // The start sets process-wide state (the location provider), so these run alone.
    [CollectionDefinition("StartupJoins", DisableParallelization = true)]
    public class StartupJoinsCollection { }

    /// <summary>
    /// What FTM.exe's start joins: the location provider, the programs beside FTM.exe, the modules
    /// the catalog loads before any tree is open, and the Places workspace's Add.
    /// </summary>
    [Collection("StartupJoins")]
    public class StartupJoinsTests : TreeFileTestBase
    {
        public StartupJoinsTests() : base("StartupJoins") { }

        // The start's location provider reads the built-in address data through the string
        // protection, which decodes nothing here: the set holds no locations, so the About box, the
        // web links and the update check get the provider's empty address instead of ending the start.
        [Fact]
        public void StartSetsUpTheLocationProviderWithNothingDecoded()
        {
            Uri empty = new UriBuilder().Uri;
            var kept = LocationProvider.Current;
            try
            {
                typeof(FTMApplication).GetMethod("SetupLocationProvider", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                Assert.Equal(empty, LocationProvider.Current.ReportABugURL);
                Assert.Equal(empty, LocationProvider.Current.GetApplicationPatchInfoURL("24", "0"));
                using (var about = new FTMAboutBox())
                    Assert.Equal(empty.AbsoluteUri, ((Control)typeof(FTMAboutBox).GetField("linkLabel1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(about)).Tag);
            }
            finally
            {
                LocationProvider.Current = kept;
            }
        }

        /// <summary>Runs in a domain whose base is FTM.exe's folder, as the program's own.</summary>
        public class InTheProgramsFolder : MarshalByRefObject
        {
            public bool ConverterFound()
            {
                return DbProviderFactory.GetConverter(new FileDescriptor(20190522, 0), new FileDescriptor(20190614, 0)) != null;
            }
        }

        // The build puts convert.exe and ImportHelper.exe, with what they load, beside
        // FTM.exe. The converter is found in the program's base folder (GetConverter asks convert.exe
        // for its route); the XML import starts ImportHelper.exe from the program's folder, where it
        // writes the header the import reads.
        [Fact]
        public void ConvertAndImportHelperRunFromTheProgramsFolder()
        {
            string testsDir = AppDomain.CurrentDomain.BaseDirectory;
            string configuration = new DirectoryInfo(testsDir).Parent.Name;
            string programDir = Path.GetFullPath(Path.Combine(testsDir, "..", "..", "..", "..", "004_FTM", "bin", configuration, "net48"));
            Assert.True(File.Exists(Path.Combine(programDir, "FTM.exe")));

            var domain = AppDomain.CreateDomain("FTM.exe", null, new AppDomainSetup { ApplicationBase = programDir });
            try
            {
                var program = (InTheProgramsFolder)domain.CreateInstanceFromAndUnwrap(typeof(InTheProgramsFolder).Assembly.Location, typeof(InTheProgramsFolder).FullName);
                Assert.True(program.ConverterFound());
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            string input = Path.Combine(_dir, "old.paf"), header = Path.Combine(_dir, "header.ftmx");
            File.WriteAllText(input, "a tree of another program");
            var start = new ProcessStartInfo(Path.Combine(programDir, "ImportHelper.exe"),
                string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\"", input, header, Path.Combine(_dir, "people.ftmx"), Path.Combine(_dir, "rels.ftmx")))
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (var helper = Process.Start(start))
                Assert.True(helper.WaitForExit(60000));
            Assert.Contains("onc::--::0", File.ReadAllText(header));
        }

        private static string CatalogLine(string assemblyFile)
        {
            string catalog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
            return XDocument.Parse(catalog).Descendants("ModuleInfo").Select(e => (string)e.Attribute("AssemblyFile")).Single(f => f == assemblyFile);
        }

        /// <summary>
        /// The shell's root as the start leaves it when the modules load: its workspace and
        /// toolbar sites and the services FTMApplication adds, no tree open.
        /// </summary>
        private static WorkItem Shell(ToolStrip toolbar)
        {
            var root = new WorkItem();
            root.Services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
            root.Services.AddNew<FTM.Connectivity.ConnectionManager, FTM.Connectivity.IConnectionManager>();
            root.Services.AddNew<FTM.Connectivity.Services.LocatorAPI3Service, FTM.Services.ILocatorService>();
            root.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
            root.Workspaces.Add(new DeckWorkspace(), "MainWorkspace");
            root.UIExtensionSites.RegisterSite("MainToolbar", toolbar);
            root.UIExtensionSites.RegisterSite("ViewMenu", new ToolStripMenuItem());
            return root;
        }

        // The catalog loads the media workspace (017) at start, before any tree is open; its
        // views are made when the workspace is first shown with a tree open (under Mono that build
        // stops at the details view's WPF viewer).
        [Fact]
        public void MediaWorkspaceLoadsAtStartAndMakesItsViewsWithATreeOpen()
        {
            var toolbar = new ToolStrip();
            WorkItem root = Shell(toolbar);

            new ModuleLoaderService().Load(root, new ModuleInfo(CatalogLine("FTM.UI.MediaModule.dll")));

            ToolStripItem media = Assert.Single(toolbar.Items.Cast<ToolStripItem>());
            // A tree opens: FTMController adds its data service and the tap-file pool.
            root.Services.Add<IDataService>(Open(true));
            root.Services.AddOnDemand<FTM.Data.AlbumWalk.AlbumWalkTapFilePool, FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFilePool>();
            Exception stop = Record.Exception(() => media.PerformClick());
            WorkItem module = root.WorkItems.Select(w => w.Value).Single(w => w.WorkItems.Get("MediaCollectionWorkItem") != null);
            Assert.Single(module.WorkItems.Get("MediaCollectionWorkItem").Items.FindByType<FTM.UI.MediaModule.MediaCollectionMediaView>());
            Assert.True(stop?.GetBaseException() is TypeLoadException, stop?.ToString());
        }

        // The Places button panel's Add (the AddPlace command of the places work item) asks for
        // the place's name in the place-name dialog; the place chosen there is in the tree file.
        [Fact]
        public void AddPlaceOfThePlacesWorkspaceAddsTheNamedPlaceToTheTree()
        {
            PlaceAuthority.Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "placeauthority.db3"));
            DataManager dm = Open(true);
            OnUiThread(() =>
            {
                var toolbar = new ToolStrip();
                WorkItem root = Shell(toolbar);
                root.Services.Add<IDataService>(dm);
                new ModuleLoaderService().Load(root, new ModuleInfo(CatalogLine("FTM.UI.PlaceModule.dll")));
                // The workspace's build stops under Mono at its links panel (a WPF tree); the
                // controller and its command are made before that.
                Record.Exception(() => Assert.Single(toolbar.Items.Cast<ToolStripItem>()).PerformClick());
                WorkItem places = root.WorkItems.Select(w => w.Value).Single(w => w.Items.FindByType<CollectionView>().Count > 0);

                Modal(() => places.Commands["AddPlace"].Execute(), dialog =>
                {
                    dialog.Controls.Find("textBoxPlaceName", true).Single().Text = "Boston, Suffolk, Massachusetts, USA";
                    ((Button)dialog.Controls.Find("buttonSearch", true).Single()).PerformClick();
                    ((Button)dialog.Controls.Find("buttonAccept", true).Single()).PerformClick();
                });
            });

            IPlace added = Assert.Single(Open(false).Places.GetAll());
            Assert.Equal("Boston, Suffolk, Massachusetts, USA", added.Name.ToString());
            Assert.Equal(20001, added.Name.Code);
        }
    }
}
