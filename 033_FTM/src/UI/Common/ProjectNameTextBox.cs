/*
 * Text box for project names that rejects eleven characters (backslash, slash, caret, pipe, double
 * quote, colon, both angle brackets, question mark, asterisk and backtick), whether typed or
 * pasted, and warns with a message box each time.
 */
using FTM.Shared;
using FTM.Shared.Controls;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class ProjectNameTextBox : TextBoxEx
    {
        /// <summary>
        /// One forbidden character cancels the whole paste: returning true without calling base
        /// drops the clipboard text, and the warning quotes the full text. A clipboard without text
        /// goes straight to base.
        /// </summary>
        protected override bool WmPaste(ref Message m)
        {
            if (Clipboard.ContainsText())
            {
                string sClipText = Clipboard.GetText();

                if (sClipText.Contains(@"\") ||
                    sClipText.Contains("/") ||
                    sClipText.Contains("^") ||
                    sClipText.Contains("|") ||
                    sClipText.Contains("\"") ||
                    sClipText.Contains(":") ||
                    sClipText.Contains("<") ||
                    sClipText.Contains(">") ||
                    sClipText.Contains("?") ||
                    sClipText.Contains("*") ||
                    sClipText.Contains("`"))
                {
                    string sMessage = string.Format(GlobalStrings.InvalidCharacter, sClipText);
                    MessageBox.Show(sMessage, GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return true;
                }
            }

            // If there's nothing that's not allowed in the clipboard, call the base implementation.
            return base.WmPaste(ref m);
        }

        /// <summary>
        /// Marking the event handled and skipping base stops the character from being inserted;
        /// pasted text is checked separately in WmPaste.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char keyPressed = e.KeyChar;
            if (keyPressed == '\\' ||
                keyPressed == '/' ||
                keyPressed == '^' ||
                keyPressed == '|' ||
                keyPressed == '"' ||
                keyPressed == ':' ||
                keyPressed == '<' ||
                keyPressed == '>' ||
                keyPressed == '?' ||
                keyPressed == '*' ||
                keyPressed == '`')
            {
                string sMessage = string.Format(GlobalStrings.InvalidCharacter, keyPressed);
                MessageBox.Show(sMessage, GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                e.Handled = true;
            }
            else
            {
                base.OnKeyPress(e);
            }
        }

    }
}
