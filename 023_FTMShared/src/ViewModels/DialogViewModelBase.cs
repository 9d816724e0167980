using System;
using FTM.Shared.ViewModels;

namespace FTM.Shared
{
    /// <summary>
    /// The view model of a dialog window: made with its owner window's handle; Close asks the
    /// window showing it to close (CloseRequest), which then calls OnDialogClosed.
    /// </summary>
    public abstract class DialogViewModelBase : ViewModelBase, IDialogViewModel
    {
        protected DialogViewModelBase(IntPtr ownerHandle)
        {
            OwnerHandle = ownerHandle;
        }

        public IntPtr OwnerHandle { get; set; }

        public IntPtr Handle { get; set; }

        public event EventHandler<bool?> CloseRequest;

        public event EventHandler<Action> InvokeInUIThreadRequest;

        /// <summary>
        /// Asks the window to close with the given result (none by default).
        /// </summary>
        protected void Close(bool? result = null)
        {
            CloseRequest?.Invoke(this, result);
        }

        protected virtual void OnDialogShown() { }

        protected virtual void OnDialogClosed() { }

        void IDialogViewModel.OnDialogShown() { OnDialogShown(); }

        void IDialogViewModel.OnDialogClosed() { OnDialogClosed(); }
    }
}
