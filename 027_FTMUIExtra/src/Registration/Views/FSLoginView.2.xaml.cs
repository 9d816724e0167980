/*
 * Code-behind for a login control that focuses the login field when loaded and copies the password
 * between the PasswordBox and the view model by hand, since PasswordBox.Password cannot be
 * data-bound.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using FTM.UI.Extra.Registration.ViewModels;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for FSLoginView.xaml
    /// </summary>
    public partial class FSLoginView : UserControl
    {
        private FSLoginVM viewModel;

        public FSLoginView()
        {
            InitializeComponent();
            this.Loaded += LoginView_Loaded;
        }

        private void LoginView_Loaded(object sender, RoutedEventArgs e)
        {
            login.Focus();
            viewModel = this.DataContext as FSLoginVM;
            // Assigning the box raises PasswordChanged, which writes the same value back to the
            // view model.
            passwordBox.Password = viewModel.Password;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Any failure to open the link in an external process is swallowed.
            try
            {
                Process.Start(e.Uri.AbsoluteUri);
            }
            catch { }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // viewModel stays null until Loaded runs, so changes made before then are not copied.
            if (viewModel != null)
                viewModel.Password = passwordBox.Password;
        }

        public CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
            // This centres the popup over the target and lifts it 12 units above. A target 200
            // wide with a 100x40 popup gives (50, -52).
            var placement1 =
                new CustomPopupPlacement(
                    new Point(targetSize.Width/2 - popupSize.Width/2, -popupSize.Height - 12),
                    PopupPrimaryAxis.None);
            return new CustomPopupPlacement[] {placement1};
        }
    }
}
