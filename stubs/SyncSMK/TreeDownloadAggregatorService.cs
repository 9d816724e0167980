// Stands in for the cloud-sync client's download service (the online tree backup), a web service
// that can't be had: nothing is ever downloading.
namespace Sync.SMK.Services
{
    public interface ITreeDownloadAggregatorService
    {
        /// <summary>
        /// Whether a tree is being downloaded from the online backup.
        /// </summary>
        bool HasAnyDownloads { get; }
    }

    public class TreeDownloadAggregatorService : ITreeDownloadAggregatorService
    {
        public bool HasAnyDownloads => false;
    }
}
