/*
 * Typed GDI region handle returned by CreateRectRgn; release follows the SafeGdiObj rules.
 */
using System;

namespace FTM.Shared.Win32
{
    public sealed class SafeRegion : SafeGdiObj
    {
        public SafeRegion()
        { }

        public SafeRegion(IntPtr hRegion, bool ownsHandle)
            : base(hRegion, ownsHandle)
        { }
    }
}
