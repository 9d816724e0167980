/*
 * A WinForms text box that pops up a suggestion list under the caret when the open-bracket key is
 * released with Shift held. The list control is created with the box, added to the box's parent,
 * and given a reference back to the box. The box's public Suggestion* methods insert, finish or
 * cancel a choice. The bracket just typed stays selected, so the chosen suggestion replaces it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace FTM.UI.Common.CustomFactSentenceTextEditor
{
    public class SuggestionTextBox : TextBox
    {
         protected SuggestionListControl suggestionListControl = new SuggestionListControl();

        /// <summary>
        /// Parent must already be set here. The list becomes a sibling of the box in the parent, so
        /// its position is in parent coordinates.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();
            suggestionListControl.Visible = false;
            this.Parent.Controls.Add(suggestionListControl);
            suggestionListControl.Location = new Point(this.Bounds.Left, this.Bounds.Bottom);
            suggestionListControl.SuggestionTextBox = this;
        }

        public object DataSource
        {
            set
            {
                suggestionListControl.DataSource = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (suggestionListControl != null)
            {
                suggestionListControl = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            KeyEventArgs eventArgs = (KeyEventArgs)e;
            if ((eventArgs.KeyCode & Keys.OemOpenBrackets) == Keys.OemOpenBrackets
                                     && (eventArgs.Modifiers & Keys.Shift) == Keys.Shift)
            {
                // Steps back over the character just typed and selects it, so SuggestionUpdate
                // replaces it instead of inserting after it.
                this.SelectionStart--;
                this.SelectionLength = 1;
                PositionAndShowSuggestionControl();
            }
        }

        private void PositionAndShowSuggestionControl()
        {
            Point p = this.GetPositionFromCharIndex(this.SelectionStart);
            // Converts the caret position to parent coordinates, one line plus two pixels below
            // the caret. If the list's right edge passes the box's right edge, the list slides
            // left by the overflow: a right edge of 320 against 300 moves it 20 pixels left.
            p.Y = p.Y + (this.Bounds.Top + this.FontHeight + 2);
            p.X = p.X + this.Bounds.Left;
            suggestionListControl.Location = p;
            int xRight = suggestionListControl.Bounds.Right;
            if (xRight > this.Bounds.Right)
            {
                int adjustment = xRight - this.Bounds.Right;
                p.X -= adjustment;
                suggestionListControl.Location = p;
            }
            suggestionListControl.Show();
            suggestionListControl.BringToFront();
            suggestionListControl.Focus();
        }

        public void SuggestionComplete(string suggestion)
        {
            suggestionListControl.Hide();
            this.Focus();
            SuggestionUpdate(suggestion);
            this.SelectionLength = 0;
            if (string.IsNullOrEmpty(suggestion))
            {
                this.SelectionStart = this.Text.Length;
            }
            else
            {
                // SuggestionUpdate leaves the caret at the start of the inserted text. Adding the
                // suggestion's length puts the caret just after it, clamped to the text length.
                int newSelectionStart = Math.Min(this.SelectionStart + suggestion.Length, this.Text.Length);
                this.SelectionStart = newSelectionStart;
            }
        }

        public void SuggestionCancelled()
        {
            suggestionListControl.Hide();
            this.Focus();
        }

        public void SuggestionUpdate(string suggestion)
        {
            int caretIndex = this.SelectionStart;
            if (this.SelectionLength > 0)
            {
                this.SelectedText = this.SelectedText.Replace(this.SelectedText, suggestion);
            }
            else
            {
                this.Text = this.Text.Insert(this.SelectionStart, suggestion);
            }
            // Setting Text resets the caret, so the index is saved first. Selecting the inserted
            // text lets the next update overwrite it: "{" selected at 8 and replaced by "[Place]"
            // leaves start 8, length 7.
            this.SelectionStart = caretIndex;
            this.SelectionLength = suggestion.Length;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            if (suggestionListControl != null)
            {
                // Covers focus coming back by any other route while the list is still shown.
                // SuggestionComplete and SuggestionCancelled hide the list before refocusing, so
                // they skip this reset.
                if (suggestionListControl.Visible)
                {
                    suggestionListControl.Resest();
                    suggestionListControl.Hide();
                }
            }
            base.OnGotFocus(e);
        }
    }
}
