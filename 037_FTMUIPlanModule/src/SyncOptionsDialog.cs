using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The linked tree's sync options (SyncOptionsController): automatic sync, private facts and
    /// private notes. Settings holds the settings given with the choices made once OK closes it.
    /// </summary>
    public class SyncOptionsDialog : Form
    {
        private readonly CheckBox checkAutoSync = new CheckBox { Name = "checkAutoSync", Text = "Sync changes automatically", AutoSize = true, Location = new Point(12, 12) };
        private readonly CheckBox checkPrivateFacts = new CheckBox { Name = "checkPrivateFacts", Text = "Include private facts", AutoSize = true, Location = new Point(12, 38) };
        private readonly CheckBox checkPrivateNotes = new CheckBox { Name = "checkPrivateNotes", Text = "Include private notes", AutoSize = true, Location = new Point(12, 64) };
        private readonly Button buttonOk = new Button { Name = "buttonOk", Text = GlobalStrings.OK, DialogResult = DialogResult.OK, Location = new Point(116, 100) };
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(197, 100) };

        public SyncOptionsDialog(FtmSyncSetting settings)
        {
            Settings = settings;
            Text = GlobalStrings.FenberaTreeShared_SyncOptionsHeader;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(284, 135);
            checkAutoSync.Checked = settings.AutoUpdate;
            checkPrivateFacts.Checked = settings.IncludePrivateFacts;
            checkPrivateNotes.Checked = settings.IncludePrivateNotes;
            Controls.AddRange(new Control[] { checkAutoSync, checkPrivateFacts, checkPrivateNotes, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            buttonOk.Click += (sender, e) =>
            {
                Settings.AutoUpdate = checkAutoSync.Checked;
                Settings.IncludePrivateFacts = checkPrivateFacts.Checked;
                Settings.IncludePrivateNotes = checkPrivateNotes.Checked;
            };
        }

        public FtmSyncSetting Settings { get; }
    }
}
