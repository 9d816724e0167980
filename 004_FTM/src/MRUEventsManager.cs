using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM
{
    /// <summary>
    /// Receives the main form's window messages so the recent-trees list stays the same in every
    /// running instance.
    /// </summary>
    public interface IMRUEventsManager
    {
        void OnMessageReceived(Message m);
    }

    /// <summary>
    /// Every running instance registers the same window message, which an instance broadcasts
    /// (with its process id) when its recent-trees list changes; the others reload the stored
    /// settings on it, so their lists show the change.
    /// </summary>
    public class MRUEventsManager : IMRUEventsManager
    {
        private readonly int _mruChangedMessage;

        public MRUEventsManager()
        {
            try
            {
                _mruChangedMessage = RegisterWindowMessage("FTM_MRU_CHANGED");
            }
            catch (Exception)
            {
                // No window messages here (no user32): the list is then kept per instance.
                _mruChangedMessage = 0;
            }
        }

        public void OnMessageReceived(Message m)
        {
            if (_mruChangedMessage == 0 || m.Msg != _mruChangedMessage
                || m.LParam.ToInt32() == System.Diagnostics.Process.GetCurrentProcess().Id)
            {
                return;
            }
            Settings.Default.Reload();
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegisterWindowMessage(string message);
    }
}
