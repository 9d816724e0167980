using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using FTM.Shared.Controls;

namespace WindowCustomizer
{
    /// <summary>
    /// Title-bar tweaks for WPF dialogs: owner, no icon, no minimize box, and a flag that lets the
    /// window refuse to close.
    /// </summary>
    public static class WindowHelper
    {
        private const int GWL_STYLE = -16;
        private const int GWL_EXSTYLE = -20;
        private const int WS_MINIMIZEBOX = 0x20000;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const uint WM_SETICON = 0x0080;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_FRAMECHANGED = 0x0020;

        public static readonly DependencyProperty CanCloseProperty =
            DependencyProperty.RegisterAttached("CanClose", typeof(bool), typeof(WindowHelper), new PropertyMetadata(true));

        public static bool GetCanClose(this Window window)
        {
            return (bool)window.GetValue(CanCloseProperty);
        }

        public static void SetCanClose(this Window window, bool value)
        {
            window.SetValue(CanCloseProperty, value);
        }

        public static void SetOwner(this Window window, IntPtr owner)
        {
            DialogHelper.SetOwner(window, owner);
        }

        /// <summary>
        /// Takes the icon off the title bar, now if the window has its handle, else once it gets it.
        /// </summary>
        public static void HideIcon(this Window window)
        {
            WhenHandled(window, hwnd =>
            {
                SetWindowLong(hwnd, GWL_EXSTYLE, GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_DLGMODALFRAME);
                SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
                SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
                SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
            });
        }

        public static void DisableMinimize(this Window window)
        {
            WhenHandled(window, hwnd => SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_MINIMIZEBOX));
        }

        private static void WhenHandled(Window window, Action<IntPtr> apply)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            if (hwnd != IntPtr.Zero)
            {
                apply(hwnd);
                return;
            }

            EventHandler handler = null;
            handler = (s, e) =>
            {
                window.SourceInitialized -= handler;
                apply(new WindowInteropHelper(window).Handle);
            };
            window.SourceInitialized += handler;
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);
    }
}
