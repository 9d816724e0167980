using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Helpers for WPF content hosted on the WinForms Plan workspace.
    /// </summary>
    internal static class ElementHostHelper
    {
        /// <summary>
        /// The host keeps the cursor the mouse brought in from the WinForms side; setting it back
        /// to the default as the mouse enters lets the hosted element show its own cursor.
        /// </summary>
        public static void FixCursorUpdating(ElementHost host)
        {
            host.MouseEnter += (sender, e) => host.Cursor = Cursors.Default;
        }
    }
}
