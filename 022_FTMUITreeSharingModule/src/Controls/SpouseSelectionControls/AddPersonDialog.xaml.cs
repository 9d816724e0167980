using System.Windows;

namespace FTM.UI.TreeSharingModule.Controls.SpouseSelectionControls
{
    /// <summary>
    /// Adds a spouse for the fact being added from a sticky note: a name typed in with a sex, or
    /// a person of the tree (AddPersonDialogViewModal).
    /// </summary>
    public partial class AddPersonDialog : Window
    {
        public AddPersonDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as AddPersonDialogViewModal;
            if (viewModel == null || viewModel.SelectedExistedPerson != null || !string.IsNullOrWhiteSpace(viewModel.PersonName))
            {
                DialogResult = true;
            }
        }
    }
}
