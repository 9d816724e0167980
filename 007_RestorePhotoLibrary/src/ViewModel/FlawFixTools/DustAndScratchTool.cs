/*
 * Implements a brush that softens dust and scratches by Gaussian-blurring the pixels under the
 * pointer. OnCapture builds a kernel from Radius at the start of each stroke, and OnDraw reuses
 * it. Release or deactivation disposes the kernel and forces a collection. Each Run step first
 * saves the brush rectangle as an undo frame. It then blurs it with two ConvolveAndTranspose
 * passes, scales the blurred alpha by the brush mask and blends the result over a fresh copy of
 * the original pixels.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;

namespace RestorePhotoLibrary.ViewModel.FlawFixTools
{   
    public class DustAndScratchTool : FlawFixToolBase
    {
        /// <summary>
        /// The default 2.22 gives a kernel half-width of 3 (7 taps) and a sigma of 0.74.
        /// </summary>
        public float Radius { get; set; } = 2.22f;

        /// <summary>
        /// Holds the kernel only between capture and release; Run depends on OnCapture having set
        /// it.
        /// </summary>
        private GaussianKernel Kernel { get; set; }
        
        protected override void OnCapture(Point point)
        {   
            Kernel = new GaussianKernel(Radius);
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
        
        /// <summary>
        /// Выполняет операцию блюрирования. 
        /// </summary>
        /// <param name="point">Координаты точки на битмапе.</param>
        unsafe private void Run(Point point)
        {
            Int32Rect blurRect = CreateValidatedBrushRect((int)point.X, (int)point.Y, BrushSize);
    
            if (!blurRect.HasArea)
            {
                return;
            }

            // Every buffer here assumes 4-byte pixels packed as one int each.
            int rectByteLength = blurRect.Width * blurRect.Height * 4;
            int* rectPixelsBuffer = (int*)Marshal.AllocHGlobal(rectByteLength);
            Bitmap.CopyPixels(blurRect, (IntPtr)rectPixelsBuffer, rectByteLength, blurRect.Width * 4);

            UndoAction.PushFrame(new DrawingUndoData(blurRect, (byte*)rectPixelsBuffer, rectByteLength));

            // With Radius 0 or less no blur runs, and the blend below mixes the original pixels
            // with themselves.
            if (Radius > 0)
            {
                int* blurPixels = (int*)Marshal.AllocHGlobal(rectByteLength);

                // The first pass blurs rows and writes the result transposed, so the second pass,
                // with width and height swapped, blurs the original columns and transposes back.
                // Premultiplying in the first pass and unpremultiplying in the last keeps colour
                // from bleeding out of transparent pixels.
                ConvolveAndTranspose(rectPixelsBuffer, blurPixels, blurRect.Width, blurRect.Height, true, false);
                ConvolveAndTranspose(blurPixels, rectPixelsBuffer, blurRect.Height, blurRect.Width, false, true);

                Marshal.FreeHGlobal((IntPtr)blurPixels);
            }

            // When the brush is cut off at the top or left edge, these offsets are negative by the
            // number of mask rows or columns lost. For example, Y = 3 with BrushSize 20 gives −7,
            // so rectangle row 0 reads mask row 7.
            int yOffsetBrush = (int)point.Y - BrushSize / 2 < 0 ? (int)point.Y - BrushSize / 2 : 0;
            int xOffsetBrush = (int)point.X - BrushSize / 2 < 0 ? (int)point.X - BrushSize / 2 : 0;

            // The buffer now holds blurred pixels, so an unblurred copy is read again to serve as
            // the blend background.
            int* rectPixelsClone = (int*)Marshal.AllocHGlobal(rectByteLength);

            Bitmap.CopyPixels(blurRect, (IntPtr)rectPixelsClone, rectByteLength, blurRect.Width * 4);

            for (int y = 0; y < blurRect.Height; y++)
            {
                var blurOffset = blurRect.Width * y;
                // Points at the alpha byte (+3) of the matching mask row; the mask is BrushSize
                // pixels wide with 4 bytes each.
                var offsetBrush = (BrushSize * 4) * (y - yOffsetBrush) + 3;

                for (int x = 0; x < blurRect.Width; x++)
                {
                    var offset = blurOffset + x;
                    var pixel = rectPixelsBuffer[offset];                    
                    
                    var opacity = BrushMask[offsetBrush + (x - xOffsetBrush) * 4];

                    // Byte 3 of the packed int is its top byte, the alpha channel. Scaling it by
                    // the mask gives soft edges; for example, alpha 255 with opacity 128 gives
                    // 128.
                    byte* c = (byte*)&pixel + 3;
                    *c = (byte)(*c * opacity / 255);

                    rectPixelsBuffer[offset] = AlphaBlend(rectPixelsClone[blurRect.Width * y + x], pixel);
                }
            }
            
            Bitmap.WritePixels(blurRect, (IntPtr)rectPixelsBuffer, rectByteLength, blurRect.Width * 4);

            Marshal.FreeHGlobal((IntPtr)rectPixelsBuffer);
            Marshal.FreeHGlobal((IntPtr)rectPixelsClone);
        }        

        /// <summary>
        /// Convolves each row with the kernel and writes pixel (x, y) to outPixels[x * height + y],
        /// i.e. transposed. A tap that falls outside the row is replaced by the centre pixel,
        /// because (x + width) % width equals x. Alpha is truncated, while r, g and b are rounded
        /// with +0.5 and clamped to 0..255.
        /// </summary>
        unsafe private void ConvolveAndTranspose(int* inPixels, int* outPixels, int width, int height,
                                                 bool premultiply, bool unpremultiply)
        {
            float* matrix = Kernel.GetKernel();
            int matrixLength= Kernel.Width;
            int matrixLength2 = matrixLength / 2;
            
            for (int y = 0; y < height; y++)
            {
                int outIndex = y;
                int offset = y * width;

                for (int x = 0; x < width; x++)
                {
                    float r = 0, g = 0, b = 0, a = 0;
                    int offsetMatrix = matrixLength2;

                    for (int i = -matrixLength2; i <= matrixLength2; i++)
                    {
                        float f = matrix[offsetMatrix + i];

                        if (f != 0)
                        {
                            int ix = x + i;
                            if (ix < 0 || ix >= width)
                            {
                                ix = (x + width) % width;
                            }

                            int rgb = inPixels[offset + ix];
                            int pa = (rgb >> 24) & 0xFF;
                            int pr = (rgb >> 16) & 0xFF;
                            int pg = (rgb >> 8) & 0xFF;
                            int pb =  rgb & 0xFF;

                            if (premultiply)
                            {
                                // 0.00392156862 is 1/255, so this scales each channel by its alpha
                                // fraction.
                                float a255 = pa * 0.00392156862f;
                                pr = (int)(pr * a255);
                                pg = (int)(pg * a255);
                                pb = (int)(pb * a255);
                            }

                            a += f * pa;
                            r += f * pr;
                            g += f * pg;
                            b += f * pb;
                        }
                    }

                    if (unpremultiply)
                    {
                        // The division is skipped when alpha is 0 or 255, for fully transparent or
                        // opaque sums.
                        if (a != 0 && a != 255)
                        {
                            float ia = 255 / a;
                            r *= ia;
                            g *= ia;
                            b *= ia;
                        }
                    }

                    int a1 = ClampPixel((int)a);
                    int r1 = ClampPixel((int)(r + 0.5));
                    int g1 = ClampPixel((int)(g + 0.5));
                    int b1 = ClampPixel((int)(b + 0.5));

                    outPixels[outIndex] = (a1 << 24) | (r1 << 16) | (g1 << 8) | b1;
                    // Each step moves one output row down in the same column, which is what
                    // performs the transpose.
                    outIndex += height;
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int ClampPixel(int value)
        {
            // Clamps to the byte range 0..255.
            return value <= 255 ? value >= 0 ? value : 0 : 255;
        }


        private void CleanUp()
        {
            // Frees the kernel's unmanaged array and clears the reference, so a later call
            // (release followed by deactivation) does nothing further.
            Kernel?.Dispose();
            Kernel = null;

            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true);
        }

        /// <summary>
        /// A normalised one-dimensional Gaussian in unmanaged memory, Width taps long, with taps
        /// beyond radius set to zero. For radius 2.22: r = 3, Width = 7, sigma = 0.74, and taps ±3
        /// are zero because 9 &gt; 4.93. The weights are divided by their sum so they total 1 and
        /// the blur keeps overall brightness.
        /// </summary>
        private class GaussianKernel : IDisposable
        {
            unsafe float* data;

            public int Width
            {
                get;
                private set;
            }

            unsafe public GaussianKernel(float radius)
            {
                int r = (int)Math.Ceiling(radius);
                Width = r * 2 + 1;
                data = (float*)Marshal.AllocHGlobal(Width * 4);

                float sigma = radius / 3;
                float s1 = 2 * sigma * sigma;
                float s2 = (float)Math.Sqrt(2 * Math.PI * sigma);

                float radius2 = radius * radius;

                float sum = 0;
                int k = 0;
                for (int i = -r; i <= r; i++)
                {
                    float x2 = i * i;

                    if (x2 > radius2)
                    {
                        data[k] = 0;
                    }
                    else
                    {
                        data[k] = (float)Math.Exp(-x2 / s1) / s2;
                    }

                    sum += data[k];
                    k++;
                }

                for (int i = 0; i < Width; i++)
                { 
                    data[i] /= sum;
                }

            }

            unsafe public float* GetKernel()
            {
                return data;
            }

            /// <summary>
            /// The null check makes repeated Dispose calls harmless.
            /// </summary>
            unsafe public void Dispose()
            {
                if (data != null)
                {
                    Marshal.FreeHGlobal((IntPtr)data);
                    data = null;
                }
            }
        }
    }
}
