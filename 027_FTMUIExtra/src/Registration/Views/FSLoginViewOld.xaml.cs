/*
 * Code-behind for a login view that copies the password by hand between the PasswordBox and
 * FSLoginVMOld, because PasswordBox.Password cannot be data-bound. On load it focuses the login
 * field, caches the view model and fills the box with the stored password; edits after that are
 * pushed back to the view model.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FTM.UI.Common;
using FTM.UI.Extra.Registration.ViewModels;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for FSLoginViewOld.xaml
    /// </summary>
    public partial class FSLoginViewOld
    {
        private FSLoginVMOld viewModel;

        public FSLoginViewOld()
        {
            InitializeComponent();
            Loaded += LoginView_Loaded;
        }

        void LoginView_Loaded(object sender, RoutedEventArgs e)
        {
            login.Focus();

            // Cached here so that PasswordChanged, raised when the box is filled on the next line,
            // writes back to this view model.
            viewModel = DataContext as FSLoginVMOld;
            passwordBox.Password = viewModel.Password;
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // Any failure while launching the link is swallowed, so the view stays open.
                Process.Start(e.Uri.AbsoluteUri);
            }
            catch
            {
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                viewModel.Password = passwordBox.Password;
            }
        }

        public CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
            // Centres the popup over its target, 12 units above it; a popup 100 wide over a target
            // 200 wide gets an x offset of 50.
            CustomPopupPlacement placement1 = new CustomPopupPlacement(new Point(targetSize.Width / 2 - popupSize.Width / 2, -popupSize.Height - 12), PopupPrimaryAxis.None);
            return new CustomPopupPlacement[] { placement1 };
        }
    }
}
