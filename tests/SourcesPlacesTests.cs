using System;
using System.Linq;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Sources.Views;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The sources views (042) through their own presenters, over a tree file made in the test (the
    /// places workspace's usage report is in PlacesWorkspaceTests).
    /// </summary>
    public class SourcesPlacesTests : TreeFileTestBase
    {
        public SourcesPlacesTests() : base("SourcesPlaces") { }

        private DataManager NewTree() => Open(true);

        // Merging one repository into another moves its sources' citations to the kept one,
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
    }
}
