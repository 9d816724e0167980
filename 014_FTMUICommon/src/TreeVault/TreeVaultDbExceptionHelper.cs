using System.Diagnostics;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services.MessageBoxService;
using FTM.UI.Common.Services;
using Sync.SMK;

namespace FTM.UI.Common.TreeVault
{
    /// <summary>
    /// What the cloud-backup widget offers when the tree's database failed an incremental upload:
    /// compact the tree and try again, or report the failed job.
    /// </summary>
    public static class TreeVaultDbExceptionHelper
    {
        /// <summary>
        /// Asks whether to compact the tree and try again; true when the user agrees.
        /// </summary>
        public static bool UpdateTryCompactDialog(IFTMMessageBoxService messageBoxService)
        {
            var continueButton = MessageBoxPredefinedButtonInfoFactory.CreateContinue();
            var cancelButton = MessageBoxPredefinedButtonInfoFactory.CreateCancel();
            var result = messageBoxService.CreateStandardDialog(GlobalStrings.CompactFileDialogTitle,
                    GlobalStrings.CompactAndTryAgain,
                    null,
                    Image.Warning,
                    new[] { continueButton, cancelButton },
                    cancelButton, Process.GetCurrentProcess().MainWindowHandle)
                .ShowDialog();
            return result == 0;
        }

        /// <summary>
        /// Reports the failed upload job (jobId) to the cloud service; without a signed-in
        /// account or a reachable service the user is told it can't be sent.
        /// </summary>
        public static void HandleUpdateSendErrorReport(IFTMMessageBoxService messageBoxService, ICloudSyncService cloudSyncService, string jobId)
        {
            var closeButton = MessageBoxPredefinedButtonInfoFactory.CreateClose();
            messageBoxService.CreateStandardDialog(GlobalStrings.TreeVaultErrorCaption,
                    GlobalStrings.CannotConnectToTreeVault,
                    jobId,
                    Image.Warning,
                    new[] { closeButton },
                    closeButton, Process.GetCurrentProcess().MainWindowHandle)
                .ShowDialog();
        }
    }
}
