using System.Windows;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog
{
    /// <summary>
    /// Tells why a date can't be taken (DateEntryErrorDialogViewModel) and lets the date be typed
    /// again (OK), kept as typed (Ignore, which closes as cancelled) or left (Cancel).
    /// </summary>
    public partial class DateEntryErrorDialog : Window
    {
        public DateEntryErrorDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void IgnoreButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is DateEntryErrorDialogViewModel viewModel)
            {
                viewModel.Ignore = true;
            }
            DialogResult = false;
        }
    }
}
