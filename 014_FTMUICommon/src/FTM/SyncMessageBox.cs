using System.Windows.Forms;
using FTM.Shared.Services;

namespace FTM
{
    /// <summary>
    /// A message about the tree's sync with its online tree, shown over an owner window. The
    /// sync's events come on worker threads: with runOnMainThread the box is shown on the owner's
    /// UI thread.
    /// </summary>
    public class SyncMessageBox
    {
        private readonly bool _runOnMainThread;

        public SyncMessageBox(bool runOnMainThread)
        {
            _runOnMainThread = runOnMainThread;
        }

        /// <summary>
        /// syncService is the sync the message is about (null when none is open); the box only
        /// tells, it changes nothing of it.
        /// </summary>
        public DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxIcon icon, ISyncService syncService)
        {
            if (_runOnMainThread && owner is Control control && control.InvokeRequired)
                return (DialogResult)control.Invoke(new System.Func<DialogResult>(() => MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, icon)));
            return MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, icon);
        }
    }
}
