/*
 * Packs a color into a Win32 COLORREF value: red in the low byte, then green, then blue, with
 * alpha dropped.
 */
using System;
using System.Drawing;

namespace FTM.Shared.Controls
{
    public static class ColorConvert
    {
        public static UInt32 ToWin32(Color color)
        {
            return (uint)color.R | ((uint)color.G << 8) | ((uint)color.B << 16);
        }
    }
}
