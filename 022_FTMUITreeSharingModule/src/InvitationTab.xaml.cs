/*
 * Hosts the invitation tab as a WPF control whose DataContext is an InvitationTabViewModel built
 * from the work item and connect workspace view. Tab activation and the IsActive flag are
 * forwarded to that view model, and DisposeViewModel tears down the binding, the view model and
 * the compose control's browser.
 */
using Microsoft.Practices.CompositeUI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FTM.UI.TreeSharingModule.Views.InvitationTab;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for InvitationTab.xaml
    /// </summary>
    public partial class InvitationTab : UserControl, ITreeSharingTabView
    {
        /// <summary>
        /// With this constructor ViewModel stays null, so IsActive always reads false and setting
        /// it does nothing.
        /// </summary>
        public InvitationTab()
        {
            InitializeComponent();
        }

        public InvitationTab(WorkItem workItem, IConnectWorkspaceView connectWorkspaceView)
        {
            // The view model and DataContext are set before InitializeComponent, so XAML bindings
            // find it as soon as they are created.
            var viewModel = new InvitationTabViewModel(workItem, connectWorkspaceView);
            ViewModel = viewModel;
            DataContext = ViewModel;

            InitializeComponent();
        }

        #region Event Handlers
        private void PreviewControl_HTMLSourceReloaded()
        {

        }
        #endregion

        #region ITabView Members

        public TabNavigationItem NavigationItem { get; set; }

        public ITreeSharingTabViewModel ViewModel { get; private set; }

        public bool IsActive
        {
            get { return ViewModel != null ? ViewModel.IsActive : false; }
            set
            {
                if (ViewModel != null)
                {
                    ViewModel.IsActive = value;
                }
            }
        }

        public void OnActivated()
        {
            ViewModel?.OnActivated();
        }

        public void OnWindowActivated()
        {
        }

        public void OnWindowDeactivated()
        { }

        public void DisposeViewModel()
        {
            // DataContext is cleared first so bindings detach before the view model is disposed.
            DataContext = null;

            ViewModel?.Dispose();
            ViewModel = null;
            composeControl.DisposeBrowser();
        }

        #endregion

        private void composeControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // The view model is read back from DataContext. After DisposeViewModel this is null,
            // so nothing is called.
            InvitationTabViewModel invitationTabViewModel = DataContext as InvitationTabViewModel;
            invitationTabViewModel?.LostFocusOccured();
        }

        private void VerticalGridSplitter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Star widths are ratios: of the 1.1 total, the guest list gets about 41%, the details
            // about 23% and the invitation about 36%.
            guestsListColumn.Width = new GridLength(0.45, GridUnitType.Star);
            guestDetailColumn.Width = new GridLength(0.25, GridUnitType.Star);
            invitationColumn.Width = new GridLength(0.4, GridUnitType.Star);
        }
    }
}
