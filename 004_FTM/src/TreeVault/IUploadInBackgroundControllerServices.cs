/*
 * Gathers what a background upload controller needs: the tree vault settings and journal, the
 * database settings, the cloud tree upload and file sync services, and a call that manages the
 * subscription.
 */
using FTM.Data.DF.DataObjectProvider.Journal;
using FTM.Data.NextDB.Managers;
using TaldaTor.Shared;
using Sync.SMK;

namespace FTM.TreeVault
{
    public interface IUploadInBackgroundControllerServices
    {
        ITreeVaultSettings TreeVaultSettings { get; }

        ITreeVaultJournalProvider TreeVaultJournalProvider { get; }

        IDbSettingsManager DbSettingsManager { get; }

        ISmkCloudTreeUploadService SmkCloudTreeUploadService { get; }

        IFileSyncSmkCloudService FileSyncSmkCloudService { get; }

        void ManageTreeVaultSubscription();
    }
}
