using System;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.UI.Common.Services;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;

namespace FTM.UI.Extra
{
    /// <summary>
    /// Asked before the tree is opened, closed or replaced: while a sync or an upload of the tree
    /// to the cloud runs, the user chooses between stopping it (the stop button cancels both and
    /// waits for them) and keeping it, which stops the caller.
    /// </summary>
    public static class CheckFileSyncState
    {
        /// <summary>
        /// True when nothing runs or the user stopped it.
        /// </summary>
        public static bool CheckSyncAndAskUserToCancel(WorkItem workItem, IWorkingSyncService syncService, string title,
            string message, string stopButtonText, ISmkCloudTreeUploadService uploadService = null)
        {
            bool syncing = syncService?.IsSyncing == true;
            bool uploading = uploadService?.IsUploading == true;
            if (!syncing && !uploading)
                return true;

            var stop = MessageBoxButtonFactory.CreateClosingButton(stopButtonText, async () =>
            {
                if (syncing)
                    await syncService.CancelSync();
                if (uploading)
                    await uploadService.Cancel();
            });
            var keep = MessageBoxPredefinedButtonInfoFactory.CreateCancel();
            var box = workItem?.Services.Get<IFTMMessageBoxService>()?.CreateStandardDialog(title, message, null,
                FTM.Shared.Services.MessageBoxService.Image.Warning, new[] { stop, keep }, keep, IntPtr.Zero);
            return box?.ShowDialog() == 0;
        }

        /// <summary>
        /// Stops an upload of the tree to the cloud that still runs; nothing else.
        /// </summary>
        public static void InterruptUploadingToCloudIfCan(ISmkCloudTreeUploadService uploadService)
        {
            if (uploadService?.IsUploading == true)
                uploadService.Cancel();
        }
    }
}
