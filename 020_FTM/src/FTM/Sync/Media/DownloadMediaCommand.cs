/*
 * Runs one media download as a queued command. Execute checks the login state and the cancellation
 * token, then passes the transfer to MediaWorker.DownloadMedia. Any exception is recorded on the
 * entity as a failed attempt and saved through MediaManager. Unless cancellation was requested,
 * FinalizeMedia is then called, whether the download succeeded or failed.
 */
namespace FTM.Sync.Media
{
    using System;
    using FTM.Data.DF.Sync.DataObjects;
    using Microsoft.Practices.SmartClient.Library.Commands;
    using FTM.Sync.Shared;
    using WebServiceProxies;
    using System.Threading;

    public class DownloadMediaCommand : ICommand
    {
        private readonly MediaEntity mediaEntityToDownload;
        private readonly string localFilename;
        private readonly string downloadUrl;
        private readonly MediaWorker worker;
        private readonly MediaManager mediaManager;
        /// <summary>
        /// Checked before the download starts and again before finalizing, so a cancelled command
        /// does nothing further.
        /// </summary>
        private readonly CancellationToken _cancellationToken;

        public DownloadMediaCommand(MediaWorker worker, MediaEntity mediaEntity, MediaManager mediaManager, string downloadUrl, string localFilename, CancellationToken cancellationToken)
        {
            this.mediaEntityToDownload = mediaEntity;
            this.localFilename = localFilename;
            this.downloadUrl = downloadUrl;
            this.worker = worker;
            this.mediaManager = mediaManager;
            this._cancellationToken = cancellationToken;
        }

        public void Execute()
        {
            try
            {
                if (FTMSecurity.IsLoggedIn)
                {
                    // If cancellation is already requested here, no download runs, and the check
                    // below also skips finalizing, so the entity is left untouched.
                    if (!_cancellationToken.IsCancellationRequested)
                    {
                        worker.DownloadMedia(mediaEntityToDownload, downloadUrl, localFilename, _cancellationToken);
                    }
                }
                else
                {
                    // Throwing here sends the not-logged-in case into the same catch block, so it
                    // counts as a failed attempt with status ErrorDownloading.
                    throw new Exception("Not logged in");
                }
            }
            catch (Exception ex)
            {
                MediaSyncLog.AddLogEntry(ex, "Download threw an exception");
                mediaEntityToDownload.Attempts++;
                mediaEntityToDownload.LastAttemptDate = DateTime.UtcNow;
                mediaEntityToDownload.Status = MediaStatus.ErrorDownloading;
                mediaManager.UpdateMedia(mediaEntityToDownload);
            }

            // Runs after both success and failure. The manager's finalize callback therefore sees
            // the entity in whatever status the worker or the catch block gave it.
            if (!_cancellationToken.IsCancellationRequested)
            {
                mediaManager.FinalizeMedia(mediaEntityToDownload);
            }
        }
    }
}
