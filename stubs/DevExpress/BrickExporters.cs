// Stand-in for DevExpress printing's page drawing through a graphics target
// (DevExpress.XtraPrinting.IGraphics, Brick/VisualBrick, BrickExporters): a laid-out page drawn
// item by item (lines, pictures, texts, borders) onto a caller's graphics, as the report code uses
// it to put a report's pages into another document; and DevExpress.Utils.DefaultBoolean.
using System;
using System.Drawing;
using DevExpress.XtraReports.UI;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True }
}

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// A drawing target a page can be drawn on.
    /// </summary>
    public interface IGraphics : IDisposable
    {
        void DrawLine(Pen pen, float x1, float y1, float x2, float y2);
        void DrawImage(Image image, RectangleF rect);
        void DrawString(string s, Font font, Brush brush, RectangleF bounds, StringFormat format);
        void DrawRectangle(Pen pen, RectangleF bounds);
    }

    /// <summary>
    /// The bookmark a printed element carries (the report binds a person's id to it).
    /// </summary>
    public class BookmarkInfo
    {
        public string Bookmark { get; set; } = string.Empty;
    }

    /// <summary>
    /// Measures texts for a graphics target.
    /// </summary>
    public class Measurer
    {
    }

    /// <summary>
    /// A printed element of a page.
    /// </summary>
    public class Brick
    {
    }

    /// <summary>
    /// A printed element with a look and a value (the report sets the value of clickable texts).
    /// </summary>
    public class VisualBrick : Brick, IDisposable
    {
        public Color BackColor { get; set; } = Color.Transparent;
        public object Value { get; set; }
        public BookmarkInfo BookmarkInfo { get; } = new BookmarkInfo();
        public void Dispose() { }
    }
}

namespace DevExpress.XtraPrinting.BrickExporters
{
    /// <summary>
    /// Draws a laid-out page onto a graphics target.
    /// </summary>
    public class PageExporter
    {
        private readonly Page _page;

        internal PageExporter(Page page)
        {
            _page = page;
        }

        /// <summary>
        /// Draws the page's items in document units (1/300 inch), offset by the page rectangle's
        /// corner; items outside the clip rectangle are skipped unless the page is drawn without
        /// clipping.
        /// </summary>
        public void Draw(IGraphics gr, RectangleF rect, RectangleF clipRect)
        {
            foreach (var item in _page.Items)
            {
                var c = item.Source;
                var b = item.Bounds;
                var r = new RectangleF(b.X * Page.DocumentUnits + rect.X, b.Y * Page.DocumentUnits + rect.Y, b.Width * Page.DocumentUnits, b.Height * Page.DocumentUnits);
                if (!_page.NoClip && !clipRect.IntersectsWith(r))
                    continue;
                if (c is XRLine line)
                    using (var pen = new Pen(c.EffectiveForeColor, line.LineWidth))
                        if (line.LineDirection == LineDirection.Vertical) gr.DrawLine(pen, r.X + r.Width / 2, r.Top, r.X + r.Width / 2, r.Bottom);
                        else gr.DrawLine(pen, r.Left, r.Y + r.Height / 2, r.Right, r.Y + r.Height / 2);
                else if (c is XRPictureBox pic && pic.Image != null)
                    gr.DrawImage(pic.Image, r);
                if (!string.IsNullOrEmpty(item.Text))
                    using (var brush = new SolidBrush(c.EffectiveForeColor))
                        gr.DrawString(item.Text, c.EffectiveFont, brush, r, new StringFormat());
                if (c.Borders != BorderSide.None)
                    using (var pen = new Pen(c.BorderColor.IsEmpty ? Color.Black : c.BorderColor, c.BorderWidth))
                        gr.DrawRectangle(pen, r);
            }
        }
    }

    public static class ExportersFactory
    {
        public static PageExporter CreateExporter(Page page)
        {
            return page == null ? null : new PageExporter(page);
        }
    }
}
