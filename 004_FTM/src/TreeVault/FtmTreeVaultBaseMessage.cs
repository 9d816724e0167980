/*
 * A gear-style status message for cloud tree notices. Its DoNotShow turns off the
 * offline-notification setting, and it holds the settings object only weakly.
 */
using System;
using FTM.Data;
using FTM.Shared;
using TaldaTor.Shared;
using System.Windows.Forms;

namespace FTM.TreeVault
{
    public class FtmTreeVaultBaseMessage : FtmStatusMessage, IFtmTreeVaultBaseMessage
    {
        /// <summary>
        /// Because the reference is weak, the message does not keep the settings alive; once they
        /// are collected, DoNotShow does nothing.
        /// </summary>
        private readonly WeakReference<ITreeVaultSettings> _settings;

        public FtmTreeVaultBaseMessage(ITreeVaultSettings settings, string message) : 
            base(FtmStatusType.IsGear, string.Empty, message, null, showOccurrenceCount: true)
        {
            _settings = new WeakReference<ITreeVaultSettings>(settings);
        }

        public void DoNotShow()
        {
            if (_settings.TryGetTarget(out var settings))
                settings.TreeVaultDisplayIsOfflineNotification = false;
        }
    }
}
