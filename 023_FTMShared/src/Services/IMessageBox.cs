/*
 * Handle to one message box. ShowDialog returns a nullable int, which matches Close's optional
 * result button index, while Show returns nothing. The handle also offers activation, a closed
 * state and Closed event, and enabling or disabling.
 */
namespace FTM.Shared.Services {
    using System;

    public interface IMessageBox {
        int? ShowDialog();
        void Show();
        void Close(int? resultButtonIndex = null);
        bool Activate();
        bool IsClosed { get; }

        event EventHandler Closed;

        void Disable();
        void Enable();
    }
}
