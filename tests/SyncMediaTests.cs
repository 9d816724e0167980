using System.Linq;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Sync.Mapping;
using FTM.Sync.Media;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The media sync queue's store (020's MediaManager, as 016's SyncManager drives it) over the sync
    /// tables of a tree file the test makes.
    /// </summary>
    public class SyncMediaTests : TreeFileTestBase
    {
        public SyncMediaTests() : base("SyncMedia")
        {
        }

        [Fact]
        public void MediaWaitsForUploadUntilItIsDone()
        {
            Open(true);
            _db.Close();
            _db = null;
            var provider = new DataProvider();
            Assert.True(provider.DF_OpenDatabase("Data Source=" + _file + ";Pooling=False", true));
            try
            {
                var media = new MediaManager(provider);
                var upload = media.InsertMediaToUpload(System.IO.Path.Combine(_dir, "photo.jpg"), null, 7);
                media.InsertMediaToDownload("http://127.0.0.1/media/8", System.IO.Path.Combine(_dir, "other.jpg"), null, 8, null);

                var toUpload = media.GetMediaItemsToRetry(true);
                Assert.Equal(new long?[] { 7 }, toUpload.Select(m => m.FtmMediaId).ToArray());
                Assert.Equal(MediaStatus.NeedsUpload, media.GetMediaById(upload.Id).Status);

                upload.Status = MediaStatus.Done;
                media.UpdateMedia(upload);

                Assert.Empty(media.GetMediaItemsToRetry(true));
                Assert.Equal(new long?[] { 8 }, media.GetMediaItemsToRetry().Select(m => m.FtmMediaId).ToArray());

                // The uploaded file is given its online id.
                var amtId = System.Guid.NewGuid();
                provider.SyncMediaProvider.UpdateArtifact(7, amtId);
                Assert.Equal(amtId, provider.SyncMediaProvider.GetMediaByFtmId(7).AMTId);
            }
            finally
            {
                provider.DF_CloseDatabase();
            }
        }
    }
}
