using System;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// How clipboard text is pasted into a RichTextBoxEx.
    /// </summary>
    public enum PasteResult
    {
        Cancel,
        PlainText,
        RTF
    }

    /// <summary>
    /// Asks whether formatted clipboard text keeps its formatting or is pasted as plain text.
    /// Closing it any other way leaves Result at Cancel.
    /// </summary>
    public class RichTextBoxExPasteDialog : Form
    {
        public PasteResult Result { get; private set; } = PasteResult.Cancel;

        public RichTextBoxExPasteDialog()
        {
            Text = "Paste";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(330, 50);

            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            panel.Controls.Add(CreateButton("Keep formatting", PasteResult.RTF));
            panel.Controls.Add(CreateButton("Plain text", PasteResult.PlainText));
            Button cancel = CreateButton(GlobalStrings.Cancel, PasteResult.Cancel);
            panel.Controls.Add(cancel);
            Controls.Add(panel);
            CancelButton = cancel;
        }

        private Button CreateButton(string text, PasteResult result)
        {
            Button button = new Button { Text = text, AutoSize = true, DialogResult = result == PasteResult.Cancel ? DialogResult.Cancel : DialogResult.OK };
            button.Click += (s, e) => Result = result;
            return button;
        }
    }
}
