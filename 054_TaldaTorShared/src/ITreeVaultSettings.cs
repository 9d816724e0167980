using System;

namespace TaldaTor.Shared
{
    /// <summary>
    /// The settings a tree keeps about its cloud copy (TreeVault): the account it belongs to, the
    /// last upload, and whether it is backed up with its media. A null flag means the user has
    /// not chosen yet.
    /// </summary>
    public interface ITreeVaultSettings
    {
        string TreeVaultAccount { get; set; }
        string LastTreeVaultLogin { get; set; }
        Uri LastFileLocationURI { get; set; }
        string LastMachine { get; set; }
        bool? TreeVaultAutoBackup { get; set; }
        bool? TreeVaultIncludeMedia { get; set; }
        bool TreeVaultMediaStartSyncing { get; set; }
        bool TreeVaultDisplayIsOfflineNotification { get; set; }

        /// <summary>
        /// Clears the auto-backup choice, so the user is asked again.
        /// </summary>
        void ResetTreeVaultAutoBackup();

        /// <summary>
        /// Raised when a TreeVault setting changes.
        /// </summary>
        event Action TreeVaultChanged;
    }
}
