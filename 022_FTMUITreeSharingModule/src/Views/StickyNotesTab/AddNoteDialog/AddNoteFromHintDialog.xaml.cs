using System.Windows;
using System.Windows.Interop;
using FTM.Shared;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab
{
    /// <summary>
    /// Adds a sticky note's text to a person's notes (AddNoteDialogViewModel); closed with the
    /// result the view model asks for.
    /// </summary>
    public partial class AddNoteFromHintDialog : Window
    {
        public AddNoteFromHintDialog()
        {
            InitializeComponent();
            DataContextChanged += Dialog_DataContextChanged;
            Loaded += (s, e) => (DataContext as IDialogViewModel)?.OnDialogShown();
            Closed += (s, e) => (DataContext as IDialogViewModel)?.OnDialogClosed();
        }

        private void Dialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IDialogViewModel oldViewModel)
            {
                oldViewModel.CloseRequest -= ViewModel_CloseRequest;
            }
            if (e.NewValue is IDialogViewModel viewModel)
            {
                viewModel.CloseRequest += ViewModel_CloseRequest;
                var helper = new WindowInteropHelper(this) { Owner = viewModel.OwnerHandle };
                viewModel.Handle = helper.EnsureHandle();
            }
        }

        private void ViewModel_CloseRequest(object sender, bool? result)
        {
            DialogResult = result;
        }
    }
}
