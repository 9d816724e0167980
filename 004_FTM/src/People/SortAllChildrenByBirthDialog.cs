using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.People.Collection
{
    /// <summary>
    /// Asks before every family's children are put in birth order (Tools › Sort Children), and
    /// whether the tree is backed up first; OK starts the sort.
    /// </summary>
    [ToolboxItem(false)]
    public class SortAllChildrenByBirthDialog : Form
    {
        private readonly CheckBox _backup = new CheckBox();

        public SortAllChildrenByBirthDialog()
        {
            Text = GlobalStrings.MenuSortChildren;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 130);

            var text = new Label { AutoSize = false, Location = new Point(12, 12), Size = new Size(356, 48), Text = GlobalStrings.TooltipSortChildren };
            _backup.SetBounds(12, 64, 356, 20);
            _backup.Text = GlobalStrings.BackUpTheTreeBeforeSorting;
            _backup.Checked = true;
            var ok = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK };
            ok.SetBounds(212, 96, 75, 23);
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
            cancel.SetBounds(293, 96, 75, 23);
            Controls.AddRange(new Control[] { text, _backup, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool BackupBeforeSort => _backup.Checked;
    }
}
