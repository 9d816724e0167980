// Stand-in for the OpenCV wrapper the photo tools call: opencvManaged's inpainting kinds and the
// WPF bridge in FTM.Shared.Controls.OpenCV (Library, InvokeBridge). Inpainting is handed on to
// OpenCvSharp's Cv2.Inpaint, which loads OpenCV's native library on first use.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using OpenCvSharp;

namespace opencvManaged
{
    public enum InpaintType
    {
        /// <summary>Navier-Stokes based inpainting.</summary>
        NS,
        /// <summary>Telea's fast marching method.</summary>
        Telea
    }
}

namespace FTM.Shared.Controls.OpenCV
{
    using opencvManaged;

    public static class Library
    {
        /// <summary>
        /// The wrapper's modules need no set-up here: OpenCvSharp loads OpenCV when first called.
        /// </summary>
        public static void InitObjectDetectorModules()
        {
        }
    }

    public static class InvokeBridge
    {
        /// <summary>
        /// Fills the pixels of source that are non-zero in the Gray8 mask from their surroundings
        /// within radius pixels; returns a 32-bit BGRA bitmap of the same size (alpha opaque).
        /// </summary>
        public static BitmapSource Inpaint(BitmapSource source, BitmapSource mask, int radius, InpaintType act)
        {
            int width = source.PixelWidth, height = source.PixelHeight;
            using (var bgra = ToMat(new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0), MatType.CV_8UC4))
            using (var maskMat = ToMat(new FormatConvertedBitmap(mask, PixelFormats.Gray8, null, 0), MatType.CV_8UC1))
            using (var bgr = new Mat())
            using (var filled = new Mat())
            using (var result = new Mat())
            {
                Cv2.CvtColor(bgra, bgr, ColorConversionCodes.BGRA2BGR);
                Cv2.Inpaint(bgr, maskMat, filled, radius, act == InpaintType.Telea ? InpaintTypes.Telea : InpaintTypes.NS);
                Cv2.CvtColor(filled, result, ColorConversionCodes.BGR2BGRA);
                var bitmap = new WriteableBitmap(width, height, source.DpiX, source.DpiY, PixelFormats.Bgra32, null);
                bitmap.WritePixels(new Int32Rect(0, 0, width, height), result.Data, (int)(result.Step() * height), (int)result.Step());
                return bitmap;
            }
        }

        private static Mat ToMat(BitmapSource bitmap, MatType type)
        {
            var mat = new Mat(bitmap.PixelHeight, bitmap.PixelWidth, type);
            bitmap.CopyPixels(Int32Rect.Empty, mat.Data, (int)(mat.Step() * mat.Rows), (int)mat.Step());
            return mat;
        }
    }
}
