/*
 * Carries out the media transfers and records each result on the MediaEntity through a new
 * MediaManager that has no finalize callback. DownloadMedia fetches either through an endpoint
 * with DownloadMediaHelper or directly with WebClient, then sets the status by whether the file
 * exists. UploadMedia sends images through ImageUtils optimization first and sends other files as
 * they are, within a size limit. Success is judged by whether an AMT guid comes back after
 * authorization. Failures become statuses and attempt counts, and authorization failures become
 * exceptions for the calling command to record. Size and image limits start from defaults and can
 * be overridden from app settings.
 */
namespace FTM.Sync.Media
{
    using System;
    using System.Configuration;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Threading;

    using FTM.Data.DF.Sync.DataObjects;
    using FTM.Sync.Media;
    using FTM.Sync.Shared;
    using FTM.Shared;
    using FTM.Sync.Mapping;
    using FTM.Services;
    using FTM.Data.DF.Sync;

    using WebServiceProxies;
    using WebServiceProxies.API3.ServiceProvider;

    /// <summary>
    /// Implements DownloadMediaServiceProvider so that DownloadMediaHelper can call back into this
    /// class to fetch URLs.
    /// </summary>
    public sealed class MediaWorker : DownloadMediaServiceProvider
    {
        private readonly DataProvider _dataProvider;
        private readonly ITransferService transferService;
        private readonly ILocatorService locatorService;
        private readonly Func<bool> IsSyncAvailable;
        /// <summary>
        /// The default is 5 * 1024 * 1024 bytes. It is passed to GetOptimizedImageFile as the size
        /// limit for images.
        /// </summary>
        private readonly long maxMediaFilesize = 5242880;
        /// <summary>
        /// The default is 50 * 1024 * 1024 bytes. Non-image files must be strictly smaller than
        /// this to be uploaded.
        /// </summary>
        private readonly long maxNonimageFilesize = 52428800;
        private readonly int maxWidth = 4000;
        private readonly int maxHeight = 4000;
        /// <summary>
        /// Passed to GetOptimizedImageFile together with the maxWidth by maxHeight size.
        /// </summary>
        private readonly int imageQuality = 90;

        public MediaWorker(ITransferService transferService, ILocatorService locatorService, Func<bool> isSyncAvailable, DataProvider dataProvider)
        {
            // A missing or empty setting keeps the default. A non-numeric value makes Convert
            // throw a FormatException, so construction fails.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["MaxMediaFilesize"]))
            {
                this.maxMediaFilesize = Convert.ToInt64(ConfigurationManager.AppSettings["MaxMediaFilesize"]);
            }
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["MaxNonimageFilesize"]))
            {
                this.maxNonimageFilesize = Convert.ToInt64(ConfigurationManager.AppSettings["MaxNonimageFilesize"]);
            }
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["ResizedImageUploadHeight"]))
            {
                this.maxHeight = Convert.ToInt32(ConfigurationManager.AppSettings["ResizedImageUploadHeight"]);
            }
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["ResizedImageUploadWidth"]))
            {
                this.maxWidth = Convert.ToInt32(ConfigurationManager.AppSettings["ResizedImageUploadWidth"]);
            }
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["UploadImageQuality"]))
            {
                this.imageQuality = Convert.ToInt32(ConfigurationManager.AppSettings["UploadImageQuality"]);
            }

            this.transferService = transferService;
            this.locatorService = locatorService;
            this.IsSyncAvailable = isSyncAvailable;
            _dataProvider = dataProvider;
        }

        /// <summary>
        /// Explicit interface implementation, so it can only be reached through a
        /// DownloadMediaServiceProvider reference, such as the helper's ServiceProvider.
        /// </summary>
        void DownloadMediaServiceProvider.FetchMediaAtURL(string url, Action<HttpWebResponse, Stream> action)
        {
            new GetMediaByURLProvider(url).FetchMediaWithAction(action);
        }

        /// <summary>
        /// Does nothing when sync is unavailable: no status change, no attempt counted and nothing
        /// saved. DownloadMediaCommand still finalizes the entity afterwards. Exceptions from
        /// either fetch path reach the command, which marks ErrorDownloading.
        /// </summary>
        public void DownloadMedia(MediaEntity mediaEntity, string downloadUrl, string localFilename, CancellationToken cancellationToken)
        {
            if (IsSyncAvailable.Invoke())
            {
                // When no direct URL is given, the log shows the endpoint location instead, or an
                // empty string if there is no endpoint.
                MediaSyncLog.AddLogEntry(string.Format("Downloading Media ID: {0} from URL: {1} to Local: {2}....", mediaEntity.FtmMediaId, string.IsNullOrWhiteSpace(downloadUrl) ? (mediaEntity.Endpoint?.Location ?? string.Empty) : downloadUrl, localFilename));

                // First retrieve the image from the server

                if (mediaEntity.Endpoint != null)
                {
                    // Setting ServiceProvider to this makes the helper's URL fetches go through
                    // FetchMediaAtURL above.
                    var downloadHelper = new DownloadMediaHelper
                    {
                        ServiceProvider = this
                    };

                    // The helper's return value becomes the entity's path, which the status check
                    // below tests for existence.
                    mediaEntity.Path = downloadHelper.DownloadImage(
                        mediaEntity.Endpoint,
                        localFilename,
                        locatorService,
                        cancellationToken);
                }
                else
                {
                    WebClient webClient = new WebClient();
                    using (webClient)
                    {
                        // Fetches the given URL directly to localFilename when the entity has no
                        // endpoint.
                        webClient.DownloadFile(downloadUrl, localFilename);
                    }
                }

                // The attempt count goes up on success as well as failure. Only the status tells
                // the two apart.
                mediaEntity.Status = File.Exists(mediaEntity.Path) ? MediaStatus.CompleteDownloading : MediaStatus.ErrorDownloading;
                mediaEntity.Attempts++;
                mediaEntity.LastAttemptDate = DateTime.UtcNow;
                // When cancelled, the changes stay on the in-memory entity and are not saved.
                if (!cancellationToken.IsCancellationRequested)
                {
                    MediaManager mediaManager = new MediaManager(_dataProvider);
                    mediaManager.UpdateMedia(mediaEntity);
                }

            }
        }

        /// <summary>
        /// Returns without touching the entity when the saved sync settings are invalid or sync is
        /// unavailable.
        /// </summary>
        public void UploadMedia(MediaEntity mediaEntity)
        {
            if (!Settings.Default.SyncIsValid || !IsSyncAvailable.Invoke())
            {
                return;
            }

            MediaSyncLog.AddLogEntry(string.Format("Uploading Media ID: {0}, FilePath: {1}....", mediaEntity.FtmMediaId, mediaEntity.Path));

            if (File.Exists(mediaEntity.Path))
            {
                var fileInfo = new FileInfo(mediaEntity.Path);

                // Images go through size and dimension optimization. A zero-length image is
                // removed from tracking entirely rather than being marked failed.
                if (ImageUtils.IsImage(fileInfo))
                {
                    if (fileInfo.Length > 0)
                    {
                        FileInfo reducedFile = null;

                        try
                        {
                            // May return the original FileInfo or a separate reduced file. The
                            // finally block deletes only a separate one, comparing the two by
                            // reference.
                            reducedFile = ImageUtils.GetOptimizedImageFile(fileInfo, this.maxMediaFilesize, new Size(this.maxWidth, this.maxHeight), this.imageQuality);

                            var fileTransfer = new WebServiceProxies.TransferService.FileTransferUploadAPI3();
                            fileTransfer.MimeType = MimeUtil.Instance.LookupMimeType(reducedFile.Extension);
                            fileTransfer.LocalFilePath = reducedFile.FullName;

                            MediaSyncLog.AddLogEntry("Get upload authorization");

                            if (null == reducedFile)
                            {
                                throw new InvalidDataException("Media file \"" + mediaEntity.Path + "\" is invalid or corrupted");
                            }

                            // If authorization fails, the exception passes through the finally
                            // block, which deletes any reduced file, and reaches
                            // UploadMediaCommand, which marks ErrorUploading.
                            if (fileTransfer.GetAuthorization(Destination.ImageStore, transferService))
                            {
                                MediaSyncLog.AddLogEntry(string.Format("Uploading to DocFileID: {0}", fileTransfer.ImageAMTGuid));

                                MediaManager mediaManager = new MediaManager(_dataProvider);
                                // A non-empty guid counts as success. Attempts reset to 0, and the
                                // artifact link is written before the entity is saved. A guid
                                // string that does not parse makes new Guid throw.
                                if (!string.IsNullOrEmpty(fileTransfer.ImageAMTGuid))
                                {
                                    mediaEntity.Status = MediaStatus.CompleteUploading;
                                    mediaEntity.Attempts = 0;
                                    mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                    mediaEntity.AMTId = new Guid(fileTransfer.ImageAMTGuid);
                                    mediaManager.UpdateArtifact(mediaEntity.FtmMediaId, mediaEntity.AMTId);
                                    mediaManager.UpdateMedia(mediaEntity);
                                }
                                else
                                {
                                    // Authorized but no guid returned: counted as a failed attempt
                                    // and kept for retry.
                                    mediaEntity.Status = MediaStatus.ErrorUploading;
                                    mediaEntity.Attempts++;
                                    mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                    mediaManager.UpdateMedia(mediaEntity);
                                }

                            }
                            else
                            {
                                throw new Exception("Unable to authorize upload!");
                            }
                        }
                        finally
                        {
                            if (null != reducedFile && reducedFile != fileInfo)
                            {
                                reducedFile.Delete();
                            }
                        }
                    }
                    else
                    {
                        MediaManager mediaManager = new MediaManager(_dataProvider);
                        mediaManager.RemoveMediaItem(mediaEntity);
                    }
                }
                else
                {
                    MediaSyncLog.AddLogEntry("Non-image file detected");
                    // Both bounds are strict. With the default limit, a file of exactly 52428800
                    // bytes is rejected and marked CorruptedUploading.
                    if ((fileInfo.Length < this.maxNonimageFilesize) && (fileInfo.Length > 0))
                    {
                        // Try to upload it -- it'll fail if the back-end doesn't support anything but images
                        var fileTransfer = new WebServiceProxies.TransferService.FileTransferUploadAPI3();
                        // Non-image files are sent from the original path with no resizing, so
                        // there is no temporary file to clean up.
                        fileTransfer.LocalFilePath = mediaEntity.Path;
                        fileTransfer.MimeType = MimeUtil.Instance.LookupMimeType(fileInfo.Extension);

                        MediaSyncLog.AddLogEntry("Get upload authorization");

                        if (fileTransfer.GetAuthorization(Destination.ImageStore, transferService))
                        {
                            MediaSyncLog.AddLogEntry(string.Format("Uploading to DocFileID: {0}", fileTransfer.AuthorizationInfo.FileID));

                            MediaManager mediaManager = new MediaManager(_dataProvider);
                            if (!string.IsNullOrEmpty(fileTransfer.ImageAMTGuid))
                            {
                                mediaEntity.Status = MediaStatus.CompleteUploading;
                                mediaEntity.Attempts = 0;
                                mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                mediaEntity.AMTId = new Guid(fileTransfer.ImageAMTGuid);
                                mediaManager.UpdateArtifact(mediaEntity.FtmMediaId, mediaEntity.AMTId);
                                mediaManager.UpdateMedia(mediaEntity);
                            }
                            else
                            {
                                mediaEntity.Status = MediaStatus.ErrorUploading;
                                mediaEntity.Attempts++;
                                mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                mediaManager.UpdateMedia(mediaEntity);
                            }

                        }
                        else
                        {
                            throw new Exception("Unable to authorize upload!");
                        }
                    }
                    else
                    {
                        // The log tells a file that is too big from an empty one, but both end as
                        // CorruptedUploading with one more attempt.
                        if (fileInfo.Length > 0)
                        {
                            MediaSyncLog.AddLogEntry(string.Format("File is too big to upload: {0} > {1}", fileInfo.Length, this.maxNonimageFilesize));
                        }
                        else
                        {
                            MediaSyncLog.AddLogEntry("File has no data");
                        }
                        mediaEntity.Status = MediaStatus.CorruptedUploading;
                        mediaEntity.Attempts++;
                        mediaEntity.LastAttemptDate = DateTime.UtcNow;
                        MediaManager mediaManager = new MediaManager(_dataProvider);
                        mediaManager.UpdateMedia(mediaEntity);
                    }
                }
            }
            else
            {
                // A missing source file is not counted as an upload error. It gets the
                // CalledForCompleteSynchronization status instead.
                MediaSyncLog.AddLogEntry(string.Format("Failed. FilePath: {0} does not exist", mediaEntity.Path));
                mediaEntity.Status = MediaStatus.CalledForCompleteSynchronization;
                mediaEntity.Attempts++;
                mediaEntity.LastAttemptDate = DateTime.UtcNow;
                MediaManager mediaManager = new MediaManager(_dataProvider);
                mediaManager.UpdateMedia(mediaEntity);
            }
        }
    }
}
