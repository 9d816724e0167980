/*
 * Implements keyboard type-ahead for a list of suggestions that begin with "{". The list handles
 * character messages itself: it builds up the typed text, reports it to the attached
 * SuggestionListControl, and selects the first item that starts with that text, ignoring case.
 * Backspace, Escape, Enter and a closing "}" either commit the selected item or cancel the
 * suggestion. Two buffers are kept in step: one holds the text as typed and the other a lowercase
 * copy used for matching.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace FTM.UI.Common.CustomFactSentenceTextEditor
{
    public class SuggestionTypeAheadListBox : ListBox
    {
        #region Member Variables
        /// <summary>
        /// Lowercase copy of the input; it is used only for prefix matching, so item lookup ignores
        /// case.
        /// </summary>
        private StringBuilder recievedCharacters = new StringBuilder();
        /// <summary>
        /// Text with its original case; this is what SuggestionUpdate receives.
        /// </summary>
        private StringBuilder typedCharacters = new StringBuilder();
        private SuggestionListControl suggestionListControl;

        #endregion

        #region Public Properites
        /// <summary>
        /// Set-only. While it is null, every callback is skipped but the selection still follows
        /// the typing.
        /// </summary>
        public SuggestionListControl SuggestionListControl
        {
            set { suggestionListControl = value; }
        }
        #endregion

        #region Overidden Methods
        // "Sets Focus" of list box accordingly
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            // When hidden, both buffers are emptied. When shown, they restart at "{", so the first
            // item starting with "{" is preselected.
            if (!Visible)
            {
                Reset();
            }
            else
            {
                ResetStrings();
                SelectFirstMatchingItem(this.recievedCharacters.ToString());
            }
        }

        #endregion

        #region Private Methods
        private void AddCharacter(char c)
        {
            this.typedCharacters.Append(c);
            this.recievedCharacters.Append(char.ToLower(c));
        }

        /// <summary>
        /// Removes the last character from both buffers. If that empties the typed text, for
        /// example by deleting the lone leading "{", the suggestion is cancelled.
        /// </summary>
        private void DeleteLastCharacter()
        {
            if (this.typedCharacters.Length > 0)
            {
                this.typedCharacters.Length--;
            }

            if (this.recievedCharacters.Length > 0)
            {
                this.recievedCharacters.Length--;
            }

            if (typedCharacters.Length == 0)
            {
                if (suggestionListControl != null)
                {
                    suggestionListControl.SuggestionCancelled();
                }
            }
        }

        /// <summary>
        /// Both buffers restart at "{". Typing "Na" then gives "{Na" and "{na", and "{na" matches
        /// an item such as "{Name}".
        /// </summary>
        private void ResetStrings()
        {
            ClearStrings();
            this.typedCharacters.Append("{");
            this.recievedCharacters.Append("{");
        }

        private void ClearStrings()
        {
            this.typedCharacters.Clear();
            this.recievedCharacters.Clear();
        }

        /// <summary>
        /// Commits the selected item, or cancels if none is selected, then restarts the buffers for
        /// the next suggestion.
        /// </summary>
        private void OnEnter()
        {
            if (suggestionListControl != null && this.SelectedIndex != -1)
            {
                suggestionListControl.SuggestionComplete(this.Items[this.SelectedIndex].ToString());
            }
            else
            {
                SuggestionCancelled();
            }

            ResetStrings();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Unlike OnEnter, this reports nothing when no item is selected; the buffers are reset in
        /// either case.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (suggestionListControl != null && this.SelectedIndex != -1)
            {
                suggestionListControl.SuggestionComplete(this.Items[this.SelectedIndex].ToString());
            }

            ResetStrings();
        }

        /// <summary>
        /// Only the lowercase buffer is cleared, so the next UpdateSelection removes the selection
        /// while the typed text is kept.
        /// </summary>
        private void OnEscape()
        {
            SuggestionCancelled();
            this.recievedCharacters.Length = 0;
        }

        private void SuggestionCancelled()
        {
            if (suggestionListControl != null)
            {
                suggestionListControl.SuggestionCancelled();
            }
        }

        /// <summary>
        /// WM_CHAR (258) is handled here and never passed to the base, so the ListBox's built-in
        /// type-ahead never runs.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 258)
            {
                // Any exception raised while handling a character is swallowed, which drops that
                // keystroke.
                try
                {
                    char keyChar = (char)m.WParam.ToInt32();

                    if (keyChar == 27)
                    {
                        OnEscape();
                    }
                    else if (keyChar == 8)
                    {
                        DeleteLastCharacter();
                        UpdateSuggestion();
                        UpdateSelection();
                    }
                    else if (keyChar == '}')
                    {
                        // The closing brace is added and matched first, so OnEnter commits the
                        // item that matches the full text, such as "{name}".
                        AddCharacter(keyChar);
                        UpdateSuggestion();
                        UpdateSelection();

                        OnEnter();
                    }
                    else if (char.IsLetterOrDigit(keyChar) || char.IsPunctuation(keyChar))
                    {
                        AddCharacter(keyChar);

                        UpdateSuggestion();
                        UpdateSelection();
                    }
                    else if (keyChar == 13)
                    {
                        OnEnter();
                    }
                }
                catch
                {
                }

            }
            else
            {
                base.WndProc(ref m);
            }
        }


        #endregion

        private void UpdateSuggestion()
        {
            if (suggestionListControl != null && typedCharacters.Length != 0)
            {
                this.suggestionListControl.SuggestionUpdate(typedCharacters.ToString());
            }
        }

        private void UpdateSelection()
        {
            // An empty lowercase buffer, for example after Escape, clears the selection.
            if (this.recievedCharacters.Length > 0)
            {
                this.SelectFirstMatchingItem(this.recievedCharacters.ToString());
            }
            else
            {
                this.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// selectionText is compared as given against lowercased items, so callers pass the
        /// lowercase buffer. SelectedIndex is written only when it changes.
        /// </summary>
        private void SelectFirstMatchingItem(string selectionText)
        {
            bool foundMatch = false;

            for (int i = 0; i < this.Items.Count; i++)
            {
                string item = this.Items[i].ToString();
                if (item.ToLower().StartsWith(selectionText))
                {
                    if (i != this.SelectedIndex)
                    {
                        this.SelectedIndex = i;
                    }

                    foundMatch = true;
                    break;
                }
            }

            if (!foundMatch)
            {
                this.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Empties both buffers without the leading "{".
        /// </summary>
        public void Reset()
        {
            ClearStrings();
        }
    }
}
