using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Asks how every name in the tree is to be capitalised: mixed case (John Smith), or mixed
    /// case with the surname in capitals (John SMITH).
    /// </summary>
    [ToolboxItem(false)]
    public class ConvertNameCaseDialog : Form
    {
        private readonly RadioButton rbMixedCase = new RadioButton();
        private readonly RadioButton rbLastCaps = new RadioButton();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public ConvertNameCaseDialog()
        {
            Text = GlobalStrings.ConvertNamesTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 110);
            rbMixedCase.SetBounds(12, 12, 296, 22);
            rbMixedCase.Name = "rbMixedCase";
            rbMixedCase.Text = "Mixed case (John Smith)";
            rbMixedCase.Checked = true;
            rbLastCaps.SetBounds(12, 38, 296, 22);
            rbLastCaps.Name = "rbLastCaps";
            rbLastCaps.Text = "Surnames in capitals (John SMITH)";
            btnOK.SetBounds(152, 75, 75, 23);
            btnOK.Text = GlobalStrings.OK;
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.SetBounds(233, 75, 75, 23);
            btnCancel.Text = GlobalStrings.Cancel;
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { rbMixedCase, rbLastCaps, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// True for mixed case, false for surnames in capitals.
        /// </summary>
        public bool MixedCase
        {
            get { return rbMixedCase.Checked; }
            set
            {
                rbMixedCase.Checked = value;
                rbLastCaps.Checked = !value;
            }
        }
    }
}
