/*
 * Code-behind for the registration form. On load it focuses the first-name box with the caret
 * after any text, and it pushes a text box's binding when focus leaves. It also runs a
 * privacy-policy popup whose link comes from LocationProvider. Clicking the hyperlink toggles the
 * popup, hovering its text keeps it open, and following the policy link closes it before opening
 * the address.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for RegistrationView.xaml
    /// </summary>
    public partial class RegistrationView
    {
        public RegistrationView()
        {
            InitializeComponent();
            Loaded += RegistrationView_Loaded;

            privacyPolicyLink.NavigateUri = LocationProvider.Current.GarrivikPrivacyPolicyURL;
        }

        private void RegistrationView_Loaded(object sender, RoutedEventArgs e)
        {
            firstName.Focus();
            // Moving the caret after prefilled text lets the user keep typing instead of inserting
            // at the start.
            if (!string.IsNullOrWhiteSpace(firstName.Text))
                firstName.CaretIndex = firstName.Text.Length;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
        }

        private void TextBoxOnLostFocus(object sender, RoutedEventArgs e)
        {
            var box = sender as TextBox;
            // Calling UpdateSource sends the typed text to the bound source as soon as focus
            // leaves the box.
            box?.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        public CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
            // Centres the popup over the target and 10 pixels above it: a 100x40 popup on a
            // 200-wide target gets x = 100 - 50 = 50 and y = -(40 + 10) = -50.
            var placement = new CustomPopupPlacement(new Point(targetSize.Width/2 - popupSize.Width/2, -(popupSize.Height + 10)), PopupPrimaryAxis.None);
            return new CustomPopupPlacement[] { placement };
        }

        private void Hyperlink_RequestNavigate_PrivacyPolicy(object sender, RequestNavigateEventArgs e)
        {
            _privacyPopup.IsOpen = false;
            try
            {
                System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
            }
            catch
            {
                // ignored
            }
        }

        private void TextBlock_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // While the mouse is over the text, a click elsewhere does not close the popup.
            _privacyPopup.StaysOpen = true;
        }

        private void TextBlock_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _privacyPopup.StaysOpen = false;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            if (_privacyPopup.IsOpen)
            {
                _privacyPopup.IsOpen = false;
                return;
            }

            _privacyPopup.IsOpen = true;
            // Resetting StaysOpen lets a click elsewhere close the popup that was just opened.
            _privacyPopup.StaysOpen = false;

        }
    }
}
