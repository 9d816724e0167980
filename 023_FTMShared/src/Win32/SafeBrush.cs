/*
 * Typed GDI brush handle returned by CreateSolidBrush; release follows the SafeGdiObj rules.
 */
using System;

namespace FTM.Shared.Win32
{
    public sealed class SafeBrush : SafeGdiObj
    {
        public SafeBrush()
        { }

        public SafeBrush(IntPtr hBrush, bool ownsHandle)
            : base(hBrush, ownsHandle)
        { }
    }
}
