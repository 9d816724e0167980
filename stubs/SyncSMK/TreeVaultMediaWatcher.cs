// Stands in for the cloud-sync client's media contracts (the online tree backup): the watcher of
// the tree's media folder and the media items whose file hash the backup compares.
namespace Sync.SMK
{
    public interface ITreeVaultMediaWatcher
    {
        bool IsWatching { get; }

        void Start();

        void Stop();
    }

    public interface IMediaHashService
    {
        /// <summary>
        /// Recomputes the stored hash of the media item's file after the file changed.
        /// </summary>
        void UpdateFileHash();
    }
}
