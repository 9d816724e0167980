/*
 * Code-behind for a modal sign-in window that a non-WPF host can own. The static factory sets the
 * native owner handle and reads services from an optional CompositeUI work item into public
 * fields. Window_Loaded then passes those values once to the FSLoginVM found in DataContext, so
 * the fields must be set before the window loads. Login success or cancel from the view model
 * closes the window.
 */
using TaldaTor.Shared.Extensions;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Navigation;
using FTM.Connectivity;
using FTM.UI.Extra.FSLogin;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for FSLoginDialog.xaml
    /// </summary>
    public partial class FSLoginDialog : Window
    {
        private FSLoginVM _viewModel;

        /// <summary>
        /// Stays null when no work item is given or its connection manager service is not a
        /// ConnectionManager, because of the as cast.
        /// </summary>
        public ConnectionManager ConnectionManager;

        /// <summary>
        /// True when the work item supplies an IDataService; it decides whether the view model may
        /// offer auto search.
        /// </summary>
        internal bool IsTreeOpened;

        public FSLoginDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create a modal FSLoginDialog that will have the specified native window as its parent.
        /// </summary>
        /// <param name="ownerHandle">The native handle of the window that should be the owner</param>
        /// <param name="workItem">workItem from the CompositeUI</param>
        public static FSLoginDialog CreateWithOwnerHandle(System.IntPtr ownerHandle, WorkItem workItem = null)
        {
            FSLoginDialog ret = new FSLoginDialog();
            if (workItem != null)
            {
                ret.ConnectionManager = workItem.Services.Get<IConnectionManager>() as ConnectionManager;
                ret.IsTreeOpened = workItem.Services.Get<TaldaTor.Shared.Interfaces.IDataService>() != null;
            }
            // Setting the native owner keeps this WPF window above a host window that is not
            // itself a WPF window.
            WindowInteropHelper interopHelper = new WindowInteropHelper(ret);
            interopHelper.Owner = ownerHandle;
            return ret;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
            }
            catch
            {
                // ignored
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model comes only from DataContext, so it must already be an FSLoginVM when
            // the window loads.
            _viewModel = DataContext as FSLoginVM;
            _viewModel.OnLoginSuccess += Close;
            _viewModel.OnLoginCancel += Close;
            _viewModel.Dispatcher = Dispatcher;
            _viewModel.SetConnectionManager(ConnectionManager);
            _viewModel.CanShowAutoSearch = IsTreeOpened;

        }

       
        private void passwordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting everything on focus means typing replaces the old password instead of
            // adding to it.
            passwordBox.SelectAll();
        }

        private void passwordBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            passwordBox.SelectAll();
        }
    }
}
