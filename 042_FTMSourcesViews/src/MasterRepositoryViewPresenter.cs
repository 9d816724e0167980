/*
 * Presents the master repository list and keeps the view's selected repository in step with
 * repository add, delete and merge events. Add, edit and delete run as named commands on work
 * items, passing repository ids through work item state, and the resulting id is looked up through
 * the injected data service. Merging reassigns citations, deletes the old repository and publishes
 * a global deletion event, which this presenter also receives and uses to reselect. The data
 * service must be injected before any method that reads _dbManager is called.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI.SmartParts;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Services;

namespace FTM.Sources.Views
{
    public class MasterRepositoryViewPresenter : Presenter<IMasterRepositoryView>
    {
        /// <summary>
        /// Raised only by MergeRepositories; since HandleMasterRepositoryDeleted subscribes to the
        /// same topic, a merge also updates this presenter's own view.
        /// </summary>
        [EventPublication("MasterRepositoryDeleted", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<IRepository>> MasterRepositoryDeleted;

        /// <summary>
		/// SERVICE DEPENDENCIES * * SERVICE DEPENDENCIES * * SERVICE DEPENDENCIES * * SERVICE DEPENDENCIES
		/// </summary>
		
		private IDataService _dbManager ;
       
        /// <summary>
        /// Setter injection is the only way the field gets a value; there is no getter.
        /// </summary>
        [ServiceDependency]
        public IDataService DataManager
        {
            set { _dbManager = value; }
        }

        /* SUBSCRIBES TO EVENTS FIRED BY OTHER PRESENTERS BECAUSE THIS PRESENTER ALSO NEEDS TO USE THAT OBJECT
         =============================================================================================================== */
        [EventSubscription("MasterRepositoryAdded", Thread = ThreadOption.UserInterface)]
        public void HandleMasterRepositoryAdded(object sender, FTM.Shared.EventArgs<IRepository> e)
        {
            // The selection is assigned before UpdateRepositoryInfo so the refresh shows the newly
            // added repository.
            View.SelectedRepository = e.Data;
            View.UpdateRepositoryInfo();
        }

        [EventSubscription("MasterRepositoryDeleted", Thread = ThreadOption.UserInterface)]
        public void HandleMasterRepositoryDeleted(object sender, FTM.Shared.EventArgs<IRepository> e)
        {
            // After any deletion the first remaining repository becomes selected, for example the
            // old element 1 when element 0 was removed; an empty list clears the selection to
            // null.
            var l = _dbManager.Repositories.GetAll();
            if (l.Count > 0)
            {
                View.SelectedRepository = l[0];                
            }
            else
            {
                View.SelectedRepository = null;
            }                  
        }
        #region Handle InterWorkItem Commands   // for this presenter,any events that pertain to the master repository  are Handled
        
        internal IRepository ShowAddEditMasterRepositoryDialog(Boolean Add, IRepository repository, String name)
        {
            // Add and edit commands run on the active work item's controller, not on this
            // presenter's WorkItem.
            WorkItemActivationService activeWorkItem = WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService;
            var controller = activeWorkItem.ActiveWorkItem;
            Nullable<RepositoryID> newRepositoryID =null;
            if(Add)
            {
                // The add command reads the name from the controller's state, but the new id is
                // read back from the root work item's state.
                controller.State["RepositoryName"]= name;                
                controller.Commands["AddRepository"].Execute();     // EXECUTE COMMAND AND MAKE CHANGES             
                newRepositoryID = (Nullable<RepositoryID>)WorkItem.RootWorkItem.State["SelectedRepository"];
            }
            else
            {
                using (new VolatileState(controller.State))            // MAKE TEMPORARY COPY,BECAUSE WE DON'T COMMIT CHANGES UNLESS OK
                {
                    controller.State["SelectedRepository"] = ID.Get<RepositoryID>(repository);           
                    controller.Commands["EditRepository"].Execute();  // EXECUTE COMMAND AND MAKE CONDITIONAL CHANGES

                    // This read must stay inside the using block, because state written by the
                    // edit command is reverted when the VolatileState is disposed.
                    newRepositoryID = (Nullable<RepositoryID>) controller.State["SelectedRepository"];

                } 
            }
            // On the add path newRepositoryID holds the id the add command left in the root state.
            return _dbManager.Repositories.Get(ID.Get(newRepositoryID));        
        }
        
        #endregion

        //INTERNAL METHODS TO HANDLE MANIPULATION OF THE SELECTED REPOSITORY FROM THIS FORM                                      
        internal IList<IRepository> GetRepositoryList()
        {
            return _dbManager.Repositories.GetAll();
        }

        public void ShowUsage(IRepository _selectedRepository)
        {
            // The using block disposes the dialog once ShowDialog returns or when it is skipped.
            using (RepositoryUsageView definitions = new RepositoryUsageView(_dbManager))
            {
                definitions.Size = FTM.Shared.Settings.Default.RepositoryUsageViewSize;

                definitions.Repository = _selectedRepository;

                // Enabled is checked after Repository is assigned, and the dialog opens only when
                // it is true.
                if (definitions.Enabled)
                    definitions.ShowDialog();
            }                
        }

        /// <summary>
        /// Moves every citation of currentRepository to selectedRepository and then removes
        /// currentRepository; for example, merging B with three citations into A leaves three
        /// citations pointing at A and no B. Both branches delete, so a repository with no
        /// citations is simply removed.
        /// </summary>
        internal void MergeRepositories(IRepository selectedRepository, IRepository currentRepository)
        {
            var filterCitation = _dbManager.FilterCitation_ByRepository(currentRepository.ID);
            var Citations = _dbManager.Citations.FindAll(filterCitation);           
            if (Citations.Count > 0)
            {                
                foreach (var citation in Citations )
                {
                    citation.Master.Repository = selectedRepository;  // change the citation to another repository
                } 
                // Delete runs once, after every citation has been moved to the selected repository.
                _dbManager.Repositories.Delete(currentRepository);
            }
            else
            {
                _dbManager.Repositories.Delete(currentRepository);
            }
            
            // The event is raised only when there are subscribers, after the delete has completed.
            if (MasterRepositoryDeleted != null)
                MasterRepositoryDeleted(this, new FTM.Shared.EventArgs<IRepository>(currentRepository));
        }

        internal void PerformDeleteRepository(IRepository repository)
        {
            // The delete command takes its target from the root state key, so the key must be
            // written before Execute.
            WorkItem.RootWorkItem.State["SelectedRepository"] = ID.Get<RepositoryID>(repository);            
            WorkItem.Commands["DeleteRepository"].Execute();
        }


        internal IRepository PerformEditRepository(IRepository repository)
        {
            // This local hides the injected field, so this method uses the service fetched from
            // the work item instead.
            IDataService _dbManager = WorkItem.Services.Get<IDataService>(true);

            WorkItemActivationService activeWorkItem = WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService;
            var controller = activeWorkItem.ActiveWorkItem;
            Nullable<RepositoryID> newRepositoryID = null;
            using (new VolatileState(controller.State))            // MAKE TEMPORARY COPY,BECAUSE WE DON'T COMMIT CHANGES UNLESS OK
            {
                controller.State["SelectedRepository"] = ID.Get<RepositoryID>(repository);
                controller.Commands["EditRepository"].Execute();  // EXECUTE COMMAND AND MAKE CONDITIONAL CHANGES

                // Read before the VolatileState is disposed, for the same reason as in
                // ShowAddEditMasterRepositoryDialog.
                newRepositoryID = (Nullable<RepositoryID>)controller.State["SelectedRepository"];

            }
            return _dbManager.Repositories.Get(ID.Get(newRepositoryID));        
        }

        internal IRepository PerformAddRepository()
        {
            IDataService _dbManager = WorkItem.Services.Get<IDataService>(true);
            // Unlike the dialog path, this runs the add command on the presenter's own WorkItem;
            // the new id is read back from the root state.
            WorkItem.Commands["AddRepository"].Execute();
            var repositoryID = (Nullable<RepositoryID>)WorkItem.RootWorkItem.State["SelectedRepository"];
            return _dbManager.Repositories.Get(ID.Get(repositoryID));
        }        
    }
}
