using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.UnlinkTreeWPF
{
    /// <summary>
    /// The last warning before unlinking deletes the online tree: Yes deletes, No keeps it. Ticking
    /// "Don't show this again" and answering Yes stops the warning for later unlinks
    /// (SyncShowFinalWarningDialogCount 99).
    /// </summary>
    public class SyncFinalDeleteDialog : Form
    {
        private readonly CheckBox _dontShowAgain;

        public SyncFinalDeleteDialog(string treeName)
        {
            Text = "Delete Online Tree";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 150);

            var message = new Label
            {
                Text = string.Format("The online tree \"{0}\" and everything in it will be deleted. This can't be undone. Delete it?", treeName),
                Location = new System.Drawing.Point(12, 12),
                Size = new System.Drawing.Size(396, 60)
            };
            _dontShowAgain = new CheckBox
            {
                Text = "Don't show this again",
                Location = new System.Drawing.Point(12, 78),
                AutoSize = true
            };
            var yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes, Location = new System.Drawing.Point(252, 112) };
            var no = new Button { Text = "No", DialogResult = DialogResult.No, Location = new System.Drawing.Point(333, 112) };
            Controls.AddRange(new Control[] { message, _dontShowAgain, yes, no });
            AcceptButton = no;
            CancelButton = no;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.Yes && _dontShowAgain.Checked)
            {
                Settings.Default.SyncShowFinalWarningDialogCount = 99;
            }
            base.OnFormClosed(e);
        }
    }
}
