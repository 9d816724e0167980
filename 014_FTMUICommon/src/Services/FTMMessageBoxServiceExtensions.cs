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
