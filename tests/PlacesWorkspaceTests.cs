using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FTM.Data;
using FTM.UI.Common;
using FTM.UI.PlaceModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using SharedPlaceAuthority = TaldaTor.Shared.PlaceAuthority;

namespace FTM.Tests
{
    /// <summary>
    /// The Places workspace (018) as the module catalog loads it: the module from ProfileCatalog.xml,
    /// Places_View from its toolbar button, and the workspace's own views in the places work item.
    /// Its list, links and person-facts panels hold WPF trees, which Mono can't load: the workspace is
    /// built here up to the first of them (the links panel of the edit area).
    /// </summary>
    public class PlacesWorkspaceTests : TreeFileTestBase
    {
        public PlacesWorkspaceTests() : base("PlacesWorkspace") { }

        private WorkItem _root;
        private ToolStrip _toolbar;

        /// <summary>
        /// A shell's root work item with the services the program adds, and the places module loaded
        /// from the catalog's line for it.
        /// </summary>
        private void LoadModule(DataManager dm)
        {
            _root = new WorkItem();
            _root.Services.Add<IDataService>(dm);
            _root.Services.AddNew<Microsoft.Practices.SmartClient.Library.WorkItemActivationService, IWorkItemActivationService>();
            _root.Services.AddNew<FTM.Connectivity.ConnectionManager, FTM.Connectivity.IConnectionManager>();
            _root.Services.AddNew<FTM.Connectivity.Services.LocatorAPI3Service, FTM.Services.ILocatorService>();
            _root.Workspaces.Add(new DeckWorkspace(), "MainWorkspace");
            _toolbar = new ToolStrip();
            _root.UIExtensionSites.RegisterSite("MainToolbar", _toolbar);
            string catalog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
            string file = XDocument.Parse(catalog).Descendants("ModuleInfo").Select(e => (string)e.Attribute("AssemblyFile"))
                .Single(f => f == "FTM.UI.PlaceModule.dll");
            new ModuleLoaderService().Load(_root, new ModuleInfo(file));
        }

        /// <summary>
        /// Clicks the Places button; returns the places work item and what stopped its build.
        /// </summary>
        private WorkItem OpenPlaces(out Exception stop)
        {
            ToolStripItem button = Assert.Single(_toolbar.Items.Cast<ToolStripItem>());
            stop = Record.Exception(() => button.PerformClick());
            return Assert.Single(_root.WorkItems.Select(w => w.Value).Where(w => w.Items.FindByType<CollectionView>().Count > 0));
        }

        // The catalog lists the places module; its button runs Places_View, which builds the
        // workspace: the collection view with the online map in its centre deck and the edit area in
        // its right one. Under Mono the build stops at the edit area's links panel (a WPF tree).
        [Fact]
        public void PlacesButtonBuildsTheWorkspaceFromTheCatalog()
        {
            LoadModule(Open(true));

            WorkItem places = OpenPlaces(out Exception stop);

            var map = Assert.Single(places.Items.FindByType<PlacesCollectionOnlineMapView>());
            Assert.Same(map, places.Workspaces["DeckWorkspaceCenter"].ActiveSmartPart);
            Assert.Single(places.Items.FindByType<PlacesCollectionEditNavView>());
            Assert.IsType<TypeLoadException>(stop.GetBaseException());
            Assert.Contains("PlacesTreeControl", stop.GetBaseException().Message);
        }

        /// <summary>
        /// A places work item under the shell's root, without the edit area (whose links panel Mono
        /// can't load), for the workspace's views that load here.
        /// </summary>
        private WorkItem NewPlaces(DataManager dm)
        {
            LoadModule(dm);
            return _root.WorkItems.AddNew<WorkItem>();
        }

        // A place chosen in the workspace is put in the online map's search box.
        [Fact]
        public void ChosenPlaceGoesToTheMapsSearchBox()
        {
            var dm = Open(true);
            var place = dm.Places.Create(new PlaceName("Boston, Suffolk, Massachusetts, USA"));
            WorkItem places = NewPlaces(dm);
            var map = places.Items.AddNew<PlacesCollectionOnlineMapView>();

            _root.EventTopics["PlaceSelected"].Fire(this, new FTM.Shared.EventArgs<IPlace>(place), places, PublicationScope.Global);

            Assert.Equal(place.Name.ToString(), map.Controls.Find("textBoxWhere", true).Single().Text);
        }

        private class UsageReportRequests
        {
            public IPlace Place;
            public int Asked;

            // The publish module's handler of this topic (019) is not in the build.
            [EventSubscription("Publish_PlaceUsageReport")]
            public void OnPlaceUsageReport(object sender, FTM.Shared.EventArgs<IPlace> e)
            {
                Asked++;
                Place = e.Data;
            }
        }

        // The workspace's button panel (added to the places work item as the controller adds
        // it) prints the usage report of the chosen place, and of all places (null), only while the
        // workspace is active.
        [Fact]
        public void ButtonPanelAsksForThePlaceUsageReport()
        {
            var dm = Open(true);
            var place = dm.Places.Create(new PlaceName("Boston, Suffolk, Massachusetts, USA"));
            WorkItem places = NewPlaces(dm);
            var requests = _root.Items.AddNew<UsageReportRequests>();
            var panel = places.Items.AddNew<PlaceButtonPanel>();
            _root.EventTopics["PlaceSelected"].Fire(this, new FTM.Shared.EventArgs<IPlace>(place), places, PublicationScope.Global);
            ToolStripItem Item(string name) => panel._PlaceButtonPanel.buttonPrint.ContextMenuStrip.Items.Find(name, true).Single();

            Item("printPlaceUsageReportForThisPlaceToolStripMenuItem").PerformClick();
            Assert.Equal(0, requests.Asked);

            places.Activate();
            Item("printPlaceUsageReportForThisPlaceToolStripMenuItem").PerformClick();
            Assert.Equal(place.ID, requests.Place.ID);
            Item("printPlaceUsageReportToolStripMenuItem").PerformClick();
            Assert.Equal(2, requests.Asked);
            Assert.Null(requests.Place);
        }

        private class LinksView : IPlacesLinksView
        {
            public void EnableGetPointFromMap(bool enable) { }
            public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info) { }
            public void ReceiveFocus() { }
            public void RefreshLinksList() { }
            public void SetLatLongFromMapClick(float? lat, float? lon) { }
            public void ShowLoadingPicture(bool show) { }
        }

        private class ChosenPlace
        {
            public IPlace Place;

            [EventSubscription("PlaceSelected")]
            public void OnPlaceSelected(object sender, FTM.Shared.EventArgs<IPlace> e) { Place = e.Data; }
        }

        // Change and resolve in the links panel: a place name resolved against the place
        // authority renames the place; resolved to a name another place holds, the place is merged
        // into that one (its facts move there, it is deleted and the other one is chosen).
        [Fact]
        public void ResolvingANameRenamesThePlaceOrMergesItIntoTheOneWithThatName()
        {
            SharedPlaceAuthority.Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "placeauthority.db3"));
            var dm = Open(true);
            var typed = dm.Places.Create(new PlaceName("Boston Mass"));
            var kept = dm.Places.Create(new PlaceName("Salem"));
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var birth = ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, null, typed));
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var places = root.WorkItems.AddNew<WorkItem>();
            var presenter = places.Items.AddNew<PlacesLinksViewPresenter>();
            presenter.View = new LinksView();
            var chosen = root.Items.AddNew<ChosenPlace>();
            root.EventTopics["PlaceSelected"].Fire(this, new FTM.Shared.EventArgs<IPlace>(typed), places, PublicationScope.Global);

            IPlaceName boston = new SharedPlaceAuthority().ParsePlace("Boston, Suffolk, Massachusetts, USA").Name;
            presenter.ResolvePlaceName(boston);
            Assert.Equal(20001, dm.Places.Get(typed.ID).Name.Code);

            IPlaceName salem = new SharedPlaceAuthority().ParsePlace("Salem, Essex, Massachusetts, USA").Name;
            kept.Name = salem;
            presenter.ResolvePlaceName(salem);
            Assert.Null(dm.Places.Get(typed.ID));
            Assert.Equal(kept.ID, ((IFact)dm.Places.GetReferences(kept, false).Single()).Place.ID);
            Assert.Equal(birth.ID, ((IFact)dm.Places.GetReferences(kept, false).Single()).ID);
            Assert.Equal(kept.ID, chosen.Place.ID);
        }
    }
}
