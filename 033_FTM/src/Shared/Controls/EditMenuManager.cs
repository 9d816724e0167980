using System;
using System.Windows.Forms;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Puts Cut, Copy, Paste, Delete and Select All at the top of an Edit menu. They act on the
    /// text box (or editable combo box) that has the focus, and their shortcuts work while the menu
    /// belongs to the form. Each opening of the menu enables only what the focused box allows.
    /// </summary>
    public class EditMenuManager
    {
        private ToolStripMenuItem _cut;
        private ToolStripMenuItem _copy;
        private ToolStripMenuItem _paste;
        private ToolStripMenuItem _delete;
        private ToolStripMenuItem _selectAll;

        public void ConnectMenus(ToolStripMenuItem editMenu)
        {
            _cut = new ToolStripMenuItem("Cu&t", null, (s, e) => Focused()?.Cut()) { ShortcutKeys = Keys.Control | Keys.X };
            _copy = new ToolStripMenuItem("&Copy", null, (s, e) => Focused()?.Copy()) { ShortcutKeys = Keys.Control | Keys.C };
            _paste = new ToolStripMenuItem("&Paste", null, (s, e) => Focused()?.Paste()) { ShortcutKeys = Keys.Control | Keys.V };
            _delete = new ToolStripMenuItem("&Delete", null, (s, e) => { TextBoxBase box = Focused(); if (box != null) box.SelectedText = ""; });
            _selectAll = new ToolStripMenuItem("Select &All", null, (s, e) => Focused()?.SelectAll()) { ShortcutKeys = Keys.Control | Keys.A };

            editMenu.DropDownItems.Insert(0, new ToolStripSeparator());
            editMenu.DropDownItems.Insert(0, _selectAll);
            editMenu.DropDownItems.Insert(0, _delete);
            editMenu.DropDownItems.Insert(0, _paste);
            editMenu.DropDownItems.Insert(0, _copy);
            editMenu.DropDownItems.Insert(0, _cut);
            editMenu.DropDownOpening += EditMenu_DropDownOpening;
            // Shortcuts are matched while the menu is closed, so the items are kept enabled then
            // and a command without a focused box does nothing.
            editMenu.DropDownClosed += (s, e) => SetEnabled(true, true, true);
        }

        private void EditMenu_DropDownOpening(object sender, EventArgs e)
        {
            TextBoxBase box = Focused();
            bool hasSelection = box != null && box.SelectionLength > 0;
            bool writable = box != null && !box.ReadOnly;
            SetEnabled(hasSelection, hasSelection && writable, writable && Clipboard.ContainsText());
            _selectAll.Enabled = box != null && box.TextLength > 0;
        }

        private void SetEnabled(bool copy, bool cut, bool paste)
        {
            _copy.Enabled = copy;
            _cut.Enabled = cut;
            _delete.Enabled = cut;
            _paste.Enabled = paste;
            _selectAll.Enabled = true;
        }

        /// <summary>The text box holding the focus in the active form, or null.</summary>
        private static TextBoxBase Focused()
        {
            Control control = Form.ActiveForm;
            ContainerControl container;
            while ((container = control as ContainerControl) != null && container.ActiveControl != null)
            {
                control = container.ActiveControl;
            }
            return control as TextBoxBase;
        }
    }
}
