/*
 * String constants naming stored settings, grouped by area: the current, home and yourself
 * persons, media size totals, tree file and sync state, the TreeVault account, guests and plans,
 * renaming, workspaces, the people background, the person manager, task lists, minor counters and
 * automatic RIN numbering. Because these are const, each string is copied into every caller when
 * that caller is built, so a caller built against an old value keeps using it until it is rebuilt.
 * The string, not the constant's name, is the setting's name, so code using a changed string will
 * not read entries saved under the old text.
 */
using System.Collections.Generic;

namespace FTM.Shared.Constants
{
    public static class KnownSettings
    {
        // user settings for current person
        public const string CurrentPerson = "CurrentPerson";
        public const string HomePerson = "HomePerson";
        public const string YourselfPerson = "YourselfPerson";
        public const string HomePersonName = "HomePersonName";
        public const string HomePersonSex = "HomePersonSex";
        public const string HomePersonPicture = "HomePersonPicture";

        // media disk storage properties
        public const string TotalMediaSize = "TotalMediaSize";
        public const string TotalMediaSizeValidityFlag = "TotalMediaSizeValidityFlag";

        // tree file settings
        public const string LatestSyncVersion = "LatestSyncVersion";
        public const string LastVisitedWS = "LastVisitedWS";
        public const string FileBackupDate = "FileBackupDate";
        /// <summary>
        /// The text ends in URI in capitals, unlike the constant's name; PersonsMRU, ProjectID and
        /// the AutoRIN keys differ in case the same way.
        /// </summary>
        public const string LastFileLocationUri = "LastFileLocationURI";
        public const string LastMachine = "LastMachine";

        // TV settings
        public const string LastTreeVaultLogin              = "LastTreeVaultLogin";
        public const string TreeVaultAccount                = "TreeVaultAccount";
        public const string TreeVaultDisplayIsOfflineNotification = "TreeVaultDisplayIsOfflineNotification";
        public const string TreeVaultAutoBackup             = "TreeVaultAutoBackup";
        /// <summary>
        /// The text is TreeVaultSyncMedia, not the constant's name, so any lookup of the stored
        /// setting must use that string.
        /// </summary>
        public const string TreeVaultIncludeMedia           = "TreeVaultSyncMedia";
        public const string TreeVaultMediaStartSyncing      = "TreeVaultMediaStartSyncing";
        public const string TreeSharingGuests = "TreeSharingGuests";
        public const string TreeVaultInvitedGuests = "TreeVaultInvitedGuests";
        public const string TreeIndexDialogHiddenPersonsIds  = "TreeIndexDialogHiddenPersonsIds";
        public const string RestoreGuestListAlertWasShown = "RestoreGuestListAlertWasShown";

        // TreeVault subscription plans
        public const string TreeVaultUserID = "TreeVaultUserID";
        public const string TreeVaultIsMediaSizeLimitExceeded = "TreeVaultIsMediaSizeLimitExceeded";
        public const string TreeVaultIsMediaDeadLimit = "TreeVaultIsMediaDeadLimit";

        // find and replace
        public const string RenameToFileName = "RenameToFileName";
        public const string RenameToFileNameRedBy = "RenameToFileNameRedBy";

        // workspaces
        public const string ConnectWorkspaceLastLivingPersonsList = "ConnectWorkspaceLastLivingPersonsList";
        public const string ConnectWorkspaceLastCircleLevel = "ConnectWorkspaceLastCircleLevel";
        public const string LastUsedPeopleSubWorkspace = "LastUsedPeopleSubWorkspace";

        // people workspace
        public const string Background = "Background";

        // person manager
        public const string FilePrivatized = "FilePrivitized";
        public const string PersonsMru = "PersonsMRU";

        // Task List
        public const string TasksFilteredCategoriesList = "TasksFilteredCategoriesList";
        public const string DuplicatePeopleList = "DuplicatePeopleList";

        // Minor settings
        public const string ChangeMacroCommandMaxCount = "ChangeMacroCommandMaxCount";
        public const string LatestSyncUpdate = "LatestSyncUpdate";
        /// <summary>
        /// This is a separate entry from LatestSyncVersion and LatestSyncUpdate, despite the
        /// similar names.
        /// </summary>
        public const string SyncVersion = "SyncVersion";
        public const string ProjectId = "ProjectID";
        public const string FenberaTempTree = "FenberaTempTree";

        #region Auto RIN

        /// <summary>
        /// Person numbering and union numbering each have three entries: enabled, option and value.
        /// </summary>
        public const string AutoRinPersonEnabled = "AutoRINPersonEnabled";
        public const string AutoRinPersonOption = "AutoRINPersonOption";
        public const string AutoRinPersonValue = "AutoRINPersonValue";

        public const string AutoRinUnionEnabled = "AutoRINUnionEnabled";
        public const string AutoRinUnionOption = "AutoRINUnionOption";
        public const string AutoRinUnionValue = "AutoRINUnionValue";
        #endregion Auto RIN
    }
}
