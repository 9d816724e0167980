/*
 * Creates a borderless, topmost, transparent overlay window that is not activated when shown, has
 * no taskbar button and ignores hit testing. Once the native handle exists, it adds the
 * transparent and topmost extended styles, so mouse input passes through the window to whatever
 * lies below.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace FTM.Shared.Controls.WPFControls
{
    public class TransparentWindow : Window
    {
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TRANSPARENT = 0x20;
        private const int WS_EX_TOPMOST = 0x8;

        public TransparentWindow()
        {
            Topmost = true;
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            this.IsHitTestVisible = false;
            ShowActivated = false;
            ShowInTaskbar = false;
            this.FocusVisualStyle = null;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            var interopObject = new WindowInteropHelper(this);
            var handleStart = HwndSource.FromHwnd(interopObject.Handle);
            var windowLong = Win32API.GetWindowLong(handleStart.Handle, GWL_EXSTYLE);
            // The OR keeps every extended style already set and adds the two flags.
            Win32API.SetWindowLong(handleStart.Handle, GWL_EXSTYLE,
                windowLong | WS_EX_TRANSPARENT | WS_EX_TOPMOST);
        }
    }    
}
