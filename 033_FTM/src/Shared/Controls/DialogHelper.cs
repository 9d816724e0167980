using System;
using System.Windows.Forms;
using System.Windows.Interop;
using Microsoft.Win32;

namespace FTM.Shared.Controls
{
    public static class DialogHelper
    {
        public static void SetOwner(System.Windows.Window targetWindow, IntPtr owner)
        {
            //If no owner has been specified, use the first open form in the application
            if (owner == IntPtr.Zero)
            {
                var activeForm = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                owner = activeForm?.Handle ?? IntPtr.Zero;
            }

            WindowInteropHelper helper = new WindowInteropHelper(targetWindow);
            // The WPF window needs a handle before its owner can be set through the interop
            // helper.
            helper.EnsureHandle();
            helper.Owner = owner;
        }
    }
}
