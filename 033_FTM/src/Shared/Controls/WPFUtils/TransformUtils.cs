using System;
using System.Drawing;

namespace FTM.Shared.Controls.WPFUtils
{
    /// <summary>
    /// Conversions between device pixels, WPF device-independent units (1/96 inch) and points
    /// (1/72 inch).
    /// </summary>
    public static class TransformUtils
    {
        public const double DipsPerInch = 96.0;
        public const double PointsPerInch = 72.0;

        /// <summary>
        /// The screen's horizontal and vertical DPI.
        /// </summary>
        public static Tuple<double, double> GetDPI()
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return Tuple.Create((double)graphics.DpiX, (double)graphics.DpiY);
            }
        }

        /// <summary>
        /// 150 pixels at 144 DPI are 100 DIPs.
        /// </summary>
        public static double PixelToDip(double pixels, double dpi)
        {
            return pixels * DipsPerInch / dpi;
        }

        /// <summary>
        /// 96 x 96 DIPs are 72 x 72 points.
        /// </summary>
        public static (double width, double height) DipToPoints(double width, double height)
        {
            return (width * PointsPerInch / DipsPerInch, height * PointsPerInch / DipsPerInch);
        }
    }
}
