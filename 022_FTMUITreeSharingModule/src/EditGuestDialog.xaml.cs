using System;
using System.Windows;
using System.Windows.Interop;
using FTM.Shared;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Phone check used by the edit guest dialog. It returns true when the number is accepted.
    /// </summary>
    public interface IEditGuestDialogPhoneValidator
    {
        bool IsValidPhone(string phoneNumber);
    }

    /// <summary>
    /// The guest's name, e-mail and phones (EditGuestDialogViewModel), owned by the view model's
    /// owner window and closed with the result the view model asks for.
    /// </summary>
    public partial class EditGuestDialog : Window
    {
        public EditGuestDialog()
        {
            InitializeComponent();
            DataContextChanged += EditGuestDialog_DataContextChanged;
            Loaded += (s, e) => (DataContext as IDialogViewModel)?.OnDialogShown();
            Closed += (s, e) => (DataContext as IDialogViewModel)?.OnDialogClosed();
        }

        private void EditGuestDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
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

    /// <summary>
    /// The same dialog for a guest typed in by hand.
    /// </summary>
    public class AddGuestDialog : EditGuestDialog
    {
        public AddGuestDialog()
        {
            Title = FTM.Shared.GlobalStrings.AddGuest;
        }
    }
}
