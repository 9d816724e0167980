using System.Windows.Forms;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// The program's own dialogs, reached through the message box service.
    /// </summary>
    public static class FTMMessageBoxServiceExtensions
    {
        /// <summary>
        /// Offers a backup before a change to many records. True when the user chose to back up.
        /// </summary>
        public static bool ShowBackupWarningDialog(this IFTMMessageBoxService messageBoxService)
        {
            using (BackupWarningDialog dialog = new BackupWarningDialog())
            {
                return dialog.ShowDialog(Form.ActiveForm) == DialogResult.Yes;
            }
        }

        /// <summary>
        /// The program is closing while the tree still uploads to the cloud backup and the upload
        /// cannot be interrupted: asks whether to stop the upload and quit. True when the user
        /// chose to stop it (the upload is cancelled and the program may close).
        /// </summary>
        public static bool ShowStopTVUploadDuringAppClose(this IFTMMessageBoxService messageBoxService, global::Sync.SMK.ISmkCloudTreeUploadService uploadService)
        {
            string message = string.Format(FTM.Shared.GlobalStrings.CancelUploading_CommonMessage, FTM.Shared.GlobalStrings.TreeVault,
                $"{FTM.Shared.GlobalStrings.AndString} {FTM.Shared.GlobalStrings.Close.ToLower()} {FTM.Shared.GlobalStrings.ProductName}");
            if (MessageBox.Show(Form.ActiveForm, message, FTM.Shared.GlobalStrings.StopUpload, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return false;
            uploadService.Cancel();
            return true;
        }

        /// <summary>
        /// Asks whether to delete people whose citations, sources, media or tasks nothing else
        /// uses, and which of those to remove with them (DeleteOrphanedItemsDialog.Result).
        /// personName is null when several people are deleted.
        /// </summary>
        public static (bool, bool, bool, bool, bool, bool) ShowDeleteOrphanedItemsDialog(this IFTMMessageBoxService messageBoxService,
            string personName, int citations, int sources, int media, int tasks)
        {
            using (var dialog = new DeleteOrphanedItemsDialog(personName, citations, sources, media, tasks))
            {
                dialog.ShowDialog(Form.ActiveForm);
                return dialog.Result;
            }
        }
    }
}
