using System;
using System.Windows.Forms;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog
{
    /// <summary>
    /// Wraps a native window handle so it can own WinForms dialogs
    /// </summary>
    internal class Win32Window : IWin32Window
    {
        /// <summary>
        /// Lets a raw window handle, such as OwnerHandle, act as owner for WinForms ShowDialog
        /// calls.
        /// </summary>
        public Win32Window(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
