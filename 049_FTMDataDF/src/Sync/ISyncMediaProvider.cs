/*
 * Declares the queue of media items to move between the tree file and the online service. Entries
 * are inserted singly or in bulk from LiteDownloadEntity and LiteUploadEntity values and carry a
 * MediaStatus. They are read back by status group or id, counted, updated and removed.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Services;
using FTM.Shared;

namespace FTM.Data.DF.Sync
{
    public interface ISyncMediaProvider : ISyncProvider
    {
        IList<MediaEntity> GetMediaItemsToRetry(bool checkOnlyUpload = false);
        IList<MediaEntity> GetMediaItemsToFinalize();
        List<MediaEntity> GetMediaItemsWithErrors();
        MediaEntity GetMediaItemsToRetry(long mediaId);
        MediaEntity GetMediaById(long Id);

        /// <summary>
        /// The queue entry of the tree file's media item; null when it has none.
        /// </summary>
        MediaEntity GetMediaByFtmId(long ftmMediaId);
        long CountMediaItemsInProcess();

        List<MediaEntity> GetMediaItemsThatAreUploaded();

        void RemoveMediaItem(MediaEntity mediaItem);
        void RemoveMediaItem(int mediaItemFtmId);

        void ClearMediaStates();

        long CountDownloadingMedia();
        long CountUploadingMedia();
        long CountUploadingMediaWithoutAMTId();
        void UpdateMedia(MediaEntity mediaEntity);
        /// <summary>
        /// The state argument sets the entry's starting MediaStatus. The amtId, ftmMediaId and
        /// userDocStoreFileId arguments are nullable, so an entry may lack any of them.
        /// </summary>
        MediaEntity InsertMedia(string path, MediaStatus state, string downloadUrl, Guid? amtId, long? ftmMediaId, Guid? userDocStoreFileId, Endpoint endpoint);
        List<MediaEntity> BulkInsertMediaToDownload(IList<LiteDownloadEntity> liteDownloadEntities);
        List<MediaEntity> BulkInsertMediaToUpload(IList<LiteUploadEntity> liteUploadEntities, bool isIncrementalSync);
        void BulkRemoveMedia(IList<MediaEntity> toRemove, FtmSyncProject ftmProject);
        void UpdateArtifact(long? ftmID, Guid? amtID);
    }
}
