/*
 * Maps a PixelDepth value to the matching GDI+ PixelFormat; any depth other than the three handled
 * cases returns Undefined.
 */
using System;
using System.Drawing.Imaging;

namespace FTM.Charting.Shared.Utilities
{
    public static class PixelDepthUtil
    {
        public static PixelFormat Convert(PixelDepth pixelDepth)
        {
            var pixelFormat = PixelFormat.Undefined;

            switch (pixelDepth)
            {
                case PixelDepth.BPP_16:
                    pixelFormat = PixelFormat.Format16bppRgb555;
                    break;

                case PixelDepth.BPP_24:
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;

                // 32-bit depth maps to a format with an alpha channel, while 16-bit maps to 5-5-5
                // RGB.
                case PixelDepth.BPP_32:
                    pixelFormat = PixelFormat.Format32bppArgb;
                    break;
            }

            return pixelFormat;
        }
    }
}
