using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Shows what the available program update brings (the description saved by the update check).
    /// </summary>
    [ToolboxItem(false)]
    public class UpdateDescription : Form
    {
        public UpdateDescription(string description)
        {
            Text = GlobalStrings.ProgramUpdates;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(480, 360);

            Button okButton = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            TextBox descriptionBox = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                Text = description ?? string.Empty
            };
            Controls.Add(descriptionBox);
            Controls.Add(okButton);
            AcceptButton = okButton;
            CancelButton = okButton;
        }
    }
}
