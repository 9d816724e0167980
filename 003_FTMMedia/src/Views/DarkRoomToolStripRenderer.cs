using System.Drawing;
using System.Drawing.Drawing2D;

namespace FTM.Media.Views
{
    /// <summary>
    /// Paints the darkroom button of the viewer's tool strip: a dark gradient face, a border and a
    /// light flare over its upper half; paler when the button is disabled.
    /// </summary>
    public class DarkRoomToolStripRenderer
    {
        public static void DrawButtonBackground(Graphics g, bool enabled, Rectangle rectangle)
        {
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
                return;
            Color top = enabled ? Color.FromArgb(96, 96, 96) : Color.FromArgb(176, 176, 176);
            Color bottom = enabled ? Color.FromArgb(48, 48, 48) : Color.FromArgb(144, 144, 144);
            using (var brush = new LinearGradientBrush(rectangle, top, bottom, LinearGradientMode.Vertical))
                g.FillRectangle(brush, rectangle);
        }

        public static void DrawButtonBorder(Graphics g, bool enabled, Rectangle rectangle)
        {
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
                return;
            using (var pen = new Pen(enabled ? Color.FromArgb(24, 24, 24) : Color.FromArgb(128, 128, 128)))
                g.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
        }

        public static void DrawButtonFlare(Graphics g, bool enabled, Rectangle rectangle)
        {
            if (rectangle.Width <= 2 || rectangle.Height <= 2)
                return;
            var flare = new Rectangle(rectangle.X + 1, rectangle.Y + 1, rectangle.Width - 2, rectangle.Height / 2);
            using (var brush = new SolidBrush(Color.FromArgb(enabled ? 64 : 32, Color.White)))
                g.FillRectangle(brush, flare);
        }
    }
}
