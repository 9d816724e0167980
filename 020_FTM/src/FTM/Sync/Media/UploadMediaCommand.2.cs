/*
 * Runs one media upload as a queued command. If the user is logged in, it calls
 * MediaWorker.UploadMedia. Any exception, including the not-logged-in one, marks the entity
 * ErrorUploading with one more attempt and saves it through MediaManager. Unlike the download
 * command, it has no cancellation token, so FinalizeMedia runs after every execution.
 */
namespace FTM.Sync.Media
{
    using System;
    using Microsoft.Practices.SmartClient.Library.Commands;
    using FTM.Data.DF.Sync.DataObjects;
    using FTM.Sync.Shared;
    using WebServiceProxies;

    public class UploadMediaCommand : ICommand
    {
        private readonly MediaEntity mediaEntityToTransfer;
        private readonly MediaWorker worker;
        private readonly MediaManager mediaManager;

        public UploadMediaCommand(MediaWorker worker, MediaEntity mediaEntity, MediaManager mediaManager)
        {
            this.mediaManager = mediaManager;
            this.mediaEntityToTransfer = mediaEntity;
            this.worker = worker;
        }

        public void Execute()
        {
            try
            {
                if (FTMSecurity.IsLoggedIn)
                {
                    worker.UploadMedia(mediaEntityToTransfer);
                }
                else
                {
                    // Throwing here sends the not-logged-in case into the catch block below, so it
                    // is recorded like any other upload failure.
                    throw new Exception("Not logged in");
                }
            }
            catch (Exception ex)
            {
                MediaSyncLog.AddLogEntry(ex, "Upload threw an exception");
                mediaEntityToTransfer.Status = MediaStatus.ErrorUploading;
                mediaEntityToTransfer.Attempts++;
                mediaEntityToTransfer.LastAttemptDate = DateTime.UtcNow;
                mediaManager.UpdateMedia(mediaEntityToTransfer);
            }
            // Runs after both success and failure, and also when UploadMedia returned early
            // without changing the entity.
            mediaManager.FinalizeMedia(mediaEntityToTransfer);
        }
    }
}
