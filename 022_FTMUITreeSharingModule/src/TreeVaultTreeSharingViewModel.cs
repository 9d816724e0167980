using System.Reflection;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Base of the tree sharing dialogs' view models: the work item they run in and the
    /// application version the hosted pages ask for.
    /// </summary>
    public abstract class TreeVaultTreeSharingViewModel : BaseViewModelWithDispatcher
    {
        protected readonly WorkItem WorkItem;

        protected TreeVaultTreeSharingViewModel(WorkItem workItem)
        {
            WorkItem = workItem;
        }

        public string GetAppVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
