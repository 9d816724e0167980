// Stands in for the cloud-sync client's upload and file-sync services (the online tree backup),
// web services that can't be had: only the contracts the shell calls.
using System;
using System.Threading.Tasks;

namespace Sync.SMK
{
    public interface ISmkCloudTreeUploadService
    {
        /// <summary>
        /// The running upload's steps as it reports them.
        /// </summary>
        FTM.Shared.TreeVault.IUIProgressNotificationTV ProgressUpload { get; }

        /// <summary>
        /// The upload moved: step, step count, message.
        /// </summary>
        event Action<int, int, string> UploadProgressChanged;

        /// <summary>
        /// The upload started or stopped waiting for its turn.
        /// </summary>
        event Action UploadStartWaitingChanged;

        bool IsWaitingForUploading { get; }

        int CurrentProgressStep { get; }

        int CurrentProgressStepCount { get; }

        string CurrentProgressMessage { get; }

        bool IsUploading { get; }

        /// <summary>
        /// Whether the running upload may be stopped (and continued later).
        /// </summary>
        bool CanBeInterrupted { get; }

        Task Cancel();

        /// <summary>
        /// Stops the running upload for this reason.
        /// </summary>
        Task Cancel(FTM.Shared.CancellationReason reason);

        event Action UploadStarted;

        event Action<UploadFinishedArgs> UploadFinished;

        event Action<Exception> UploadFailed;

        /// <summary>
        /// Whether the tree's journal holds an upload that stopped before it ended.
        /// </summary>
        bool UploadingCanBeContinued(object journalProvider);

        /// <summary>
        /// Uploads the tree (its database, media and sticky notes) as a new cloud copy of the
        /// account under documentName.
        /// </summary>
        Task Upload(object databaseManager, object mediaFileManager, object stickyNoteManager, string mediaDirectory,
            object treeVaultSettings, string documentName, object progress);

        /// <summary>
        /// Uploads what the stopped upload left.
        /// </summary>
        Task ContinueUploading(object databaseManager, object mediaFileManager, object stickyNoteManager, string mediaDirectory,
            object treeVaultSettings, object progress);

        /// <summary>
        /// Waits for the running upload; true when it ended well.
        /// </summary>
        Task<bool> WaitForUploadFinished();
    }

    public class UploadFinishedArgs : EventArgs
    {
        public bool IsSuccessful { get; set; }

        /// <summary>
        /// The uploaded tree file's location, as a URI.
        /// </summary>
        public Uri LocalFileLocation { get; set; }

        public string SyncId { get; set; }
    }

    public interface IFileSyncSmkCloudService : TaldaTor.Shared.IFileSyncSmkCloudServiceController, IDisposable
    {
        /// <summary>
        /// Any of the syncing states below changed.
        /// </summary>
        event Action FileSyncStateChanged;

        event EventHandler<bool> HasConnectionErrorChanged;

        bool HasConnectionError { get; }

        /// <summary>
        /// Stops retrying after a connection error.
        /// </summary>
        void StopErrorTimer();

        bool IsInitialServiceDataSyncing { get; }

        bool IsServiceDataSyncing { get; }

        bool IsMediaSyncing { get; }

        /// <summary>
        /// Whether what lives beside the tree (sticky notes, guests) is syncing.
        /// </summary>
        bool AreExternalEnitiesSyncing { get; }

        event Action<bool> AutoSyncEnabledChanged;

        /// <summary>
        /// The server no longer holds the tree.
        /// </summary>
        event Action DocumentNotFound;

        /// <summary>
        /// The cloud dialog is to stay shown (true when the tree's document was not found).
        /// </summary>
        event Action<bool> KeepCloudDialogShowing;

        /// <summary>
        /// The media size limit of the account was reached (true: the hard limit) or left (null).
        /// </summary>
        event Action<bool?> SyncMediaSizeLimitChanged;

        void SuspendSync();

        void ResumeSync();

        Task CancelSyncing();

        string SyncId { get; }

        /// <summary>
        /// Where the tree file was last synced from, as the server records it.
        /// </summary>
        Uri LastFileLocationURI { get; }

        Uri LocalFileLocationURI { get; }

        bool IsSyncing { get; }

        /// <summary>
        /// Whether the open file was linked again to a tree already on the server.
        /// </summary>
        bool IsTreeRelinked { get; set; }

        event Action SyncStarted;

        event Action<Guid> SyncFinished;

        event Action<string> FileNameChanged;

        event Action<Exception> SyncFailed;

        /// <summary>
        /// Syncs the tree with its cloud copy now; with immediately, without waiting for the next
        /// scheduled sync.
        /// </summary>
        Task SyncNow(bool immediately = false);

        /// <summary>
        /// Whether the tree syncs by itself after each change.
        /// </summary>
        bool AutoSyncEnabled { get; set; }

        void EnableAutoSync();

        /// <summary>
        /// Reads again from the tree's settings whether it syncs by itself.
        /// </summary>
        void UpdateAutoSyncEnabled();

        /// <summary>
        /// Whether a sync stopped before it ended and must be run again.
        /// </summary>
        bool IsSyncMustBeContinued { get; }

        /// <summary>
        /// The tree's document on the server.
        /// </summary>
        IDocumentCloudService GetDocument();

        /// <summary>
        /// The server no longer holds the tree: the service stops syncing it.
        /// </summary>
        void ProcessDocumentNotFoundOnTreeVault();

        Services.IStickyNoteSyncService StickyNoteSyncService { get; }

        /// <summary>
        /// The running sync's last progress (value, total).
        /// </summary>
        (int, int) LastProgressValue { get; }

        event Action<(int progress, int total)> SyncProgress;

        /// <summary>
        /// Stops the running sync and waits for it to end.
        /// </summary>
        Task StopSyncAsync();
    }

    public class TreeVaultEventArgs : EventArgs
    {
        public bool DocumentNotFound { get; set; }

        public bool HasToBeUploaded { get; set; }
    }
}
