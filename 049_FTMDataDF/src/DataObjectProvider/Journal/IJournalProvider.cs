namespace FTM.Data.DF.DataObjectProvider.Journal
{
    using System;

    /// <summary>
    /// The tree's change journal as the tree vault reads it: whether journaling runs, the sync id
    /// and the version last merged to the cloud, the pending upload job and the media state.
    /// </summary>
    public interface IJournalProvider
    {
        Boolean IsJournaling { get; }

        Guid SyncId { get; }

        /// <summary>
        /// Null while no version has been merged to the cloud copy.
        /// </summary>
        String VersionMergedToCloud { get; }

        String PendingJobId { get; }

        Boolean HasChanges { get; }

        event EventHandler<Boolean> HasChangesChanged;

        Boolean IsMediaAllowed { get; }

        Boolean IsMediaUploadedToTreeVault { get; }

        Boolean IsServiceMediaUploaded { get; }

        void ResetIsMediaAllowed();

        Boolean FinishJournaling();

        /// <summary>
        /// Null when the journal holds no record.
        /// </summary>
        DateTime? GetOldestRecordDate();

        /// <summary>
        /// Whether the journal holds a change of the setting with the given ID to this file name.
        /// </summary>
        Boolean DoesJournalContainRenameFile(String fileName, long settingId);

        String GuidToServerString(Guid guid);
    }
}
