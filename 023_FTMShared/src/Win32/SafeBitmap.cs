/*
 * Typed GDI bitmap handle returned by CreateDIBSection; release follows the SafeGdiObj rules.
 */
using System;

namespace FTM.Shared.Win32
{
    public sealed class SafeBitmap : SafeGdiObj
    {
        public SafeBitmap()
        { }

        public SafeBitmap(IntPtr hBitmap, bool ownsHandle)
            : base(hBitmap, ownsHandle)
        { }
    }
}
