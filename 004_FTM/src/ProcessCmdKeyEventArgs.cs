using System;
using System.Windows.Forms;

namespace FTM
{
    /// <summary>
    /// A key the main form did not handle, sent out on "UserKeyInputNotHandled". A subscriber
    /// that handles the key sets Handled.
    /// </summary>
    public class ProcessCmdKeyEventArgs : EventArgs
    {
        public ProcessCmdKeyEventArgs(Message msg, Keys keyData)
        {
            Msg = msg;
            KeyData = keyData;
        }

        public Message Msg { get; private set; }

        public Keys KeyData { get; private set; }

        public bool Handled { get; set; }
    }
}
