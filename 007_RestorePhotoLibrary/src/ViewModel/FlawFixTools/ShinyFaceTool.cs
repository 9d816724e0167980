/*
 * Implements a brush that tones down shine by pulling bright pixels towards the local average
 * colour. Each Run step saves the brush rectangle as an undo frame. It then averages the colour of
 * pixels that are both under the mask and not transparent, and takes the mean brightness as a
 * threshold. Pixels above that threshold are moved to the mean and blended back with the mask's
 * alpha. Capture fixes BrushOpacity at 0.65, and release or deactivation forces a collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;

namespace RestorePhotoLibrary.ViewModel.FlawFixTools
{   
    public class ShinyFaceTool : FlawFixToolBase
    {  
        protected override void OnCapture(Point point)
        {
            BrushOpacity = 0.65f;
            Run(point);
        }

        protected override void OnDraw(Point point)
        {
            Run(point);
        }

        protected override void OnRelease(Point point)
        {
            CleanUp();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            CleanUp();
        }


        unsafe private void Run(Point point)
        {         
            Int32Rect inpaintRect = CreateValidatedBrushRect((int)point.X, (int)point.Y);

            // Also stops when there is no undo action, so no pixels change without an undo frame
            // to restore them.
            if (!inpaintRect.HasArea || UndoAction == null)
            {
                return;
            }

            int rectStride         = inpaintRect.Width * 4;
            int rectByteLength     = inpaintRect.Width * inpaintRect.Height * 4;
            byte* rectPixelsBuffer = (byte*)Marshal.AllocHGlobal(rectByteLength);

            Bitmap.CopyPixels(inpaintRect, (System.IntPtr)rectPixelsBuffer, rectByteLength, rectStride);
            UndoAction.PushFrame(new DrawingUndoData(inpaintRect, rectPixelsBuffer, rectByteLength));

            int r = 0, g = 0, b = 0,visiblePixelConut = 0;            
            int threshold = 0;            
            float percentage = 1;

            // These offsets are negative by the number of mask rows or columns cut off at the top
            // or left edge, which lines the rectangle up with the mask.
            int yOffsetBrush = (int)point.Y - BrushSize / 2 < 0 ? (int)point.Y - BrushSize / 2 : 0;
            int xOffsetBrush = (int)point.X - BrushSize / 2 < 0 ? (int)point.X - BrushSize / 2 : 0;

            //Подсчёт среднего значения по одному цвету канала и нарисованому участку.
            for (int y = 0; y < inpaintRect.Height; y++)
            {
                for (int x = 0; x < inpaintRect.Width; x++)
                {
                    var offsetBrush = (BrushSize * 4) * (y - yOffsetBrush) + (x - xOffsetBrush) * 4;
                    var offset = rectStride * y + x * 4; 

                    // Only pixels inside the brush shape with non-zero alpha count towards the
                    // average.
                    if (BrushMask[offsetBrush + 3] != 0 && rectPixelsBuffer[offset + 3] != 0)
                    {
                        r += rectPixelsBuffer[offset + 2];
                        g += rectPixelsBuffer[offset + 1];
                        b += rectPixelsBuffer[offset + 0];
                        visiblePixelConut++;
                    }
                }
            }

            // With no counted pixels there is no mean; the buffer is freed and the undo frame
            // already pushed stays.
            if (visiblePixelConut < 1)
            {
                Marshal.FreeHGlobal((System.IntPtr)rectPixelsBuffer);
                return;
            }
            
            var mR = (byte)(r / visiblePixelConut);
            var mG = (byte)(g / visiblePixelConut);
            var mB = (byte)(b / visiblePixelConut);
            
            // The threshold is the mean of the three channel averages, e.g. means (200, 150, 130)
            // give 160.
            threshold = (mR + mG + mB) / 3;

            //Проходимся по нарисованному участку для каждого пикселя с высоким значением яркости применяем первоначальный алгоритм обработки.
            for (int y = 0; y < inpaintRect.Height; y++)
            {
                for (int x = 0; x < inpaintRect.Width; x++)
                {
                    var offsetSource = rectStride * y + x * 4;
                    var offsetBrush = (BrushSize * 4) * (y - yOffsetBrush) + (x - xOffsetBrush) * 4;

                    if (BrushMask[offsetBrush + 3] != 0)
                    {
                        byte _r = rectPixelsBuffer[offsetSource + 2];
                        byte _g = rectPixelsBuffer[offsetSource + 1];
                        byte _b = rectPixelsBuffer[offsetSource + 0];
                        
                        // Only pixels brighter on average than the threshold are changed; darker
                        // ones keep their colour.
                        if (((_r + _g + _b) / 3.0f) > threshold)
                        {                            
                            // Opaque background: the top byte 0xFF is the alpha.
                            int bg = -16777216 | _r << 16 | _g << 8 | _b;
                            
                            // With percentage 1, each channel moves all the way to the mean, e.g.
                            // 230 with mean 200 becomes 200.
                            var newR = (byte)(_r - (_r - mR) * percentage);
                            var newG = (byte)(_g - (_g - mG) * percentage);
                            var newB = (byte)(_b - (_b - mB) * percentage);

                            // Takes the mask alpha as the foreground's opacity, so the correction
                            // fades out towards the brush edge.
                            int fg = BrushMask[offsetBrush + 3] << 24 | newR << 16 | newG << 8 | newB;
                            int result = AlphaBlend(bg, fg);

                            // Only the colour channels are written back; the pixel's original
                            // alpha byte is kept.
                            rectPixelsBuffer[offsetSource + 2] = (byte)((result >> 16) & 0xFF);
                            rectPixelsBuffer[offsetSource + 1] = (byte)((result >> 8) & 0xFF);
                            rectPixelsBuffer[offsetSource + 0] = (byte)(result & 0xFF);
                        }
                    }
                }
            }

            Bitmap.WritePixels(inpaintRect, (System.IntPtr)rectPixelsBuffer, rectByteLength, rectStride);
            Marshal.FreeHGlobal((System.IntPtr)rectPixelsBuffer);
        }

        /// <summary>
        /// Очищает промежуточные буфера после выполнения каждого штриха. 
        /// </summary>
        private void CleanUp()
        {
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true);
            GC.WaitForFullGCComplete();
        }
    }
}
