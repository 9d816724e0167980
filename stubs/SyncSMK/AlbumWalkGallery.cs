// Stands in for the cloud-sync client's album-walk gallery service (the stories and albums kept
// online), a web service that can't be had: every request fails as an unreachable server.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared.AlbumWalk.Interfaces;

namespace Sync.SMK.AlbumWalk
{
    /// <summary>
    /// An album of the gallery as the service returns it; CustomProperties is the album's payload.
    /// </summary>
    public class AlbumWalkGalleryNode
    {
        public IDictionary<string, object> CustomProperties { get; } = new Dictionary<string, object>();
    }

    public interface IAlbumWalkGalleryService
    {
        /// <summary>
        /// The account's albums with their stories.
        /// </summary>
        Task<IList<IAWTapAlbum>> GetGalleryAsync(CancellationToken token);

        Task<AlbumWalkGalleryNode> GetNodeAsync(string id, CancellationToken token);

        /// <summary>
        /// Downloads each media id into its file; progress is the caller's progress callback.
        /// </summary>
        Task<(bool isDownloaded, bool isFailed)> DownloadMedia(IList<(string mediaId, string destFileName, bool isTap)> mediaIds, object progress, int current, CancellationToken token);
    }

    public class AlbumWalkGalleryService : IAlbumWalkGalleryService
    {
        public Task<IList<IAWTapAlbum>> GetGalleryAsync(CancellationToken token)
        {
            throw new System.Net.Http.HttpRequestException("The album gallery service can't be reached.");
        }

        public Task<AlbumWalkGalleryNode> GetNodeAsync(string id, CancellationToken token)
        {
            throw new System.Net.Http.HttpRequestException("The album gallery service can't be reached.");
        }

        public Task<(bool isDownloaded, bool isFailed)> DownloadMedia(IList<(string mediaId, string destFileName, bool isTap)> mediaIds, object progress, int current, CancellationToken token)
        {
            throw new System.Net.Http.HttpRequestException("The album gallery service can't be reached.");
        }
    }
}
