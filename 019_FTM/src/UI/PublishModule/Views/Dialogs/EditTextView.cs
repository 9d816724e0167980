using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Shared;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    /// <summary>
    /// Edits the text of a text box on a chart; ResultText is the edited text.
    /// </summary>
    public class EditTextView : Form
    {
        readonly TextBox textBox = new TextBox();

        public EditTextView(BasicTextAnywhereView textView)
        {
            Text = GlobalStrings.Edit;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Width = 400;
            Height = 300;

            textBox.Multiline = true;
            textBox.AcceptsReturn = true;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.Dock = DockStyle.Fill;
            textBox.Text = textView.Text;

            Button okButton = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancelButton = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            CancelButton = cancelButton;

            Controls.Add(textBox);
            Controls.Add(buttons);
        }

        /// <summary>
        /// The text as the user left it.
        /// </summary>
        public string ResultText
        {
            get { return textBox.Text; }
        }
    }
}
