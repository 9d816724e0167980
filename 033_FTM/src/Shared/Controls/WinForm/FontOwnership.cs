using System.Drawing;
using System.Windows.Forms;

namespace FTM.Shared.Controls.WinForm
{
    /// <summary>
    /// Tells whether a control or tool strip item has a font of its own rather than the one it
    /// inherits (its parent's or owner's, else the default or menu font).
    /// </summary>
    public static class FontOwnership
    {
        public static bool HasOwnFont(this Control control)
        {
            var inherited = control.Parent?.Font ?? Control.DefaultFont;
            return !control.Font.Equals(inherited);
        }

        public static bool HasOwnFont(this ToolStripItem toolStripItem)
        {
            var inherited = toolStripItem.Owner?.Font ?? SystemFonts.MenuFont;
            return !toolStripItem.Font.Equals(inherited);
        }
    }
}
