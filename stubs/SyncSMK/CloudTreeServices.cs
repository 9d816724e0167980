// Stands in for the cloud-sync client's upload and file-sync services (the online tree backup),
// web services that can't be had: only the contracts the shell calls.
using System;
using System.Threading.Tasks;

namespace Sync.SMK
{
    public interface ISmkCloudTreeUploadService
    {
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
