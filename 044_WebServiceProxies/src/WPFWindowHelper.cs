/*
 * Removes a WPF window's title-bar icon through Win32. It adds the dialog modal frame extended
 * style and forces the frame to be recalculated so the style applies. It then clears both the big
 * and small icons with WM_SETICON. It needs the window's HWND to exist, as it does after
 * OnSourceInitialized, and any exception is swallowed.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
namespace WebServiceProxies
{
    public static class WPFWindowHelper
    {
        #region Fields (2) 

        private const int GWL_EXSTYLE = (-20);
        private const uint WM_SETICON = 0x0080;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);
        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hwnd, UInt32 msg, IntPtr wParam, IntPtr lParam);
        #endregion Fields 

        #region Methods (2) 

        // Public Methods (1) 

        public static void RemoveIcon(Window wpfc)
        {
            try
            {
                IntPtr hwnd = new WindowInteropHelper(wpfc).Handle;
                // OR-ing keeps the window's existing extended style bits and only adds the modal
                // frame.
                SetWindowLong(hwnd, GWL_EXSTYLE, GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_DLGMODALFRAME);
                // SWP_FRAMECHANGED makes the new style take effect. The other flags keep position,
                // size and Z order unchanged.
                SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
                // A wParam of 1 selects the big icon and 0 the small one. A zero lParam clears
                // each.
                SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
                SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception)
            {
               
            }
        }

        #endregion Methods 
    }
}
