/*
 * Code-behind for the registration form: it focuses the first-name field with the caret at the end
 * of any existing text, opens hyperlinks in the default browser, and pushes text-box values to
 * their bindings when focus leaves.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for RegistrationView.xaml
    /// </summary>
    public partial class RegistrationView : UserControl
    {
        public RegistrationView()
        {
            InitializeComponent();
            Loaded += RegistrationView_Loaded;
        }

        private void RegistrationView_Loaded(object sender, RoutedEventArgs e)
        {
            firstName.Focus();
            // Moving the caret to the end lets a pre-filled name be extended without first
            // clicking into the field.
            if (!string.IsNullOrWhiteSpace(firstName.Text))
                firstName.CaretIndex = firstName.Text.Length;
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

        private void TextBoxOnLostFocus(object sender, RoutedEventArgs e)
        {
            // Pushes the current text into the bound source on focus loss, whatever update trigger
            // the binding itself uses.
            if (sender is TextBox textBox) 
                textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
