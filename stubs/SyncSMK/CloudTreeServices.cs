// Stands in for the cloud-sync client's upload and file-sync services (the online tree backup),
// web services that can't be had: only the contracts the shell calls.
using System;
using System.Threading.Tasks;

namespace Sync.SMK
{
    public interface ISmkCloudTreeUploadService
    {
        bool IsUploading { get; }

        Task Cancel();

        event Action<UploadFinishedArgs> UploadFinished;
    }

    public class UploadFinishedArgs : EventArgs
    {
    }

    public interface IFileSyncSmkCloudService
    {
        void SuspendSync();

        void ResumeSync();

        Task CancelSyncing();

        event Action<Guid> SyncFinished;

        event Action<Exception> SyncFailed;
    }

    public class TreeVaultEventArgs : EventArgs
    {
        public bool DocumentNotFound { get; set; }

        public bool HasToBeUploaded { get; set; }
    }
}
