/*
 * Wraps the data provider's SyncMediaProvider for media sync records: lookups, counts, inserts,
 * status updates and removals. Every call reaches SyncMediaProvider through null-conditional
 * access. When it is null, list queries return a new empty list, counts return 0, single-item
 * lookups and inserts return null, and writes do nothing. FinalizeMedia forwards to a callback
 * that only the two-argument constructor supplies; with the one-argument constructor it does
 * nothing.
 */
#region

using FTM.Data.DF.Sync.DataObjects;
using FTM.Services;
using FTM.Shared;
using FTM.Sync.Mapping;
using System;
using System.Collections.Generic;
using System.Net;

#endregion

namespace FTM.Sync.Media
{
    public sealed class MediaManager
    {
        /// <summary>
        /// Null when built with the one-argument constructor; FinalizeMedia always passes
        /// string.Empty as the string argument.
        /// </summary>
        private readonly Action<MediaEntity, string, HttpStatusCode?> finalizeAction;

        private readonly DataProvider _dataProvider;

        public MediaManager(DataProvider dataProvider)
        {
            // The provider itself is required, but its SyncMediaProvider may still be null and is
            // checked on every call.
            if (dataProvider == null)
                throw new ArgumentNullException("dataProvider");
            _dataProvider = dataProvider;
        }

        public MediaManager(DataProvider dataProvider, Action<MediaEntity, string, HttpStatusCode?> finalizeMediaItem)
            : this(dataProvider)
        {
            this.finalizeAction = finalizeMediaItem;
        }

        #region Media API Functions

        public IList<MediaEntity> GetMediaItemsToRetry(bool checkOnlyUpload = false)
        {
            // checkOnlyUpload is passed straight through; the provider applies the filtering.
            return _dataProvider.SyncMediaProvider?.GetMediaItemsToRetry(checkOnlyUpload) ?? new List<MediaEntity>();
        }

        public IList<MediaEntity> GetMediaItemsToFinalize()
        {
            // This one also tolerates a null _dataProvider, although the constructor already
            // rejects one.
            return _dataProvider?.SyncMediaProvider?.GetMediaItemsToFinalize() ?? new List<MediaEntity>();
        }

        /// <summary>
        /// This overload returns a single entity by id, or null when SyncMediaProvider is null.
        /// </summary>
        public MediaEntity GetMediaItemsToRetry(long mediaID)
        {
            return _dataProvider.SyncMediaProvider?.GetMediaItemsToRetry(mediaID);
        }

        public void UpdateMedia(MediaEntity mediaEntity)
        {
            // A null entity is ignored rather than passed on; DownloadMediaCommand calls this
            // after failures and cancellations.
            if (mediaEntity == null)
                return;

            _dataProvider.SyncMediaProvider?.UpdateMedia(mediaEntity);
        }

        /// <summary>
        /// Writes only when both ids carry a value: velbelioID must be positive and amtID must be
        /// non-empty. Otherwise the call is silently skipped.
        /// </summary>
        internal void UpdateArtifact(long? velbelioID, Guid? amtID)
        {
            // For example, (5, Guid.Empty) and (0, any non-empty guid) both skip the write.
            if (velbelioID != null && velbelioID > 0 && amtID != null && amtID != Guid.Empty)
            {
                _dataProvider.SyncMediaProvider?.UpdateArtifact(velbelioID, amtID);
            }
        }

        public MediaEntity GetMediaById(long Id)
        {
            return _dataProvider.SyncMediaProvider?.GetMediaById(Id);
        }

        /// <summary>
        /// Shared by the two single-item insert helpers, which differ only in initial status,
        /// download URL and endpoint; both pass null for userDocStoreFileId.
        /// </summary>
        private MediaEntity InsertMedia(string path, MediaStatus state, string downloadUrl,
            Guid? amtId, long? velbelioMediaId, Guid? userDocStoreFileId, Endpoint endpoint)
        {
            return _dataProvider.SyncMediaProvider?.InsertMedia(path, state, downloadUrl, amtId, velbelioMediaId, userDocStoreFileId, endpoint);
        }

        public long CountMediaItemsInProcess()
        {
            return _dataProvider.SyncMediaProvider?.CountMediaItemsInProcess() ?? 0;
        }

        public MediaEntity InsertMediaToUpload(string path, Guid? amtId, long? velbelioMediaId)
        {
            // Uploads start in NeedsUpload with an empty download URL and no endpoint.
            return InsertMedia(path, MediaStatus.NeedsUpload, string.Empty, amtId, velbelioMediaId, null, null);
        }

        /// <summary>
        /// Bulk inserts hand over the whole list in one call; the provider interprets
        /// isIncrementalSync.
        /// </summary>
        public List<MediaEntity> BulkInsertMediaToUpload(IList<LiteUploadEntity> liteUploadEntities, bool isIncrementalSync)
        {
            return _dataProvider.SyncMediaProvider?.BulkInsertMediaToUpload(liteUploadEntities, isIncrementalSync) ?? new List<MediaEntity>();
        }

        public List<MediaEntity> BulkInsertMediaToDownload(IList<LiteDownloadEntity> liteDownloadEntities)
        {
            return _dataProvider.SyncMediaProvider?.BulkInsertMediaToDownload(liteDownloadEntities) ?? new List<MediaEntity>();
        }

        public MediaEntity InsertMediaToDownload(string downloadUrl, string path, Guid? amtId, long? velbelioMediaId, Endpoint endpoint)
        {
            // Downloads start in NeedsDownload, the same status
            // DownloadMediaCommand.Cancel resets an item to.
            return InsertMedia(path, MediaStatus.NeedsDownload, downloadUrl, amtId, velbelioMediaId, null, endpoint);
        }

        /// <summary>
        /// DownloadMediaCommand passes the HTTP status returned by MediaWorker, or null when the
        /// download threw before returning one.
        /// </summary>
        public void FinalizeMedia(MediaEntity mediaEntity, HttpStatusCode? statusCode = null)
        {
            finalizeAction?.Invoke(mediaEntity, string.Empty, statusCode);
        }

        public List<MediaEntity> GetMediaItemsThatAreUploaded()
        {
            return _dataProvider.SyncMediaProvider?.GetMediaItemsThatAreUploaded() ?? new List<MediaEntity>();
        }

        public void RemoveMediaItem(MediaEntity mediaItem)
        {
            // A null entity is ignored; the int overload removes by the id passed as
            // mediaItemVelbelioId instead.
            if (mediaItem == null)
                return;

            _dataProvider.SyncMediaProvider?.RemoveMediaItem(mediaItem);
        }

        public void RemoveMediaItem(int mediaItemVelbelioId)
        {
            _dataProvider.SyncMediaProvider?.RemoveMediaItem(mediaItemVelbelioId);
        }

        public void BulkRemoveMedia(IList<MediaEntity> toRemove, FtmSyncProject velbelioProject)
        {
            _dataProvider.SyncMediaProvider?.BulkRemoveMedia(toRemove, velbelioProject);
        }

        public void ClearMediaStates()
        {
            _dataProvider.SyncMediaProvider?.ClearMediaStates();
        }

        public List<MediaEntity> GetMediaItemsWithErrors()
        {
            return _dataProvider.SyncMediaProvider?.GetMediaItemsWithErrors() ?? new List<MediaEntity>();
        }

        /// <summary>
        /// Download and upload counts come from separate provider queries; a missing provider reads
        /// as 0, not as an error.
        /// </summary>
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
        #endregion
    }
}
