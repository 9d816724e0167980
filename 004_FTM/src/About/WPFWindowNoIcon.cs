/*
 * Window base that strips the title-bar icon through Win32 calls once its native handle exists,
 * and offers a helper that gives a new window a native owner handle. Its closing handler cancels
 * and hides instead of closing, and subclasses can override it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows;

namespace FTM.About
{
    public class WpfWindowNoIcon : Window
    {
        [DllImport("user32.dll")]
        static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

        [DllImport("user32.dll")]
        static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        const int GWL_EXSTYLE = -20;
        const int WS_EX_DLGMODALFRAME = 0x0001;
        const int SWP_NOSIZE = 0x0001;
        const int SWP_NOMOVE = 0x0002;
        const int SWP_NOZORDER = 0x0004;
        const int SWP_FRAMECHANGED = 0x0020;
        const uint WM_SETICON = 0x0080;

        const int GWL_STYLE = -16;
        const uint WS_SYSMENU = 0x80000;


        /// <summary>
        /// Runs after the HWND is created, which the Win32 calls need; before then the interop
        /// handle is zero.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            var hwnd = new WindowInteropHelper(this).Handle;
            var extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);
            // SWP_FRAMECHANGED makes Windows recompute the frame so the new extended style takes
            // effect; the other flags keep the size, position and z-order.
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_FRAMECHANGED);
            // Clearing both the large icon (wParam 1) and the small icon (wParam 0) with a null
            // handle removes the title-bar icon.
            SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
            SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
        }

        public static T CreateWithOwnerHandle<T>(IntPtr ownerHandle) where T : Window, new()
        {
            var objAboutMain = new T();
            var wiAboutMain = new WindowInteropHelper(objAboutMain);
            // Sets the owner as a native handle, so the owner can be a window that is not a WPF
            // Window.
            wiAboutMain.Owner = ownerHandle;
            return objAboutMain;
        }

        protected virtual void Window_OnClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
        
    }
}
