using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common.RestoreFtmDatabase
{
    /// <summary>
    /// Asks for the password of a password-protected backup; the wrong-input message is shown
    /// when an earlier password did not open it.
    /// </summary>
    [ToolboxItem(false)]
    public class EnterPasswordDialog : Form
    {
        public readonly Label labelWrongInputMessage = new Label();
        public readonly TextBox txtPassword = new TextBox();

        public EnterPasswordDialog()
        {
            Text = GlobalStrings.PasswordProtectedTooltip;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 110);
            txtPassword.SetBounds(12, 12, 296, 20);
            txtPassword.UseSystemPasswordChar = true;
            labelWrongInputMessage.SetBounds(12, 40, 296, 20);
            labelWrongInputMessage.Text = GlobalStrings.EnteredPasswordIncorrect;
            labelWrongInputMessage.ForeColor = Color.Red;
            labelWrongInputMessage.Visible = false;
            var ok = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK, Bounds = new Rectangle(152, 75, 75, 23) };
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Bounds = new Rectangle(233, 75, 75, 23) };
            Controls.AddRange(new Control[] { txtPassword, labelWrongInputMessage, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
