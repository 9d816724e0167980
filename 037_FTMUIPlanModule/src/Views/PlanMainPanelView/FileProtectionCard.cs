using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.PlanModule.Views.PlanMainPanelView
{
    /// <summary>
    /// Shown before an export (while the setting asks for it): the exported file can be protected
    /// with a password; the check box stops the card from showing again.
    /// </summary>
    public class FileProtectionCard : Form
    {
        private readonly Label labelText = new Label { Name = "labelText", Dock = DockStyle.Fill, Padding = new Padding(8) };
        public readonly CheckBox chkNotShowAgain = new CheckBox { Name = "chkNotShowAgain", Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(8, 0, 0, 0) };
        private readonly Button buttonOK = new Button { Name = "buttonOK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };

        public FileProtectionCard()
        {
            Text = GlobalStrings.Export;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Width = 400;
            Height = 200;
            labelText.Text = GlobalStrings.PasswordProtectedTooltip;
            chkNotShowAgain.Text = GlobalStrings.DontShowAgain;
            buttonOK.Text = GlobalStrings.OK;
            Controls.Add(labelText);
            Controls.Add(chkNotShowAgain);
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
        }
    }
}
