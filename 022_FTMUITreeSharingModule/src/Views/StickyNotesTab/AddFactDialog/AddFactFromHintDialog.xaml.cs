using System.Windows;
using System.Windows.Interop;
using FTM.Shared;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog
{
    /// <summary>
    /// Adds a fact from a sticky note (AddFactFromHintDialogViewModel): the person (and spouse for
    /// a couple's fact), the date, place (the place field) and description the fact type has, and the note as a
    /// citation; closed with the result the view model asks for.
    /// </summary>
    public partial class AddFactFromHintDialog : Window
    {
        public AddFactFromHintDialog()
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
            if (e.NewValue is AddFactFromHintDialogViewModel factViewModel)
            {
                factViewModel.OwnerWindow = this;
            }
        }

        private void ViewModel_CloseRequest(object sender, bool? result)
        {
            DialogResult = result;
        }
    }
}
