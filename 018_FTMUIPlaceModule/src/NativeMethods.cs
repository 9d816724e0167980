using System;
using System.Runtime.InteropServices;

namespace FTM.UI.PlaceModule
{
    /// <summary>
    /// The GDI calls of the places views: a bitmap handle made for a WPF image is freed here.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);
    }
}
