using System.Windows.Controls;

namespace FTM.UI.PlanModule.Views
{
    /// <summary>
    /// The cloud-backup button of the main toolbar: shows the state of the tree's cloud copy (the
    /// TreeVaultWidgetViewModel, its DataContext) and runs its state command when clicked.
    /// </summary>
    public partial class TreeVaultButtonControl : UserControl
    {
        public TreeVaultButtonControl()
        {
            InitializeComponent();
        }
    }
}
