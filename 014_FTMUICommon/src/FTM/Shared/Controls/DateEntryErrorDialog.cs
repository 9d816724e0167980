using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Tells why a typed date is wrong and lets the user correct the text (OK), keep it as typed
    /// (Ignore, where allowed) or drop the change (Cancel).
    /// </summary>
    public class DateEntryErrorDialog : Form
    {
        private readonly TextBox _text = new TextBox { Dock = DockStyle.Top };
        private readonly Button _ignore = new Button { Text = GlobalStrings.Ignore, DialogResult = DialogResult.Ignore };

        public DateEntryErrorDialog(IDate date, string text, string error, string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 120);
            _text.Text = text ?? date?.ToString() ?? string.Empty;
            var ok = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.AddRange(new Control[] { cancel, _ignore, ok });
            Controls.Add(new Label { Text = error, Dock = DockStyle.Fill });
            Controls.Add(_text);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool AllowIgnore
        {
            get { return _ignore.Visible; }
            set { _ignore.Visible = value; }
        }

        /// <summary>
        /// The date text as the dialog was left.
        /// </summary>
        public string DateRawText
        {
            get { return _text.Text; }
        }
    }
}
