/*
 * Code-behind for a compact login window placed under a native owner handle. On load it hands its
 * ConnectionManager and dispatcher to a LoginSmallVM, and it closes when that view model reports
 * success or cancel. It accepts a null work item and a DataContext that is not a LoginSmallVM.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Navigation;
using FTM.Connectivity;
using FTM.UI.Common;
using FTM.UI.Extra.Registration.ViewModels;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for LoginSmall.xaml
    /// </summary>
    public partial class LoginSmall
    {
        private LoginSmallVM _viewModel;

        /// <summary>
        /// Set by the factory before the window loads; null when the work item is null or lacks a
        /// ConnectionManager.
        /// </summary>
        public ConnectionManager ConnectionManager;

        public LoginSmall()
        {
            InitializeComponent();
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

        public static LoginSmall CreateWithOwnerHandle(System.IntPtr ownerHandle, WorkItem workItem)
        {
            // The null-conditional call lets callers pass a null work item, which leaves
            // ConnectionManager null.
            var ret = new LoginSmall { ConnectionManager = workItem?.Services.Get<IConnectionManager>() as ConnectionManager };

            var interopHelper = new WindowInteropHelper(ret);
            interopHelper.Owner = ownerHandle;
            return ret;
        }

        private void LoginSmall_OnLoaded(object sender, RoutedEventArgs e)
        {
            _viewModel = DataContext as LoginSmallVM;
            
            // Without a LoginSmallVM nothing is wired up, so login success or cancel will not
            // close the window.
            if (_viewModel == null)
                return;

            _viewModel.OnLoginSuccess += Close;
            _viewModel.OnLoginCancel += Close;
            _viewModel.Dispatcher = Dispatcher;
            _viewModel.SetConnectionManager(ConnectionManager);
        }

        /// <summary>
        /// Both focus events select the whole password, so typing replaces it rather than adding to
        /// it.
        /// </summary>
        private void PasswordBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            passwordBox.SelectAll();
        }

        private void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            passwordBox.SelectAll();
        }
    }
}
