using System;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources
{
    /// <summary>
    /// Runs the sources module: handles the repository commands the source views execute.
    /// </summary>
    public class ModuleController : WorkItemController
    {
        [EventPublication("MasterRepositoryDeleted", PublicationScope.Global)]
        public event EventHandler<EventArgs<IRepository>> MasterRepositoryDeleted;

        public override void Run()
        {
        }

        /// <summary>
        /// Deletes the repository whose id the caller left in the root state under
        /// "SelectedRepository", once the user confirms; a repository that master sources still name
        /// gets the stronger warning.
        /// </summary>
        [CommandHandler("DeleteRepository")]
        public void OnDeleteRepository(object sender, EventArgs e)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            var repositoryID = WorkItem.RootWorkItem.State["SelectedRepository"] as RepositoryID?;
            var repository = dataService == null || repositoryID == null ? null : dataService.Repositories.Get(repositoryID.Value);
            if (repository == null || dataService.IsReadOnly)
                return;

            var linked = dataService.MasterSources.FindAll(dataService.FilterMasterSource_ByRepository(repository.ID)).Count > 0;
            var question = linked
                ? GlobalStrings.AreYouSureYouWantToDeleteTheRepositoryItIsCurrentlyLinkedToSourceTitles
                : GlobalStrings.AreYouSureYouWantToDeleteTheRepository;
            if (MessageBox.Show(question, GlobalStrings.DeleteRepository, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            dataService.Repositories.Delete(repository);
            WorkItem.RootWorkItem.State["SelectedRepository"] = null;
            MasterRepositoryDeleted?.Invoke(this, new EventArgs<IRepository>(repository));
        }
    }
}
