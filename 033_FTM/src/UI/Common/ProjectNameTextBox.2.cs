/*
 * Text box for a project name that refuses a fixed set of characters (backslash, slash, caret,
 * pipe, double quote, colon, angle brackets, question mark, asterisk, backtick) whether typed or
 * pasted. In both cases it warns with a message box naming the character or the pasted text. Typed
 * keys are filtered in OnKeyPress, and pastes are caught at the window-message level before the
 * base control inserts anything.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;

using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.UI.Common
{
    /// <summary>
    /// This control is used for the project name on the File-&gt;New Project 
    /// dialog. Since this is a filename, we want to stop them from typing 
    /// anything that is not legal in a filename.
    /// </summary>
    [ToolboxItem(false)]
    public class ProjectNameTextBox : LeaveOnEnterTextBox
    {
        /// <summary>
        /// 770 is 0x0302, the same paste message value that RichTextBoxEx uses.
        /// </summary>
        private const int WM_PASTE = 770;
        protected override void WndProc(ref Message m)
        {
            // The whole clipboard text is rejected if any banned character appears in it, and
            // nothing is inserted. A paste with no text on the clipboard is also not passed on, so
            // it inserts nothing.
            if (m.Msg == WM_PASTE)
            {
                if (Clipboard.ContainsText())
                {
                    string text = Clipboard.GetText();
                    if (text.Contains("\\") || text.Contains("/") || text.Contains("^") || text.Contains("|") ||
                        text.Contains("\"") || text.Contains(":") || text.Contains("<") || text.Contains(">") ||
                        text.Contains("?") || text.Contains("*") || text.Contains("`"))
                    {
                        MessageBox.Show(string.Format(GlobalStrings.InvalidCharacter, text),
                            GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                }
            }
            else
                base.WndProc(ref m);
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char keyChar = e.KeyChar;
            if (keyChar == '\\' || keyChar == '/' || keyChar == '^' || keyChar == '|' ||
                keyChar == '\"' || keyChar == ':' || keyChar == '<'  ||  keyChar == '>' ||
                keyChar == '?' || keyChar == '*' || keyChar == '`')
            {
                MessageBox.Show(string.Format(GlobalStrings.InvalidCharacter, keyChar),
                    GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Handled stops the base control from inserting the character after the warning.
                e.Handled = true;
            }
            else
            {
                base.OnKeyPress(e);
            }
        }
    }
}
