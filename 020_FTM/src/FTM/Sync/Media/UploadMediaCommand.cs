/*
 * Runs one MediaEntity upload as an ICommand. Execute requires a logged-in session and then
 * delegates to MediaWorker.UploadMedia. Any exception from the login check or the upload is logged
 * and becomes UploadError, with the attempt counted and saved through the MediaManager given at
 * construction. FinalizeMedia follows on both paths.
 */
using System;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Shared;
using FTM.Sync.Shared;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace FTM.Sync.Media
{
    public class UploadMediaCommand : ICommand
    {
        private readonly MediaEntity _mediaEntityToTransfer;
        private readonly MediaWorker _worker;
        private readonly MediaManager _mediaManager;

        public UploadMediaCommand(MediaWorker worker, MediaEntity mediaEntity, MediaManager mediaManager)
        {
            _mediaManager = mediaManager;
            _mediaEntityToTransfer = mediaEntity;
            _worker = worker;
        }
        #region Implementation of ICommand
        /// <summary>
        /// Performs the media upload.
        /// </summary>
        public void Execute()
        {
            //Ensure we're logged in before we issue web service calls
            try
            {
                if (WebServiceProxies.FTMSecurity.IsLoggedIn)
                {
                    _worker.UploadMedia(_mediaEntityToTransfer);
                }
                else
                {
                    throw new Exception("Not logged in");
                }
            }
            catch (Exception me)
            {
                // This marks the entity even when UploadMedia had already set another status
                // before throwing.
                MediaSyncLog.AddLogEntry(me, "Upload threw an exception");
                _mediaEntityToTransfer.Status = MediaStatus.UploadError;
                _mediaEntityToTransfer.Attempts++;
                _mediaEntityToTransfer.LastAttemptDate = DateTime.UtcNow;
                _mediaManager.UpdateMedia(_mediaEntityToTransfer);
            }
            // Runs after both success and a caught failure, but not if UpdateMedia in the catch
            // block throws.
            _mediaManager.FinalizeMedia(_mediaEntityToTransfer);
        }
        #endregion Implementation of ICommand
    }
}
