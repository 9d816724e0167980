using System;
using System.Collections.Generic;
using System.Threading;
using FTM.Data;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PlaceModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The places workspace's panels (018) through their own presenters, as the places work item
    /// builds them. The links, person-facts and edit panels hold WPF trees, which Mono can't load,
    /// so these presenters get views that record what they are told; the workspace's views that
    /// load here are tested in PlacesWorkspaceTests.
    /// </summary>
    public class PlacesModuleTests : TreeFileTestBase
    {
        public PlacesModuleTests() : base("PlacesModule") { }

        // The place-links query localizes fact-type names through the SQL function the program's
        // start registers.
        static PlacesModuleTests()
        {
            System.Data.SQLite.SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FactTypeLocalizeFunction));
        }

        private WorkItem _root;
        private WorkItem _places;

        private class LinksView : IPlacesLinksView
        {
            public readonly ManualResetEventSlim Refreshed = new ManualResetEventSlim();
            public void EnableGetPointFromMap(bool enable) { }
            public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info) { }
            public void ReceiveFocus() { }
            public void RefreshLinksList() { Refreshed.Set(); }
            public void SetLatLongFromMapClick(float? lat, float? lon) { }
            public void ShowLoadingPicture(bool show) { }
        }

        private IFact Born(DataManager dm, IPerson person, IPlace place) =>
            ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, null, place));

        // The places work item, active, with the links panel's presenter on a recording view;
        // choosing a place loads its links and waits for the view's refresh.
        private PlacesLinksViewPresenter SelectInLinks(DataManager dm, IPlace place, out LinksView view)
        {
            _root = new WorkItem();
            _root.Services.Add<IDataService>(dm);
            _places = _root.WorkItems.AddNew<WorkItem>();
            _places.Activate();
            var presenter = _places.Items.AddNew<PlacesLinksViewPresenter>();
            view = new LinksView();
            presenter.View = view;
            _root.EventTopics["PlaceSelected"].Fire(this, new FTM.Shared.EventArgs<IPlace>(place), _places, PublicationScope.Global);
            Assert.True(view.Refreshed.Wait(10000));
            return presenter;
        }

        // A chosen place lists the people whose facts are there, with those facts.
        [Fact]
        public void ChosenPlaceListsItsPeopleAndFacts()
        {
            var dm = Open(true);
            var boston = dm.Places.Create(new PlaceName("Boston, Massachusetts, USA"));
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var birth = Born(dm, ann, boston);

            var presenter = SelectInLinks(dm, boston, out _);

            var link = Assert.Single(presenter._sortlist);
            Assert.Equal(ann.ID, link.Item1.ID);
            Assert.Equal(birth.ID, link.Item2.ID);
        }

        // When the place shown in the links panel is deleted, the panel empties.
        [Fact]
        public void DeletedPlaceEmptiesTheLinks()
        {
            var dm = Open(true);
            var boston = dm.Places.Create(new PlaceName("Boston, Massachusetts, USA"));
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            Born(dm, ann, boston);
            var presenter = SelectInLinks(dm, boston, out var view);
            Assert.Single(presenter._sortlist);
            view.Refreshed.Reset();

            _root.EventTopics["PlaceDeleted"].Fire(this, new FTM.Shared.EventArgs<IPlace>(boston), _places, PublicationScope.Global);

            Assert.True(view.Refreshed.Wait(10000));
            Assert.Null(presenter.SelectedPlace);
            Assert.Empty(presenter._sortlist);
        }

        private class FactsView : IPlacesPersonFactsView
        {
            public int Refreshed;
            public void GetSelectedPeopleAndFacts(out SelectedPersonFactEventArgs peopleFactArgs, out System.Drawing.Color[] colors) { throw new NotSupportedException(); }
            public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info) { }
            public void ReceiveFocus() { }
            public void RefreshLinksList() { Refreshed++; }
            public void SelectPersonFromList(PersonID personID) { }
        }

        // A person chosen in the places panel lists that person's own facts (not the name) and
        // the facts of the person's marriages, not other people's.
        [Fact]
        public void ChosenPersonListsTheirFactsAndMarriages()
        {
            var dm = Open(true);
            var boston = dm.Places.Create(new PlaceName("Boston, Massachusetts, USA"));
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Ray/"), Sex = Sex.Male });
            var birth = Born(dm, ann, boston);
            Born(dm, tom, boston);
            var marriage = ((IFactContainer)dm.Relationships.Create(new RelationshipData { Primary = tom, Secondary = ann })).Facts.Create(
                new FactData(FactTypeData.GetDefault(FactTypeID.Marriage), null, null, boston));
            _root = new WorkItem();
            _root.Services.Add<IDataService>(dm);
            _places = _root.WorkItems.AddNew<WorkItem>();
            var presenter = _places.Items.AddNew<PlacesPersonFactsViewPresenter>();
            var view = new FactsView();
            presenter.View = view;

            // The tree's own settings (privacy) are read through the provider the open file sets.
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                using (presenter.CreatePersonView())
                {
                    presenter.GetLinks(ann);
                }
            }
            finally
            {
                ProjectSettingsProvider.DataProvider = null;
            }

            var listed = Assert.Single(presenter._sortlist);
            Assert.Equal(ann.ID, listed.Key.ID);
            Assert.DoesNotContain(listed.Value, f => f.Type.ID == FactTypeID.Name);
            Assert.Contains(listed.Value, f => f.ID.Equals(birth.ID));
            Assert.Contains(listed.Value, f => f.ID.Equals(marriage.ID));
            Assert.Equal(1, view.Refreshed);
        }

        private class EditNavView : IPlacesCollectionEditNavView
        {
            public readonly List<string> Shown = new List<string>();
            public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info) { }
            public void ShowLinksView() { Shown.Add("links"); }
            public void ShowPersonView() { Shown.Add("person"); }
        }

        // The places tab's edit area shows the chosen place's links, switches to a person's
        // places when a person is chosen in the places panel, and back when a place is chosen.
        [Fact]
        public void EditAreaFollowsTheChosenPlaceOrPerson()
        {
            var dm = Open(true);
            var boston = dm.Places.Create(new PlaceName("Boston, Massachusetts, USA"));
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            _root = new WorkItem();
            _root.Services.Add<IDataService>(dm);
            _places = _root.WorkItems.AddNew<WorkItem>();
            var presenter = _places.Items.AddNew<PlacesCollectionEditNavViewPresenter>();
            var view = new EditNavView();
            presenter.View = view;

            _root.EventTopics["PlaceFilterPersonSelected"].Fire(this, new FTM.Shared.EventArgs<IPerson>(ann), _places, PublicationScope.Global);
            Assert.Equal(ann.ID, presenter.SelectedPerson.ID);
            _root.EventTopics["PlaceSelected"].Fire(this, new FTM.Shared.EventArgs<IPlace>(boston), _places, PublicationScope.Global);

            Assert.Equal(boston.ID, presenter.SelectedPlace.ID);
            Assert.Equal(new[] { "links", "person", "links" }, view.Shown);
        }

        private class PersonCard : IPlacesPersonView
        {
            public int BioRefreshed;
            public void PersonSelected(IPerson person) { }
            public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info) { }
            public void RefreshPersonBioArea() { BioRefreshed++; }
            public void UpdateRelationship(string relationship) { }
        }

        // The person card above a person's places redraws when a fact of its short biography (a
        // birth) is added, not for other facts (a residence).
        [Fact]
        public void PersonCardRedrawsOnlyForBiographyFacts()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var birth = Born(dm, ann, null);
            var residence = ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Residence), null, null, null));
            _root = new WorkItem();
            _root.Services.Add<IDataService>(dm);
            _places = _root.WorkItems.AddNew<WorkItem>();
            _places.Activate();
            var presenter = _places.Items.AddNew<PlacesPersonViewPresenter>();
            var card = new PersonCard();
            presenter.View = card;

            _root.EventTopics["PersonFactAdded"].Fire(this, new FTM.Shared.EventArgs<IFact>(residence), _places, PublicationScope.Global);
            Assert.Equal(0, card.BioRefreshed);
            _root.EventTopics["PersonFactAdded"].Fire(this, new FTM.Shared.EventArgs<IFact>(birth), _places, PublicationScope.Global);
            Assert.Equal(1, card.BioRefreshed);
        }

        // With no person chosen in the program, a change to a biography fact (a birth) is taken
        // without an error and leaves the person card as it is.
        [Fact]
        public void PersonCardTakesABiographyFactChangeWithNoPersonChosen()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var birth = Born(dm, ann, null);
            _root = new WorkItem();
            _root.Services.Add<IDataService>(dm);
            _places = _root.WorkItems.AddNew<WorkItem>();
            _places.Activate();
            var presenter = _places.Items.AddNew<PlacesPersonViewPresenter>();
            var card = new PersonCard();
            presenter.View = card;

            Assert.Null(Record.Exception(() => _root.EventTopics["FactChanged"].Fire(this, new FTM.Shared.EventArgs<IFact>(birth), _places, PublicationScope.Global)));
            Assert.Equal(0, card.BioRefreshed);
        }

        private class MapView : IPlacesCollectionOnlineMapView
        {
            public readonly List<string> Scripts = new List<string>();
            public MyWebBrowser Browser => null;
            public string PlaceName { set { } }
            public void ClickForPointMode(bool enable) { }
            public void ConnectivityChanged(FTM.Connectivity.ConnectionState state) { }
            public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info) { }
            public void PrintMap() { }
            public void ReceiveFocus() { }
            public void RunJavascript(string script, params object[] args) { Scripts.Add(args != null && args.Length > 0 ? args[0] as string : script); }
            public void Wait(bool enabled) { }
        }

        // A person's line redrawn from a placed birth and a residence without a place is drawn as
        // the birth place's single pin.
        [Fact]
        public void MapRedrawsAPersonWithOnePlacedFactAsOnePin()
        {
            var dm = Open(true);
            var boston = dm.Places.Create(new PlaceName("Boston, Massachusetts, USA"));
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var birth = Born(dm, ann, boston);
            var residence = ((IFactContainer)ann).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Residence), null, null, null));
            _root = new WorkItem();
            _root.Services.Add<IDataService>(dm);
            _places = _root.WorkItems.AddNew<WorkItem>();
            var presenter = _places.Items.AddNew<PlacesCollectionOnlineMapViewPresenter>();
            var map = new MapView();
            presenter.View = map;

            _root.EventTopics["MapRedrawLine"].Fire(this, new FTM.Shared.EventArgs<Tuple<PersonID, IList<IFact>>>(Tuple.Create(ann.ID, (IList<IFact>)new List<IFact> { birth, residence })), _places, PublicationScope.Global);

            Assert.Contains(string.Format("FinalizePersonLayer({0});", ann.ID), map.Scripts);
            Assert.DoesNotContain(map.Scripts, s => s.Contains("BuildLifespanLineForPersonLayer"));
        }
    }
}
