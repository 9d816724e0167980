// Stands in for the cloud-sync client's download service contract (the online tree backup).
namespace Sync.SMK.Services
{
    public interface ITreeDownloadAggregatorService
    {
        /// <summary>
        /// Whether a tree is being downloaded from the online backup.
        /// </summary>
        bool HasAnyDownloads { get; }
    }
}
