/*
 * Receives Windows Forms messages forwarded from a window procedure for processing.
 */
using System.Windows.Forms;

namespace FTM
{
    public interface IMsgLoopProcessor
    {
        #region Public Methods

        void ProcessWndProc(Message m);

        #endregion Public Methods
    }
}
