using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Offers a backup of the tree before a change to many records: Yes backs up first, No goes
    /// on without. Where offered, "Don't show again" turns the warning off
    /// (Settings.ShowBackupWarningDialog).
    /// </summary>
    [ToolboxItem(false)]
    public class BackupWarningDialog : Form
    {
        private readonly CheckBox checkDontShowAgain = new CheckBox();

        public BackupWarningDialog()
            : this(true)
        {
        }

        public BackupWarningDialog(bool offerDontShowAgain)
        {
            Text = GlobalStrings.Backup;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 130);
            var icon = new PictureBox { Location = new Point(12, 12), Size = new Size(32, 32), Image = SystemIcons.Question.ToBitmap() };
            var message = new Label { Name = "lblMessage", Location = new Point(56, 12), Size = new Size(312, 56), Text = GlobalStrings.BackupWarning };
            checkDontShowAgain.SetBounds(56, 70, 312, 20);
            checkDontShowAgain.Text = GlobalStrings.DontShowAgain;
            checkDontShowAgain.Visible = offerDontShowAgain;
            var yes = new Button { Text = GlobalStrings.Yes, DialogResult = DialogResult.Yes, Bounds = new Rectangle(212, 97, 75, 23) };
            var no = new Button { Text = GlobalStrings.No, DialogResult = DialogResult.No, Bounds = new Rectangle(293, 97, 75, 23) };
            Controls.AddRange(new Control[] { icon, message, checkDontShowAgain, yes, no });
            AcceptButton = yes;
            CancelButton = no;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (checkDontShowAgain.Visible && checkDontShowAgain.Checked)
                Settings.Default.ShowBackupWarningDialog = false;
            base.OnFormClosed(e);
        }
    }
}
