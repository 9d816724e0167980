using FTM.Shared;
using FTM.Shared.Services;
using FTM.Sync.Manager;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Work item helpers of the Plan module.
    /// </summary>
    public static class WorkItemExtensions
    {
        /// <summary>
        /// Lets the user pick a person in the person search dialog, starting at the given one;
        /// PersonID.None when the dialog is left without a choice.
        /// </summary>
        public static PersonID FindPerson(this WorkItem workItem, IPerson person)
        {
            var findPersonDialog = workItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
            try
            {
                findPersonDialog.Controller.Person = person;
                findPersonDialog.Run();
                return findPersonDialog.Controller.Person != null ? (PersonID)findPersonDialog.Controller.Person.ID : PersonID.None;
            }
            finally
            {
                findPersonDialog.Terminate();
            }
        }

        /// <summary>
        /// The online tree id of the open tree, as the sync engine knows it; null when the tree is
        /// not linked to an online tree.
        /// </summary>
        public static string GetTreeAmtId(this WorkItem workItem)
        {
            var state = (workItem.RootWorkItem.Services.Get<ISyncService>() as SyncManager)?.GetCurrentState();
            return state != null && state.TreeId > 0 ? state.TreeId.ToString() : null;
        }
    }
}
