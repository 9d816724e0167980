/*
 * Implements a dust-and-scratch brush that repairs the area under the pointer with OpenCV
 * inpainting. On each capture or draw event, Paint copies the brush-sized rectangle into its own
 * bitmap and builds a grey mask with a white disc. It then runs the Telea inpaint with radius 3 on
 * that copy. It saves the original pixels as an undo frame and writes the result back into the
 * shared Bitmap. Releasing the mouse forces a full garbage collection.
 */
using FTM.Shared.Controls.OpenCV;
using opencvManaged;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RestorePhotoLibrary.ViewModel.FlawFixTools
{
    /// <summary>
    /// Класс инструмента "Царапины и пылинки"
    /// </summary>
    class DustAndScratchByInpaintTool : FlawFixToolBase
    {  
        /// <summary>
        /// Runs once, before the first instance is used, so the native detector modules are ready
        /// before any Inpaint call.
        /// </summary>
        static DustAndScratchByInpaintTool()
        {
            Library.InitObjectDetectorModules();
        }

        protected override void OnCapture(Point point)
        {
            Paint(point);
        }

        protected override void OnDraw(Point point)
        {
            Paint(point);
        }

        protected override void OnRelease(Point point)
        {
            CleanUp();
        }

        unsafe private void Paint(Point point)
        {
            // A rectangle with no area ends the step without touching the bitmap or the undo
            // stack.
            var inpaintRect = CreateValidatedBrushRect((int)point.X, (int)point.Y,BrushSize);
            if (!inpaintRect.HasArea)
            {
                return;
            }

            var sourceBitmap = CopyRectFromBitmap(Bitmap, inpaintRect);
            var inpaintMask = CreateMask(sourceBitmap.PixelWidth, sourceBitmap.PixelHeight, sourceBitmap.DpiX, sourceBitmap.DpiY);

            var resultBitmap = InvokeBridge.Inpaint(sourceBitmap, inpaintMask, radius: 3, act: InpaintType.Telea);
            
            if (resultBitmap != null)
            {
                // The buffer size assumes 4 bytes per pixel, e.g. a 20×20 rectangle needs 1600
                // bytes.
                var byteLength = inpaintRect.Width * inpaintRect.Height * 4;
                var ptr = Marshal.AllocHGlobal(byteLength);

                PixelFormat format = Bitmap.Format;
                
                // The current pixels are read into the buffer and pushed as an undo frame before
                // the same buffer is reused to carry the inpainted result.
                Bitmap.CopyPixels(inpaintRect, ptr, byteLength, inpaintRect.Width * 4);

                UndoAction.PushFrame(new DrawingUndoData(inpaintRect, (byte*)ptr, byteLength));

                resultBitmap.CopyPixels(new Int32Rect(0, 0, inpaintRect.Width, inpaintRect.Height), ptr, byteLength, inpaintRect.Width * 4);

                Bitmap.WritePixels(inpaintRect, ptr, byteLength, inpaintRect.Width * 4);
                
                // The unmanaged buffer is freed only on this path; when Inpaint returns null,
                // nothing is allocated.
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Очищает промежуточные буфера после выполнения каждого штриха. 
        /// </summary>
        private void CleanUp()
        {
            // Forces a blocking collection of all generations after each stroke.
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true);
        }

        private WriteableBitmap CopyRectFromBitmap(WriteableBitmap sourceBitmap, Int32Rect sourceRect)
        {
            // The stride is width times bytes per pixel, e.g. 20 pixels of a 32-bit format give 80
            // bytes per row and 1600 bytes in all.
            int bytesPerPixel = sourceBitmap.Format.BitsPerPixel / 8;
            int rectStride = sourceRect.Width * bytesPerPixel;           
            
            byte[] rectData = new byte[rectStride * sourceRect.Height];

            sourceBitmap.CopyPixels(sourceRect, rectData, rectStride, 0);

            WriteableBitmap resultBitmap = new WriteableBitmap(sourceRect.Width, sourceRect.Height, sourceBitmap.DpiX, 
                sourceBitmap.DpiY,
                sourceBitmap.Format, 
                null);
            
            resultBitmap.WritePixels(new Int32Rect(0,0,sourceRect.Width,sourceRect.Height), rectData, rectStride, 0);
            
            return resultBitmap;
        }

        /// <summary>
        /// The mask is black with a centred white disc of diameter width − 8, which leaves about 4
        /// pixels of black margin on each side. For width 30, the radius is 22 and the ellipse
        /// radius is 11 around x = 15, so the disc spans 4..26. Non-zero mask pixels mark what the
        /// inpaint step fills. A width of 1 or less uses a radius of 2 instead.
        /// </summary>
        public WriteableBitmap CreateMask (int width, int height, double dpiX, double dpiY)
        {
            int radius = width - 8;
            if (width <= 1)
            {
                radius = 2; 
            }
            
            double x = width / 2.0;
            double y = height / 2.0;           
            double ellipseRadius = radius / 2.0;

            Color black = Color.FromRgb(0, 0, 0);
            Color white = Color.FromRgb(255, 255, 255);

            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext ctxt = visual.RenderOpen()){
                ctxt.DrawRectangle(new SolidColorBrush(black), null, new Rect(0, 0, width, height));

                ctxt.DrawEllipse(new SolidColorBrush(white), null, new Point(x, y), ellipseRadius, ellipseRadius);
            }

            // The drawing is rendered at the source DPI in Pbgra32 and then converted to Gray8, so
            // the mask has one byte per pixel.
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, dpiX, dpiY, PixelFormats.Pbgra32);
            bitmap.Render(visual);

            WriteableBitmap mask1 = new WriteableBitmap(bitmap);

            FormatConvertedBitmap gray = new FormatConvertedBitmap();
            gray.BeginInit();
            gray.Source = mask1;
            gray.DestinationFormat = PixelFormats.Gray8;
            gray.EndInit();
            
            return new WriteableBitmap(gray);
        }
    }
}
