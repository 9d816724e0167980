using System;
using System.Runtime.InteropServices;

namespace FTM.Shared
{
    /// <summary>
    /// Window calls of user32 used by the help utility and the dialogs.
    /// </summary>
    public static class Win32Utils
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;
        private const uint SC_CLOSE = 0xF060;
        private const uint MF_BYCOMMAND = 0x0;
        private const uint MF_ENABLED = 0x0;
        private const uint MF_GRAYED = 0x1;

        /// <summary>
        /// The window of the compiled help viewer ("HH Parent" class), or IntPtr.Zero.
        /// </summary>
        public static IntPtr FindHelpWindow()
        {
            return FindWindow("HH Parent", null);
        }

        /// <summary>
        /// Takes the system menu, and with it the close button, off the window's title bar.
        /// </summary>
        public static void RemoveCloseButton(IntPtr hWnd)
        {
            SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        public static void EnableCloseButtonInTitleBar(IntPtr hWnd, bool enabled)
        {
            IntPtr hMenu = GetSystemMenu(hWnd, false);
            if (hMenu != IntPtr.Zero)
                EnableMenuItem(hMenu, SC_CLOSE, MF_BYCOMMAND | (enabled ? MF_ENABLED : MF_GRAYED));
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int index, int newLong);

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool revert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint idEnableItem, uint enable);
    }
}
