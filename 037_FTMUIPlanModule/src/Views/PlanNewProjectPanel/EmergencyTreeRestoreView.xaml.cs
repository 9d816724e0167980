/*
 * Code-behind for a WPF user control that loads its XAML layout. When its DataContext becomes a
 * NewBackupVM, it hands that view model this control's Dispatcher, which belongs to the UI thread
 * the control was created on.
 */
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.CloudSyncUI.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel
{
    /// <summary>
    /// Interaction logic for EmergencyTreeRestoreView.xaml
    /// </summary>
    public partial class EmergencyTreeRestoreView : UserControl
    {
        #region Constructors

        public EmergencyTreeRestoreView()
        {
            InitializeComponent();
            // The handler is attached after InitializeComponent, so it only sees DataContext
            // changes that happen after that call.
            this.DataContextChanged += CloudSyncControl_DataContextChanged;
        }

        #endregion Constructors

        #region Methods

        private void CloudSyncControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the DataContext is cleared to null, nothing happens, and the previous view
            // model keeps the dispatcher it was given.
            if (e.NewValue != null)
            {
                // A DataContext of any other type is ignored.
                if (e.NewValue is NewBackupVM vm)
                {
                    vm.Dispatcher = this.Dispatcher;
                }
            }
        }

        #endregion Methods
    }
}
