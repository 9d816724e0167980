/*
 * Code-behind for the download tree user control; its constructor only loads the XAML-defined
 * layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
    /// <summary>
    /// Interaction logic for DownloadTreeControl.xaml
    /// </summary>
    public partial class DownloadTreeControl : UserControl
    {
        public DownloadTreeControl()
        {
            InitializeComponent();
        }
    }
}
