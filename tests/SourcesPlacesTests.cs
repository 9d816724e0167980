using System;
using System.Linq;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Sources.Views;
using FTM.UI.PlaceModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The sources views (042) and the places workspace (018) through their own presenters, over a
    /// tree file made in the test.
    /// </summary>
    public class SourcesPlacesTests : TreeFileTestBase
    {
        public SourcesPlacesTests() : base("SourcesPlaces") { }

        private DataManager NewTree() => Open(true);

        // P43: merging one repository into another moves its sources' citations to the kept one,
        // deletes the merged one and moves the list's selection off it.
        [Fact]
        public void MergingRepositoriesMovesCitationsAndDropsTheMergedRepository()
        {
            var dm = NewTree();
            var kept = dm.Repositories.Create(new RepositoryData { Name = "State Archives" });
            var merged = dm.Repositories.Create(new RepositoryData { Name = "State Archive" });
            var master = dm.MasterSources.Create(new MasterSourceData { Title = "Parish register", RepositoryID = merged.ID });
            var citation = dm.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = "p. 4" });

            // The view is a form: made on a UI thread of its own, as the other dialogs in the tests.
            ModalDialogs.OnUiThread(() =>
            {
                var workItem = new WorkItem();
                workItem.Services.Add<IDataService>(dm);
                using (var view = workItem.Items.AddNew<MasterRepositoryView>())
                {
                    view.SelectedRepository = merged;

                    view.Presenter.MergeRepositories(kept, merged);

                    Assert.Equal(kept.ID, dm.Citations.Get(citation.ID).Master.Repository.ID);
                    Assert.Equal(new[] { kept.ID }, dm.Repositories.GetAll().Select(r => r.ID).ToArray());
                    Assert.Equal(kept.ID, view.SelectedRepository.ID);
                }
            });
        }

        private class UsageReportHost
        {
            public IPlace Place;
            public bool Asked;

            [EventSubscription("Publish_PlaceUsageReport")]
            public void OnPlaceUsageReport(object sender, FTM.Shared.EventArgs<IPlace> e)
            {
                Asked = true;
                Place = e.Data;
            }
        }

        // P51: printing the usage report of the selected place asks the publish side for that
        // place's report; an inactive places workspace asks for nothing.
        [Fact]
        public void PlaceUsageReportIsAskedForTheSelectedPlace()
        {
            var dm = NewTree();
            var place = dm.Places.Create(new PlaceName("Boston, Suffolk, Massachusetts, USA"));

            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var host = root.Items.AddNew<UsageReportHost>();
            var places = root.WorkItems.AddNew<WorkItem>();
            var presenter = places.Items.AddNew<PlaceButtonPanelPresenter>();
            root.EventTopics["PlaceSelected"].Fire(this, new FTM.Shared.EventArgs<IPlace>(place), places, PublicationScope.Global);

            presenter.PrintPlaceUsage(presenter.SelectedPlace);
            Assert.False(host.Asked);

            places.Activate();
            presenter.PrintPlaceUsage(presenter.SelectedPlace);
            Assert.Equal(place.ID, host.Place.ID);
        }
    }
}
