/*
 * Downloads one media item through MediaWorker when the user is logged in and the token is not
 * cancelled, then hands the result to MediaManager.FinalizeMedia. A cancelled run resets the item
 * to NeedsDownload instead. A failure accepted by Is429TooManyRequestsError is rethrown so the
 * queue can hold the command for retry. Other failures are logged and recorded on the item as a
 * DownloadError attempt.
 */
using FTM.Data.DF.Sync.DataObjects;
using FTM.Sync.Shared;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;
using System;
using System.Threading;
using FTM.Shared;
using System.Net;

namespace FTM.Sync.Media
{
    public class DownloadMediaCommand : ICommand, ICancelable
    {
        private readonly MediaEntity mediaEntityToDownload;
        private readonly string localFilename;
        private readonly string downloadUrl;
        private readonly MediaWorker worker;
        private readonly MediaManager mediaManager;
        private readonly CancellationToken _cancellationToken;

        public DownloadMediaCommand(MediaWorker worker, MediaEntity mediaEntity,
            MediaManager mediaManager, string downloadUrl, string localFilename, CancellationToken cancellationToken)
        {
            this.mediaEntityToDownload = mediaEntity;
            this.localFilename = localFilename;
            this.downloadUrl = downloadUrl;
            this.worker = worker;
            this.mediaManager = mediaManager;
            _cancellationToken = cancellationToken;
        }

        public void Execute()
        {
            bool finishedOkay = false;
            HttpStatusCode? statusCode = null;
            try
            {
                try
                {
                    if (WebServiceProxies.FTMSecurity.IsLoggedIn)
                    {
                        if (!_cancellationToken.IsCancellationRequested)
                        {
                            statusCode = worker.DownloadMedia(mediaEntityToDownload, this.downloadUrl, this.localFilename,
                                _cancellationToken);
                            // Success is judged by the status DownloadMedia leaves on the entity;
                            // the returned HTTP status code is only passed on to FinalizeMedia.
                            finishedOkay = this.mediaEntityToDownload.Status == MediaStatus.Done;
                        }
                        else
                        {
                            Cancel();
                        }
                    }
                    else
                        throw new Exception("Not logged in");
                }
                catch (Exception ex)
                {
                    // Don't remove the attempt because the VELBELIO server is busy.  The retry should be ongoing.
                    if (ex.Is429TooManyRequestsError())
                        throw;

                    MediaSyncLog.AddLogEntry(ex, "Download threw an exception");

                    // Each non-throttling failure increments Attempts and stamps LastAttemptDate
                    // in UTC before the DownloadError status is persisted.
                    this.mediaEntityToDownload.Attempts++;
                    this.mediaEntityToDownload.LastAttemptDate = DateTime.UtcNow;
                    this.mediaEntityToDownload.Status = MediaStatus.DownloadError;
                    this.mediaManager.UpdateMedia(this.mediaEntityToDownload);
                }

                // Reached after success or a logged failure, so FinalizeMedia also runs for items
                // now in DownloadError, with a null status code if DownloadMedia threw; a rethrown
                // throttling error skips this step.
                if (!_cancellationToken.IsCancellationRequested)
                {
                    this.mediaManager.FinalizeMedia(this.mediaEntityToDownload, statusCode);
                }
                else
                {
                    Cancel();
                }
            }
            finally
            {
                // Any outcome other than Done, including cancellation, a throttling rethrow or a
                // logged error, deletes whatever file sits at the entity's Path.
                if (!finishedOkay)
                {
                    if (!string.IsNullOrEmpty(mediaEntityToDownload.Path))
                        FileUtils.Delete(mediaEntityToDownload.Path);
                }
            }
        }

        public void Cancel()
        {
            this.mediaEntityToDownload.Status = MediaStatus.NeedsDownload;
            this.mediaManager.UpdateMedia(this.mediaEntityToDownload);
        }
    }
}
