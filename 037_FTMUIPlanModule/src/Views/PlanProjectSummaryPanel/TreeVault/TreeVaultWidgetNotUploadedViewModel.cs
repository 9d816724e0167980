using System.Windows.Input;
using FTM.Shared.ViewModels;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.TreeVault
{
    /// <summary>
    /// The cloud-backup widget's page for a tree that has no cloud copy yet: it offers the copy
    /// command of the widget.
    /// </summary>
    public class TreeVaultWidgetNotUploadedViewModel : ViewModelBase
    {
        public TreeVaultWidgetNotUploadedViewModel(ICommand copyCommand)
        {
            CopyCommand = copyCommand;
        }

        public ICommand CopyCommand { get; }
    }
}
