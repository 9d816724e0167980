/*
 * Same pattern as the plain login view, but for SubscribedLoginVM: the password is copied by hand
 * between PasswordBox and view model, since it cannot be bound, and a routed close command
 * finishes the step. The view model is captured in Loaded, so both the password handler and the
 * close handler depend on Loaded having run with the right DataContext.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using FTM.UI.Extra.Registration.ViewModels;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for SubscribedLoginView.xaml
    /// </summary>
    public partial class SubscribedLoginView : UserControl
    {
        private SubscribedLoginVM viewModel;

        public SubscribedLoginView()
        {
            this.InitializeComponent();
            Loaded += LoginView_Loaded;
        }

        private void LoginView_Loaded(object sender, RoutedEventArgs e)
        {
            login.Focus();
            viewModel = DataContext as SubscribedLoginVM;
            // Setting the box raises PasswordChanged, which sends the same value back to the view
            // model.
            passwordBox.Password = viewModel.Password;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(e.Uri.AbsoluteUri);
            }
            catch
            {
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
                viewModel.Password = passwordBox.Password;
        }

        private void Close_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Closing the view completes the step through the view model's DoneCommand, passing no
            // parameter.
            viewModel.DoneCommand.Execute(null);
        }
    }
}
