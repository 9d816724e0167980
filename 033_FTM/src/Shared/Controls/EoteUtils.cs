using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using FTM.Shared.Controls.ImageProcessing;
using FTM.Shared.Controls.WinForm;

namespace FTM.Shared.Controls
{
    public static class EoteUtils
    {

        public const int VerticalSpacer = 16;

        /// <summary> Half of VerticalSpacer</summary>
        public const int VerticalSpacer_Semi = VerticalSpacer / 2;

        /// <summary>Standard desired size of the controls when enlarged</summary>
        public const int EnlargedFontSize = 16;

        /// <summary> Use this to create a correct default-size_and_type font</summary>
        /// <returns>A correct default-size_and_type font</returns>
        public static Font CreateDefaultSizeAndTypeFont()
        {
            return new Font("MS Sans Serif", 8.25f);
        }

        /// <summary> Get an enlarged font for the given control, with our standard size</summary>
        /// <param name="originalFont">The original font to base the new font on</param>
        /// <returns>The enlarged font</returns>
        public static Font GetEnlargedFont(Font originalFont)
        {
            var size = EoteUtils.EnlargedFontSize;
            // Only a 10-unit source gets 20, and every other size becomes 16. For example, both
            // 8.25 and 12 give 16. The size stays in originalFont.Unit.
            if (originalFont.Size == 10)
                size = 20;
            return GetEnlargedFont(originalFont, size);
        }

        public static Font GetEnlargedFont(Font originalFont, int newSize)
        {
            return GetEnlargedFont(originalFont, newSize, originalFont.Style);
        }

        public static Font GetEnlargedFont(Font originalFont, int newSize, FontStyle newStyle)
        {
            return new Font(originalFont.FontFamily, newSize, newStyle, originalFont.Unit,
                originalFont.GdiCharSet, originalFont.GdiVerticalFont);
        }


        /// <remarks>Issue #FTMPLUSS-423</remarks>
        public static void MeasureScale(Font enlargedFont, Font normalFont, out float scale_x, out float scale_y)
        {
            // Issue #FTMPLUSS-423
            var testText = "pXHplqWjgl!1Q";
            // These are ratios of the same sample rendered in both fonts. For example, 150x26
            // against 100x13 gives scale_x 1.5 and scale_y 2.0.
            Size enlargedHeightMax = TextRenderer.MeasureText(testText, enlargedFont);
            Size normalHeightMax = TextRenderer.MeasureText(testText, normalFont);

            scale_x = (float) enlargedHeightMax.Width / normalHeightMax.Width;
            scale_y = (float) enlargedHeightMax.Height / normalHeightMax.Height;
        }

        public static int MeasureHeight(Font font)
        {
            // Issue #FTMPLUSS-423
            // Chars chosen to test the max cap letter height and a descender, e.g. "p or !
            var testText = "pXHplqWjgl!1Q";
            return TextRenderer.MeasureText(testText, font).Height;
        }

        public static void ScaleW(DataGridViewColumn c, float scale_x)
        {
            // Scaled sizes are truncated. For example, a width of 23 at 1.5 gives 34, not 35.
            c.Width = (int) (c.Width * scale_x);
        }

        public static void ScaleH(Control c, float scale_x, float scale_y)
        {
            c.Height = (int) (c.Height * scale_y);
        }

        public static void ScaleH(ToolStripButton b, float scale_x, float scale_y)
        {
            b.Height = (int) (b.Height * scale_y);
        }

        public static void ScaleMoveH(Control c, float scale_x, float scale_y)
        {
            // Only Y and height scale, and X stays. For example, Y 10 at 1.5 moves to 15.
            c.Location = new Point(c.Location.X, (int) (c.Location.Y * scale_y));
            c.Height = (int) (c.Height * scale_y);
        }

        public static int MoveH(Control c, float scale_x, float scale_y)
        {
            // Returns how far the control would move, without moving it. Y 10 at 1.5 gives 5.
            var oldY = c.Location.Y;
            var newLocation = new Point(c.Location.X, (int) (c.Location.Y * scale_y));
            return newLocation.Y - oldY;
        }

        public static void ScaleMoveWH(Control c, float scale_x, float scale_y)
        {
            c.Location = new Point(c.Location.X, (int) (c.Location.Y * scale_y));
            c.Width = (int) (c.Width * scale_x);
            c.Height = (int) (c.Height * scale_y);
        }

        public static void ScaleW(Control c, float scale_x, float scale_y)
        {
            c.Width = (int) (c.Width * scale_x);
        }

        public static void ScaleWH(Control c, float scale_x, float scale_y)
        {
            ScaleW(c, scale_x, scale_y);
            ScaleH(c, scale_x, scale_y);
        }

        public static void ScaleWH(ToolStripItem c, float scale_x, float scale_y, bool scaleImage = false)
        {
            // The image is replaced by a scaled copy. The old one is not disposed here, so a
            // ToolStripItemState can still put it back.
            if (scaleImage && c.Image != null)
                c.Image = ScaleImage(c.Image, scale_x, scale_y);
            c.Width = (int) (c.Width * scale_x);
            c.Height = (int) (c.Height * scale_y);
        }

        public static Image ScaleImage(Image i, Size imageSize)
        {
            return ImageProcessing.ImageUtils.Resize(i, imageSize, Color.Transparent, PixelFormat.Format32bppArgb);
        }

        /// <param name="i">Image to scale</param>
        /// <param name="scale_x">Scale factor for x direction, e.g. use EoteUtils.MeasureScale(MainWindow.EnlargedSizedFont, MainWindow.NormalSizedFont)</param>
        /// <param name="scale_y">Scale factor for y direction, e.g. use EoteUtils.MeasureScale(MainWindow.EnlargedSizedFont, MainWindow.NormalSizedFont)</param>
        public static Image ScaleImage(Image i, float scale_x, float scale_y)
        {
            var oldSize = i.Size;
            return ScaleImage(i,
                new Size((int) (0.5 + oldSize.Width * scale_x), (int) (0.5 + oldSize.Height * scale_y)));
        }

        /// <summary>Determine the font of a control if it is accociated with one</summary>
        /// <param name="control">Control for which to determine the font</param>
        /// <returns>Font, or null if the control does not have one</returns>
        public static Font GetOwnFont(Control control)
        {
            // Null lets a saved state restore inheritance instead of pinning the parent's font.
            if (!control.HasOwnFont())
                return null;
            return control.Font;
            // The above will be the font of the PARENT control if the control does not have a font defined
        }

        /// <summary>Determine the font of a control item if it is accociated with one</summary>
        /// <param name="toolStripItem">Control item for which to determine the font</param>
        /// <returns>Font, or null if the control does not have one</returns>
        public static Font GetOwnFont(ToolStripItem toolStripItem)
        {
            if (!toolStripItem.HasOwnFont())
                return null;
            return toolStripItem.Font;
            // The above will be the font of the PARENT control if the control does not have a font defined
        }

        public static void DrawCheckbox(Graphics g, Point location, CheckBoxState state, float scale_x, float scale_y)
        {
            // The glyph is drawn at its normal size and then scaled as a bitmap, since
            // DrawCheckBox takes only a location.
            var normalGlyphSize = CheckBoxRenderer.GetGlyphSize(g, state);
            using (var glyphBitmap = new Bitmap(normalGlyphSize.Width, normalGlyphSize.Height,
                PixelFormat.Format32bppRgb))
            {
                using (var glyphG = Graphics.FromImage(glyphBitmap))
                {
                    CheckBoxRenderer.DrawCheckBox(glyphG, new Point(0, 0), state);
                    glyphG.Flush();
                }

                using (var glyphImage = ScaleImage(glyphBitmap, scale_x, scale_y))
                {
                    // Interpolation and pixel offset are changed only for this draw. Restore hands
                    // the caller's Graphics back unchanged.
                    var gs = g.Save();
                    try
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        g.DrawImage(glyphImage, location);
                    }
                    finally
                    {
                        g.Restore(gs);
                    }
                }
            }
        }

        /// <summary>
        /// Snapshot of a control's own font, size and location, for Restore to put back.
        /// </summary>
        public class CtrlState : IDisposable
        {
            readonly Font TextFont;
            readonly int Width;
            readonly int Height;
            readonly Point Location;

            public CtrlState(Control c)
            {
                // This state owns the clone and disposes it. Restore hands the control a further
                // clone, so disposing the state never disposes the control's font. A null font
                // restores inheritance from the parent.
                TextFont = GetOwnFont(c)?.Clone() as Font;
                Width = c.Width;
                Height = c.Height;
                Location = c.Location;
            }

            public void Dispose()
            {
                TextFont?.Dispose();
            }

            public void Restore(Control c)
            {
                c.SuspendLayout();
                try
                {
                    c.Font = TextFont?.Clone() as Font;
                    c.Location = Location;
                    c.Width = Width;
                    c.Height = Height;
                }
                finally
                {
                    c.ResumeLayout();
                    c.Invalidate();
                }
            }
        }

        public class ToolStripItemState : IDisposable
        {
            readonly Font TextFont;
            readonly int Width;
            readonly int Height;
            /// <summary>
            /// The image is kept by reference, not copied.
            /// </summary>
            readonly Image Image;
            readonly Padding Margin;

            public ToolStripItemState(ToolStripItem c)
            {
                TextFont = GetOwnFont(c)?.Clone() as Font;
                Width = c.Width;
                Height = c.Height;
                Image = c.Image;
                Margin = c.Margin;
            }

            public void Dispose()
            {
                TextFont?.Dispose();
            }

            public void Restore(ToolStripItem c)
            {
                try
                {
                    // A null snapshot image leaves the current image in place.
                    if (Image != null)
                        c.Image = Image;
                    c.Font = TextFont?.Clone() as Font;
                    c.Width = Width;
                    c.Height = Height;
                    c.Margin = Margin;
                }
                finally
                {
                    c.Invalidate();
                }
            }
        }
    }
}
