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
    }
}
