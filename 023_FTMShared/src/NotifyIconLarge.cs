using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FTM.Shared
{
    /// <summary>
    /// The window messages a tray icon reports to its window.
    /// </summary>
    public static class NotifyIconWindow
    {
        public enum WM
        {
            CONTEXTMENU = 0x007B
        }
    }

    /// <summary>
    /// A tray icon that can show large (64x64) icons, in the tray and in its balloon tips, which
    /// the Windows Forms NotifyIcon cannot. It reports mouse events to the given window as
    /// message 1040 in the version 4 form: the event in the low word of LParam, the cursor
    /// position in WParam.
    /// </summary>
    public sealed class NotifyIconLarge : IDisposable
    {
        private const int CallbackMessage = 0x0400 + 16; // 1040

        private const int NIM_ADD = 0, NIM_MODIFY = 1, NIM_DELETE = 2, NIM_SETVERSION = 4;
        private const int NIF_MESSAGE = 0x1, NIF_ICON = 0x2, NIF_TIP = 0x4, NIF_INFO = 0x10, NIF_SHOWTIP = 0x80;
        private const int NIIF_USER = 0x4, NIIF_LARGE_ICON = 0x20;
        private const int NOTIFYICON_VERSION_4 = 4;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NOTIFYICONDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public int uID;
            public int uFlags;
            public int uCallbackMessage;
            public IntPtr hIcon;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string szTip;
            public int dwState;
            public int dwStateMask;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string szInfo;
            public int uVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string szInfoTitle;
            public int dwInfoFlags;
            public Guid guidItem;
            public IntPtr hBalloonIcon;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern bool Shell_NotifyIcon(int dwMessage, ref NOTIFYICONDATA lpData);

        private readonly IntPtr _windowHandle;
        private bool _disposed;

        public NotifyIconLarge(IntPtr windowHandle, IntPtr iconHandle, string toolTip)
        {
            _windowHandle = windowHandle;
            NOTIFYICONDATA data = CreateData(NIF_MESSAGE | NIF_ICON | NIF_TIP | NIF_SHOWTIP);
            data.uCallbackMessage = CallbackMessage;
            data.hIcon = iconHandle;
            data.szTip = toolTip;
            Shell_NotifyIcon(NIM_ADD, ref data);

            data.uVersion = NOTIFYICON_VERSION_4;
            Shell_NotifyIcon(NIM_SETVERSION, ref data);
        }

        public void UpdateIcon(IntPtr iconHandle, string toolTip)
        {
            NOTIFYICONDATA data = CreateData(NIF_ICON | NIF_TIP | NIF_SHOWTIP);
            data.hIcon = iconHandle;
            data.szTip = toolTip;
            Shell_NotifyIcon(NIM_MODIFY, ref data);
        }

        /// <summary>
        /// Shows a balloon with the given large icon; the timeout is kept for the older shells
        /// that still honour it.
        /// </summary>
        public void ShowBalloonTip(int timeout, string title, string text, ToolTipIcon toolTipIcon, IntPtr balloonIconHandle)
        {
            NOTIFYICONDATA data = CreateData(NIF_INFO);
            data.uVersion = timeout;
            data.szInfoTitle = title;
            data.szInfo = text;
            data.dwInfoFlags = balloonIconHandle != IntPtr.Zero ? NIIF_USER | NIIF_LARGE_ICON : (int)toolTipIcon;
            data.hBalloonIcon = balloonIconHandle;
            Shell_NotifyIcon(NIM_MODIFY, ref data);
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            NOTIFYICONDATA data = CreateData(0);
            Shell_NotifyIcon(NIM_DELETE, ref data);
        }

        private NOTIFYICONDATA CreateData(int flags)
        {
            return new NOTIFYICONDATA
            {
                cbSize = Marshal.SizeOf(typeof(NOTIFYICONDATA)),
                hWnd = _windowHandle,
                uID = 1,
                uFlags = flags
            };
        }
    }
}
