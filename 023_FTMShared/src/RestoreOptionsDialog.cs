using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Shared
{
    /// <summary>
    /// Asked after a backup is restored: which of the extras listed in its backup.ini to put back.
    /// Only the extras the backup holds can be chosen, and all of them start chosen. Favorites
    /// either replace the current list or are appended to it.
    /// </summary>
    public class RestoreOptionsDialog : Form
    {
        private readonly CheckBox _historicalFacts;
        private readonly CheckBox _webFavorites;
        private readonly CheckBox _appendWebFavorites;
        private readonly CheckBox _sync;

        public RestoreOptionsDialog(BackupIniProperties backupIni)
        {
            Text = GlobalStrings.RestoreOptions;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(340, 160);

            _historicalFacts = AddCheckBox(GlobalStrings.RestoreHistoricalFacts, 12, backupIni.IncludeHistoricalFacts);
            _webFavorites = AddCheckBox(GlobalStrings.RestoreWebFavorites, 37, backupIni.IncludeWebFavorites);
            _appendWebFavorites = AddCheckBox(GlobalStrings.AppendToCurrentWebFavorites, 62, backupIni.IncludeWebFavorites);
            _appendWebFavorites.Left += 20;
            _sync = AddCheckBox(GlobalStrings.RestoreTreeSyncLink, 87, backupIni.IncludeSync);
            _webFavorites.CheckedChanged += (s, e) => _appendWebFavorites.Enabled = _webFavorites.Checked;

            var ok = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK, Location = new Point(172, 125) };
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(255, 125) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool RestoreHistoricalFacts { get { return _historicalFacts.Checked; } }

        public bool RestoreWebFavorites { get { return _webFavorites.Checked; } }

        public bool WebFavoritesAppend { get { return _webFavorites.Checked && _appendWebFavorites.Checked; } }

        public bool RestoreSync { get { return _sync.Checked; } }

        private CheckBox AddCheckBox(string text, int top, bool available)
        {
            var box = new CheckBox { Text = text, Location = new Point(12, top), AutoSize = true, Enabled = available, Checked = available };
            Controls.Add(box);
            return box;
        }
    }
}
