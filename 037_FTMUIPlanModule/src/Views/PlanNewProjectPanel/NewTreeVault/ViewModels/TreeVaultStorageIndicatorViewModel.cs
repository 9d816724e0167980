using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault.ViewModels
{
    /// <summary>
    /// The cloud account's storage indicator shown in the cloud-backup widget.
    /// </summary>
    public class TreeVaultStorageIndicatorViewModel : ViewModelBase
    {
        private readonly WorkItem _workItem;

        public TreeVaultStorageIndicatorViewModel(WorkItem workItem)
        {
            _workItem = workItem;
        }
    }
}
