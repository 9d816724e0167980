using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.Common.CustomFactSentenceTextEditor
{
    /// <summary>
    /// The drop-down of a SuggestionTextBox: a type-ahead list of the sentence placeholders. What is
    /// typed or picked in the list is passed back to the text box.
    /// </summary>
    [ToolboxItem(false)]
    public class SuggestionListControl : UserControl
    {
        private readonly SuggestionTypeAheadListBox listBox = new SuggestionTypeAheadListBox();

        public SuggestionListControl()
        {
            listBox.Dock = DockStyle.Fill;
            listBox.IntegralHeight = false;
            listBox.SuggestionListControl = this;
            Controls.Add(listBox);
            Size = new Size(200, 120);
            BorderStyle = BorderStyle.FixedSingle;
        }

        public SuggestionTextBox SuggestionTextBox { get; set; }

        public object DataSource
        {
            set { listBox.DataSource = value; }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            listBox.Focus();
        }

        /// <summary>
        /// Clears what was typed in the list.
        /// </summary>
        public void Resest()
        {
            listBox.Reset();
        }

        public void SuggestionComplete(string suggestion)
        {
            SuggestionTextBox?.SuggestionComplete(suggestion);
        }

        public void SuggestionCancelled()
        {
            SuggestionTextBox?.SuggestionCancelled();
        }

        public void SuggestionUpdate(string suggestion)
        {
            SuggestionTextBox?.SuggestionUpdate(suggestion);
        }
    }
}
