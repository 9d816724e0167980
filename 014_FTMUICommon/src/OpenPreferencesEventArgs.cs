using System;

namespace FTM.UI.Common
{
    /// <summary>
    /// Passed to the Preferences command to ask for the TreeVault tab.
    /// </summary>
    public class OpenPreferencesEventArgs : EventArgs
    {
        public bool ShowTreeVaultTab { get; set; }
    }
}
