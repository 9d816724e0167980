using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Tells the user the tree file may be damaged and asks whether to repair it: OK repairs,
    /// Cancel leaves the file as it is.
    /// </summary>
    public class DamagedFtmTree : Form
    {
        public DamagedFtmTree(string message)
        {
            Text = GlobalStrings.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 130);

            var label = new Label { AutoSize = false, Location = new Point(12, 12), Size = new Size(376, 70), Text = message };
            var okButton = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK, Location = new Point(232, 95), Size = new Size(75, 23) };
            var cancelButton = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(313, 95), Size = new Size(75, 23) };
            Controls.AddRange(new Control[] { label, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }
    }
}
