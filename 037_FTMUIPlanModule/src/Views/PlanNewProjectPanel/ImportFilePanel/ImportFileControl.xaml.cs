/*
 * Code-behind for the WPF import-file control; it only loads the layout defined in its XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.ImportFilePanel
{
    /// <summary>
    /// Interaction logic for ImportFileControl.xaml
    /// </summary>
    public partial class ImportFileControl : UserControl
    {
        #region Constructors

        public ImportFileControl()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
