using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Makes Graphics on a bitmap holding a drawing area (in inches) at a resolution and colour
    /// depth, for charts measured or drawn off screen.
    /// </summary>
    public class BitMapGraphicsGenerator : IGraphicsGenerator, IDisposable
    {
        private readonly RectangleF drawingArea;
        private readonly Bitmap bitmap;

        /// <summary>
        /// One square inch at 96 dpi, 32 bits per pixel.
        /// </summary>
        public BitMapGraphicsGenerator()
            : this(new RectangleF(0, 0, 1, 1), 96, PixelDepth.BPP_32)
        {
        }

        public BitMapGraphicsGenerator(RectangleF drawingArea, float dpi, PixelDepth pixelDepth)
        {
            this.drawingArea = drawingArea;
            int width = Math.Max(1, (int)Math.Ceiling(drawingArea.Width * dpi));
            int height = Math.Max(1, (int)Math.Ceiling(drawingArea.Height * dpi));
            this.bitmap = new Bitmap(width, height, PixelDepthUtil.Convert(pixelDepth));
            this.bitmap.SetResolution(dpi, dpi);
        }

        public Graphics CreateGraphics()
        {
            return Graphics.FromImage(this.bitmap);
        }

        /// <summary>
        /// Graphics in inches, with the drawing area's corner at the bitmap's origin.
        /// </summary>
        public Graphics CreateAndSetupGraphics()
        {
            Graphics graphics = CreateGraphics();
            graphics.PageUnit = GraphicsUnit.Inch;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TranslateTransform(-this.drawingArea.X, -this.drawingArea.Y);
            return graphics;
        }

        public void Dispose()
        {
            this.bitmap.Dispose();
        }
    }
}
