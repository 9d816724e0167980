using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Sync.Data;

namespace FTM.UI.PlanModule.Views.SyncUI
{
    /// <summary>
    /// The manual conflict resolution that AutoResolveConflictsDialog opens: the conflicts one per
    /// row; a checked row takes the online version, an unchecked one keeps the tree file's.
    /// </summary>
    public class SyncConflictResolutionDialog : Form, ISyncConflictResolutionDialog
    {
        private readonly ListView _listViewConflicts;

        public SyncConflictResolutionDialog(IEnumerable<ListViewItem> conflicts, bool isSyncConflict)
        {
            IsSyncConflict = isSyncConflict;
            Text = GlobalStrings.ProductName;
            StartPosition = FormStartPosition.CenterParent;
            Width = 640;
            Height = 420;

            _listViewConflicts = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
            _listViewConflicts.Columns.Add(string.Empty, 200);
            _listViewConflicts.Columns.Add(string.Empty, 200);
            _listViewConflicts.Columns.Add(string.Empty, 200);
            _listViewConflicts.Items.AddRange(conflicts.ToArray());

            var buttonOk = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var buttonCancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(buttonOk);
            buttons.Controls.Add(buttonCancel);

            Controls.Add(_listViewConflicts);
            Controls.Add(buttons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        public Project AmtProject { get; set; }

        public bool IsSyncConflict { get; }

        /// <summary>
        /// The rows as the user left them (checked: the online version).
        /// </summary>
        public IEnumerable<ListViewItem> Rows
        {
            get { return _listViewConflicts.Items.Cast<ListViewItem>(); }
        }
    }
}
