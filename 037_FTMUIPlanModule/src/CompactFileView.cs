using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Asks to compact the tree file, offering a backup first when a tree is open.
    /// </summary>
    public class CompactFileView : Form
    {
        private readonly CheckBox checkBackup = new CheckBox { Name = "checkBackup", AutoSize = true, Checked = true, Dock = DockStyle.Top };
        private readonly CheckBox checkExtended = new CheckBox { Name = "checkExtended", AutoSize = true, Text = "Extended analysis", Dock = DockStyle.Top };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };

        public CompactFileView()
        {
            Text = GlobalStrings.CompactFileDialogTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Width = 360;
            Height = 140;
            checkBackup.Text = GlobalStrings.Backup;
            var ok = new Button { Name = "buttonOK", Text = GlobalStrings.OK, DialogResult = DialogResult.OK };
            var cancel = new Button { Name = "buttonCancel", Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(checkExtended);
            Controls.Add(checkBackup);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// False when no tree is open: there is nothing to back up.
        /// </summary>
        public bool AllowBackup
        {
            get { return checkBackup.Enabled; }
            set
            {
                checkBackup.Enabled = value;
                checkBackup.Checked = value;
            }
        }

        public bool BackupBeforeCompacting
        {
            get { return checkBackup.Enabled && checkBackup.Checked; }
        }

        /// <summary>
        /// Whether the analysis before compacting is the extended one.
        /// </summary>
        public bool ExtendedAnalysis
        {
            get { return checkExtended.Checked; }
        }
    }
}
