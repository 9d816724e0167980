using System;
using System.Runtime.InteropServices;

namespace FTM.UI.Common
{
    /// <summary>
    /// GDI calls of this part.
    /// </summary>
    internal static class NativeMethod
    {
        /// <summary>
        /// Frees a GDI object handle (a bitmap from GetHbitmap); false when the handle is not valid.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
