/*
 * Code-behind for the subscribed login form. It focuses the login box on load and keeps the
 * PasswordBox and the view model's Password in step by hand, in both directions. Hyperlinks open
 * through the shell, and the close command runs the view model's DoneCommand.
 */
using FTM.UI.Extra.Registration.ViewModels;

using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for SubscribedLoginView.xaml
    /// </summary>
    public partial class SubscribedLoginView : UserControl
    {
        FTM.UI.Extra.Registration.ViewModels.SubscribedLoginVM viewModel = null;

        public SubscribedLoginView()
        {
            this.InitializeComponent();
            this.Loaded += this.LoginView_Loaded;

        }

        //Focus first textbox
        void LoginView_Loaded(object sender, RoutedEventArgs e)
        {
            login.Focus();

            viewModel = this.DataContext as FTM.UI.Extra.Registration.ViewModels.SubscribedLoginVM;
            // Copies the existing password into the box on load, because PasswordBox offers no
            // binding for this.
            passwordBox.Password = viewModel.Password;
        }


        //open hyperlink url in browser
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

        /// <summary>
        /// We cannot use binding with passwordbox.. Pasword property is not a dependency Property
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordChanged can fire before Loaded has assigned the view model, so changes at
            // that point are ignored.
            if (viewModel != null)
            {
                viewModel.Password= passwordBox.Password;
            }
        }

        private void Close_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            viewModel.DoneCommand.Execute(null);
        }

    }
}
