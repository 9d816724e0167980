using System;

namespace FTM.Shared
{
    /// <summary>
    /// A dialog's view model: the window that shows it calls OnDialogShown and OnDialogClosed,
    /// closes itself with the result given by CloseRequest and runs the actions of
    /// InvokeInUIThreadRequest on its own thread.
    /// </summary>
    public interface IDialogViewModel
    {
        IntPtr OwnerHandle { get; set; }

        IntPtr Handle { get; set; }

        event EventHandler<bool?> CloseRequest;

        event EventHandler<Action> InvokeInUIThreadRequest;

        void OnDialogShown();

        void OnDialogClosed();
    }
}
