namespace FTM.UI.Common
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Windows calls of the clipboard viewer: passing a clipboard message on to the next window of
    /// the viewer chain.
    /// </summary>
    internal static class Win32
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
