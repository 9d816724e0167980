using System.Windows.Controls;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.TreeVault
{
    /// <summary>
    /// The Plan summary's cloud-backup widget: shows a TreeVaultWidgetViewModel (its DataContext):
    /// the state of the tree's cloud copy, the page of that state and its state command.
    /// </summary>
    public partial class TreeVaultWidget : UserControl
    {
        public TreeVaultWidget()
        {
            InitializeComponent();
        }
    }
}
