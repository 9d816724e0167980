/*
 * Code-behind for the login user control that copies the password between the PasswordBox and
 * LoginVM by hand, because PasswordBox.Password is not a dependency property and cannot be
 * data-bound.
 */
using System.Windows.Controls;
using System.Windows.Navigation;
using FTM.UI.Extra.Registration.ViewModels;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView
    {
        LoginVM viewModel;
        public LoginView()
        {
            InitializeComponent();
            Loaded += LoginView_Loaded;
        }

        private void LoginView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            login.Focus();
            viewModel = DataContext as LoginVM;
            // Fills the box from the view model's stored password on load, so DataContext must be
            // a LoginVM by then.
            passwordBox.Password = viewModel.Password;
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

        private void PasswordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // PasswordChanged can fire before Loaded has assigned viewModel; the check skips those
            // changes.
            if (viewModel != null)
                viewModel.Password = passwordBox.Password;
        }
    }
}
