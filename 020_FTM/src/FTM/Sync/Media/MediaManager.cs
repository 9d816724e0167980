/*
 * Gives the media sync code one place to reach the media tracking store held by
 * DataProvider.SyncMediaProvider. Every call goes through a null-conditional on SyncMediaProvider.
 * When it is null, list methods return an empty list, counts return 0, single lookups return null
 * and the other calls do nothing. The two single-item insert methods preset the status and fill in
 * unused arguments before passing through the private InsertMedia. Finalizing is left to an
 * optional callback from the second constructor, so managers built with only a DataProvider never
 * finalize.
 */
namespace FTM.Sync.Media
{
    using System;
    using System.Collections.Generic;

    using FTM.Data.DF.Sync.DataObjects;
    using FTM.Data.DF.Sync;
    using FTM.Shared;
    using WebServiceProxies;
    using FTM.Sync.Shared;
    using FTM.Services;
    using FTM.Sync.Mapping;

    public sealed class MediaManager
    {
        /// <summary>
        /// Null when the one-argument constructor is used, which makes FinalizeMedia do nothing.
        /// MediaWorker builds its managers that way to save entity changes without finalizing.
        /// </summary>
        private readonly Action<MediaEntity, string> finalizeAction;
        private readonly string _connectionString;
        private readonly DataProvider _dataProvider;

        /// <summary>
        /// A null DataProvider is rejected at once, so later calls need only guard
        /// SyncMediaProvider itself.
        /// </summary>
        public MediaManager(DataProvider dataProvider)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            _dataProvider = dataProvider;
        }

        /// <summary>
        /// Chains to the first constructor for the null check, then keeps the callback that
        /// FinalizeMedia will invoke.
        /// </summary>
        public MediaManager(DataProvider dataProvider, Action<MediaEntity, string> finalizeMediaItem) : this(dataProvider)
        {
            this.finalizeAction = finalizeMediaItem;
        }

        /// <summary>
        /// Passes checkOnlyUpload straight to the provider. A missing provider yields an empty list
        /// rather than null, so callers can iterate without checking.
        /// </summary>
        public IList<MediaEntity> GetMediaItemsToRetry(bool checkOnlyUpload = false)
        {
            return _dataProvider.SyncMediaProvider?.GetMediaItemsToRetry(checkOnlyUpload) ?? new List<MediaEntity>();
        }

        public IList<MediaEntity> GetMediaItemsToFinalize()
        {
            return _dataProvider?.SyncMediaProvider?.GetMediaItemsToFinalize() ?? new List<MediaEntity>();
        }

        /// <summary>
        /// Returns a single entity, or null when the provider is missing or returns null.
        /// </summary>
        public MediaEntity GetMediaItemsToRetry(long mediaID)
        {
            return _dataProvider.SyncMediaProvider?.GetMediaItemsToRetry(mediaID);
        }

        /// <summary>
        /// A null entity is ignored, so callers may pass an entity that failed to load.
        /// </summary>
        public void UpdateMedia(MediaEntity mediaEntity)
        {
            if (mediaEntity != null)
            {
                _dataProvider.SyncMediaProvider?.UpdateMedia(mediaEntity);
            }
        }

        /// <summary>
        /// Writes only when both ids are usable. For example, an ftmID of 0, a null amtID or
        /// Guid.Empty skips the write silently.
        /// </summary>
        internal void UpdateArtifact(long? ftmID, Guid? amtID)
        {
            if (ftmID != null && ftmID.Value > 0 && amtID != null && !amtID.Value.Equals(Guid.Empty))
            {
                _dataProvider.SyncMediaProvider?.UpdateArtifact(ftmID, amtID);
            }
        }

        public MediaEntity GetMediaById(long Id)
        {
            return _dataProvider.SyncMediaProvider?.GetMediaById(Id);
        }

        /// <summary>
        /// Shared by the single-item insert wrappers below. It returns null when no provider is
        /// available.
        /// </summary>
        private MediaEntity InsertMedia(string path, MediaStatus state, string downloadUrl,
            Guid? amtId, long? ftmMediaId, Guid? userDocStoreFileId, Endpoint endpoint)
        {
            return _dataProvider.SyncMediaProvider?.InsertMedia(path, state, downloadUrl, amtId, ftmMediaId, userDocStoreFileId, endpoint);
        }

        public long CountMediaItemsInProcess()
        {
            return _dataProvider.SyncMediaProvider?.CountMediaItemsInProcess() ?? 0;
        }

        public MediaEntity InsertMediaToUpload(string path, Guid? amtId, long? ftmMediaId)
        {
            // A new upload starts as IncompleteUploading with an empty download URL and no user
            // doc-store id or endpoint.
            return InsertMedia(path, MediaStatus.IncompleteUploading, string.Empty, amtId, ftmMediaId, null, null);
        }

        public List<MediaEntity> BulkInsertMediaToUpload(IList<LiteUploadEntity> liteUploadEntities, bool isIncrementalSync)
        {
            return _dataProvider.SyncMediaProvider?.BulkInsertMediaToUpload(liteUploadEntities, isIncrementalSync) ?? new List<MediaEntity>();
        }

        public List<MediaEntity> BulkInsertMediaToDownload(IList<LiteDownloadEntity> liteDownloadEntities)
        {
            return _dataProvider.SyncMediaProvider?.BulkInsertMediaToDownload(liteDownloadEntities) ?? new List<MediaEntity>();
        }

        public MediaEntity InsertMediaToDownload(string downloadUrl, string path, Guid? amtId, long? ftmMediaId, Endpoint endpoint)
        {
            // A new download starts as IncompleteDownloading. It keeps either a direct URL or an
            // endpoint, which MediaWorker.DownloadMedia later uses to choose how to fetch.
            return InsertMedia(path, MediaStatus.IncompleteDownloading, downloadUrl, amtId, ftmMediaId, null, endpoint);
        }

        public void FinalizeMedia(MediaEntity mediaEntity)
        {
            // The callback always receives string.Empty as its second argument.
            finalizeAction?.Invoke(mediaEntity, string.Empty);
        }

        public List<MediaEntity> GetMediaItemsThatAreUploaded()
        {
            return _dataProvider.SyncMediaProvider?.GetMediaItemsThatAreUploaded() ?? new List<MediaEntity>();
        }

        public void RemoveMediaItem(MediaEntity mediaItem)
        {
            // A null item is ignored. The overload below removes by FTM id and has no such guard.
            if (mediaItem != null)
            {
                _dataProvider.SyncMediaProvider?.RemoveMediaItem(mediaItem);
            }
        }

        public void RemoveMediaItem(int mediaItemFtmId)
        {
            _dataProvider.SyncMediaProvider?.RemoveMediaItem(mediaItemFtmId);
        }

        public void BulkRemoveMedia(IList<MediaEntity> toRemove, FtmSyncProject ftmProject)
        {
            // The list and the project are passed through as they are, with no null checks at this
            // level.
            _dataProvider.SyncMediaProvider?.BulkRemoveMedia(toRemove, ftmProject);
        }

        public void ClearMediaStates()
        {
            _dataProvider.SyncMediaProvider?.ClearMediaStates();
        }

        public List<MediaEntity> GetMediaItemsWithErrors()
        {
            return _dataProvider.SyncMediaProvider?.GetMediaItemsWithErrors() ?? new List<MediaEntity>();
        }

        public long CountDownloadingMedia()
        {
            return _dataProvider.SyncMediaProvider?.CountDownloadingMedia() ?? 0;
        }

        public long CountUploadingMedia()
        {
            return _dataProvider.SyncMediaProvider?.CountUploadingMedia() ?? 0;
        }

        public long CountUploadingMediaWithoutAMTId()
        {
            return _dataProvider.SyncMediaProvider?.CountUploadingMediaWithoutAMTId() ?? 0;
        }
    }
}
