/*
 * Moves media files between local disk and the server during sync, recording each attempt's
 * outcome on the MediaEntity and saving it through a MediaManager built over the shared
 * DataProvider. The constructor lets optional app settings override the default size, dimension
 * and quality limits. DownloadMedia passes the transfer to a DownloadMediaHelper whose
 * ServiceProvider is this worker, then decides the status from whether the file reached disk or a
 * 404 was caught. UploadMedia branches on whether the file is an image. Images are first optimized
 * to fit the limits, other files are size-checked, and both go through upload authorization before
 * the artifact and media record are updated.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Services;
using FTM.Shared;
using WebServiceProxies;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.TransferService;
using ITransferService = FTM.Services.ITransferService;
using FTM.Shared.Controls.ImageProcessing;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;

namespace FTM.Sync.Media
{

    public sealed class MediaWorker : DownloadMediaServiceProvider
    {
        /// <summary>
        /// Defaults apply when the matching app setting is absent or empty; 15728640 bytes is 15 ×
        /// 1024 × 1024.
        /// </summary>
        private readonly long maxMediaFilesize = 15728640; // 15 mb
        /// <summary>
        /// Non-image files must be strictly smaller than this, and larger than zero, to be
        /// uploaded.
        /// </summary>
        private readonly long maxNonimageFilesize = 15728640; // 15 mb
        /// <summary>
        /// Pixel bounding box and quality passed to the image optimizer for every image upload.
        /// </summary>
        private readonly int maxWidth = 2000;
        private readonly int maxHeight = 2000;
        private readonly int imageQuality = 90;

        private readonly DataProvider _dataProvider;
        private readonly ITransferService transferService;
        private readonly ILocatorService locatorService;
        /// <summary>
        /// Checked at the start of each download and upload; when it returns false, the entity is
        /// neither changed nor saved.
        /// </summary>
        private readonly Func<bool> IsSyncAvailable;

        public MediaWorker(ITransferService transferService, ILocatorService locatorService, Func<bool> isSyncAvailable, DataProvider dataProvider)
        {
            // Each setting replaces its default only when non-empty. A value that is not a number
            // makes Convert throw, so construction fails.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["MaxMediaFilesize"]))
            {
                maxMediaFilesize = Convert.ToInt64(ConfigurationManager.AppSettings["MaxMediaFilesize"]);
            }
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["MaxNonimageFilesize"]))
            {
                maxNonimageFilesize = Convert.ToInt64(ConfigurationManager.AppSettings["MaxNonimageFilesize"]);
            }

            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["ResizedImageUploadHeight"]))
            {
                maxHeight = Convert.ToInt32(ConfigurationManager.AppSettings["ResizedImageUploadHeight"]);
            }
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["ResizedImageUploadWidth"]))
            {
                maxWidth = Convert.ToInt32(ConfigurationManager.AppSettings["ResizedImageUploadWidth"]);
            }

            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["UploadImageQuality"]))
            {
                imageQuality = Convert.ToInt32(ConfigurationManager.AppSettings["UploadImageQuality"]);
            }
            this.transferService = transferService;
            this.locatorService = locatorService;
            this.IsSyncAvailable = isSyncAvailable;
            this._dataProvider = dataProvider;
        }

        #region interface FTM.Shared.DownloadMediaServiceProvider
        /// <summary>
        /// Explicit interface implementation, reachable only through a DownloadMediaServiceProvider
        /// reference. Each call builds a new provider for the URL and hands the response and stream
        /// to the action.
        /// </summary>
        void DownloadMediaServiceProvider.FetchMediaAtURL(string url, Action<HttpWebResponse, Stream> action)
        {
            var provider = new GetMediaByURLProvider(url);
            provider.FetchMediaWithAction(action);
        }

        #endregion
        #region IUploadMedia Members
        public HttpStatusCode? DownloadMedia(MediaEntity mediaEntity, string downloadUrl, string localFilename, CancellationToken cancellationToken)
        {
            // Remains null when sync is unavailable, or when a 404 is caught before the helper
            // returns a status.
            HttpStatusCode? statusCode = null;

            if (!this.IsSyncAvailable())
            {
                return statusCode;
            }
            // When downloadUrl is blank, the log shows the entity's endpoint location instead, or
            // an empty string if that is also missing.
            MediaSyncLog.AddLogEntry(string.Format("Downloading Media ID: {0} from URL: {1} to Local: {2}....", mediaEntity.FtmMediaId, string.IsNullOrWhiteSpace(downloadUrl) ? mediaEntity.Endpoint?.Location ?? string.Empty : downloadUrl, localFilename));

            var downloaderHelper = new DownloadMediaHelper();
            downloaderHelper.ServiceProvider = this;
            bool notFound = false;

            // Only HTTP protocol errors that carry a response are examined. A 404 sets notFound;
            // other statuses are rethrown, as is any other exception, leaving the entity's status
            // and attempts unchanged.
            try
            {
                var valueTuple = downloaderHelper.DownloadImage(downloadUrl, localFilename, cancellationToken);
                mediaEntity.Path = valueTuple.Item1;
                statusCode = valueTuple.Item2;
            }
            catch (WebServiceProxies.API3.Exception.RestServiceProviderException re)
                when ((re.InnerException as System.Net.WebException)?.Status == System.Net.WebExceptionStatus.ProtocolError &&
                       (re.InnerException as System.Net.WebException)?.Response != null)
            {
                // The API3 wrapper carries the HTTP status on its inner WebException's response.
                if (((re.InnerException as System.Net.WebException).Response as System.Net.HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                {
                    notFound = true;
                }
                else
                {
                    throw; 
                }
            }
            catch (System.Net.WebException we) when (we?.Status == System.Net.WebExceptionStatus.ProtocolError && we.Response != null)
            {
                // Same 404 test for a WebException raised directly rather than wrapped.
                if ((we.Response as System.Net.HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                {
                    notFound = true;
                }
                else
                {
                    throw;
                }
            }
            // Success is judged by the file on disk, not by statusCode: Done needs a non-empty
            // Path that exists. Otherwise a caught 404 gives BadFile, and anything else gives
            // DownloadError.
            if (!String.IsNullOrEmpty(mediaEntity.Path) && File.Exists(mediaEntity.Path))
            {
                mediaEntity.Status = MediaStatus.Done;
            }
            else
            {
                mediaEntity.Status = notFound ? MediaStatus.BadFile : MediaStatus.DownloadError;
            }
            // Incremented on every download that reaches here, successful or not.
            mediaEntity.Attempts++;
            mediaEntity.LastAttemptDate = DateTime.UtcNow;

            // When cancellation was requested, the changed status and attempt count are not saved.
            if (!cancellationToken.IsCancellationRequested)
            {
                //Not stopped
                var manager = new MediaManager(this._dataProvider);
                manager.UpdateMedia(mediaEntity);
            }
            return statusCode;
        }

        /// <summary>
        /// Outcomes: Done with an AMTId when the server returns an id; UploadError when it does
        /// not; BadFile for empty or oversized non-images; LocalMediaMissing when the path does not
        /// exist. Zero-byte images are removed. A failed authorization or an invalid image throws
        /// to the caller.
        /// </summary>
        public void UploadMedia(MediaEntity mediaEntity)
        {
            // Returns without touching the entity when the stored sync setting is invalid or sync
            // is unavailable.
            if (!FTM.Shared.Settings.Default.SyncIsValid || !this.IsSyncAvailable())
            {
                return;
            }

            MediaSyncLog.AddLogEntry(String.Format("Uploading Media ID: {0}, FilePath: {1}....", mediaEntity.FtmMediaId, mediaEntity.Path));

            if (File.Exists(mediaEntity.Path))
            {
                var file = new FileInfo(mediaEntity.Path);
                if (FTM.Shared.ImageUtils.IsImage(file))
                {
                    // A zero-length image is deleted as a media item instead of being marked bad.
                    if (file.Length > 0)
                    {
                        FileInfo resizedImageFile = null;
                        try
                        {
                            // The optimizer is given the size limit, the bounding box and the
                            // quality; a null result is treated as a corrupt file. The finally
                            // block deletes the result only when it is not the same FileInfo
                            // object as file, so the source file stays.
                            resizedImageFile = FTM.Shared.Controls.ImageProcessing.ImageUtils.GetOptimizedImageFile(file, maxMediaFilesize, new System.Drawing.Size(maxWidth, maxHeight), imageQuality);
                            if (resizedImageFile == null)
                            {
                                throw new System.IO.InvalidDataException($"Media file \"{mediaEntity.Path}\" is invalid or corrupted");
                            }
                            //upload this media
                            var uploader = new FileTransferUploadAPI3();
                            //Fetch the mime type of the file being uploaded
                            uploader.MimeType = FTM.Sync.Shared.MimeUtil.Instance.LookupMimeType(resizedImageFile.Extension, "text/plain");
                            uploader.LocalFilePath = resizedImageFile.FullName;
                            MediaSyncLog.AddLogEntry(string.Format("Get upload authorization"));

                            // Upload authorization is requested from the transfer service for the
                            // MEDIA destination. A false result throws below.
                            var authorized = uploader.GetAuthorization(Destination.MEDIA, this.transferService);
                            if (authorized)
                            {
                                MediaSyncLog.AddLogEntry(string.Format("Uploading to DocFileID: {0}", uploader.ImageAMTGuid));

                                MediaManager manager = new MediaManager(this._dataProvider);

                                // An empty ImageAMTGuid after authorization means no server id. A
                                // non-empty value that is not in GUID format makes new Guid throw,
                                // and the exception passes to the caller.
                                if (!String.IsNullOrEmpty(uploader.ImageAMTGuid))
                                {
                                    mediaEntity.Status = MediaStatus.Done;
                                    // A successful upload resets the attempt count to zero, unlike
                                    // downloads, which only increment it.
                                    mediaEntity.Attempts = 0;
                                    mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                    mediaEntity.AMTId = new Guid(uploader.ImageAMTGuid);
                                    // The artifact gets the server id before the media record is
                                    // saved.
                                    manager.UpdateArtifact(mediaEntity.FtmMediaId, mediaEntity.AMTId);
                                    manager.UpdateMedia(mediaEntity);
                                }
                                else
                                {
                                    mediaEntity.Status = MediaStatus.UploadError;
                                    mediaEntity.Attempts++;
                                    mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                    manager.UpdateMedia(mediaEntity);
                                }
                            }
                            else
                            {
                                // Thrown inside the try, so the finally block still deletes the
                                // optimized copy.
                                throw new Exception("Unable to authorize upload!");
                            }
                        }
                        finally
                        {
                            if (resizedImageFile != null && resizedImageFile != file)
                            {
                                resizedImageFile.Delete();
                            }
                        }
                    }
                    else
                    {
                        var manager = new MediaManager(this._dataProvider);
                        manager.RemoveMediaItem(mediaEntity);
                    }
                }
                else
                {
                    MediaSyncLog.AddLogEntry("Non-image file detected");
                    // try to upload a non image file if size if less then maximum allowed
                    if (file.Length < this.maxNonimageFilesize && file.Length > 0)
                    {
                        var uploader = new FileTransferUploadAPI3();
                        // Non-image files are uploaded as they are, from the original path, with
                        // no temporary copy.
                        uploader.LocalFilePath = mediaEntity.Path;
                        uploader.MimeType = FTM.Sync.Shared.MimeUtil.Instance.LookupMimeType(file.Extension, "text/plain");
                        MediaSyncLog.AddLogEntry(string.Format("Get upload authorization"));
                        var authorized = uploader.GetAuthorization(Destination.MEDIA, this.transferService);
                        if (authorized)
                        {
                            MediaSyncLog.AddLogEntry(string.Format("Uploading to DocFileID: {0}", uploader.AuthorizationInfo.FileID));

                            MediaManager manager = new MediaManager(this._dataProvider);

                            if (!String.IsNullOrEmpty(uploader.ImageAMTGuid))
                            {
                                mediaEntity.Status = MediaStatus.Done;
                                mediaEntity.Attempts = 0;
                                mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                mediaEntity.AMTId = new Guid(uploader.ImageAMTGuid);
                                manager.UpdateArtifact(mediaEntity.FtmMediaId, mediaEntity.AMTId);
                                manager.UpdateMedia(mediaEntity);
                            }
                            else
                            {
                                mediaEntity.Status = MediaStatus.UploadError;
                                mediaEntity.Attempts++;
                                mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                manager.UpdateMedia(mediaEntity);
                            }
                        }
                        else
                        {
                            throw new Exception("Unable to authorize upload!");
                        }
                    }
                    else
                    {
                        // The cause only changes the log message; both oversized and empty files
                        // become BadFile.
                        if (file.Length > 0)
                        {
                            MediaSyncLog.AddLogEntry($"File is too big to upload: {file.Length} > {this.maxNonimageFilesize}");
                        }
                        else
                        {
                            MediaSyncLog.AddLogEntry("File has no data");
                        }
                        mediaEntity.Status = MediaStatus.BadFile;
                        mediaEntity.Attempts++;
                        mediaEntity.LastAttemptDate = DateTime.UtcNow;
                        MediaManager manager = new MediaManager(this._dataProvider);
                        manager.UpdateMedia(mediaEntity);
                    }
                }
            }
            else
            {
                // When the file is missing, the status is LocalMediaMissing and the attempt is
                // counted.
                MediaSyncLog.AddLogEntry(string.Format("Failed. FilePath: {0} does not exist", mediaEntity.Path));
                mediaEntity.Status = MediaStatus.LocalMediaMissing;
                mediaEntity.Attempts++;
                mediaEntity.LastAttemptDate = DateTime.UtcNow;
                MediaManager manager = new MediaManager(this._dataProvider);
                manager.UpdateMedia(mediaEntity);
            }
        }
        #endregion
    }
}
