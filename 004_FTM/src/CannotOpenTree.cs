using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM
{
    /// <summary>
    /// Tells the user that the tree file could not be opened (it is damaged, not a tree file, or
    /// holds no people); OK closes it.
    /// </summary>
    [ToolboxItem(false)]
    public class CannotOpenTree : Form
    {
        public CannotOpenTree()
        {
            Text = GlobalStrings.CannotOpenTreeFileTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 110);

            var text = new Label { AutoSize = false, Location = new Point(12, 12), Size = new Size(356, 56), Text = GlobalStrings.CannotOpenTreeFileDescription };
            var ok = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK };
            ok.SetBounds(293, 76, 75, 23);
            Controls.AddRange(new Control[] { text, ok });
            AcceptButton = CancelButton = ok;
        }
    }
}
