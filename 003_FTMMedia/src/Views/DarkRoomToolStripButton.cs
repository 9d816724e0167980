using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Media.Views
{
    /// <inheritdoc />
    public class DarkRoomToolStripButton : ToolStripButton
    {
        /// <inheritdoc />
        public DarkRoomToolStripButton()
        {
            // The image is drawn at its own size. Without AutoSize the button keeps the size it is
            // given, since its caption is painted manually.
            ImageScaling = ToolStripItemImageScaling.None;
            AutoSize = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Order matters: each step paints over the one before, and the text goes last so it
            // stays on top.
            DrawBackground(e.Graphics);
            DrawBorder(e.Graphics);
            DrawFlare(e.Graphics);
            DrawText(e.Graphics);
        }

        /// <summary>
        ///     Нарисовать фон кнопки.
        /// </summary>
        /// <param name="g">
        ///     Графическая среда, в которой производится отрисовка.
        /// </param>
        private void DrawBackground(Graphics g)
        {
            // The area is the item bounds minus Margin. For example, Width 100 with a margin of 2
            // on each side gives 96 pixels wide, starting at x 2.
            Rectangle rectangle = new Rectangle(Margin.Left, Margin.Top, Width - Margin.Left - Margin.Right, Height - Margin.Top - Margin.Bottom);
            DarkRoomToolStripRenderer.DrawButtonBackground(g, Enabled, rectangle);
        }

        /// <summary>
        ///     Нарисовать границу кнопки.
        /// </summary>
        /// <param name="g">
        ///     Графическая среда, в которой производится отрисовка.
        /// </param>
        private void DrawBorder(Graphics g)
        {
            Rectangle rectangle = new Rectangle(Margin.Left, Margin.Top, Width - Margin.Left - Margin.Right, Height - Margin.Top - Margin.Bottom);
            DarkRoomToolStripRenderer.DrawButtonBorder(g, Enabled, rectangle);
        }

        /// <summary>
        ///     Нарисовать блик на кнопке.
        /// </summary>
        /// <param name="g">
        ///     Графическая среда, в которой производится отрисовка.
        /// </param>
        private void DrawFlare(Graphics g)
        {
            Rectangle rectangle = new Rectangle(Margin.Left, Margin.Top, Width - Margin.Left - Margin.Right, Height - Margin.Top - Margin.Bottom);
            DarkRoomToolStripRenderer.DrawButtonFlare(g, Enabled, rectangle);
        }

        /// <summary>
        ///     Нарисовать надпись на кнопке.
        /// </summary>
        /// <param name="g">
        ///     Графическая среда, в которой производится отрисовка.
        /// </param>
        private void DrawText(Graphics g)
        {
            SolidBrush sb = new SolidBrush(Color.Black);
            // The text is placed relative to Padding, not Margin: 15 pixels right of the left
            // padding and 1 pixel below the top.
            int textPosX = Padding.Left + 15 * 1;
            int textPosY = Padding.Top + 1;
            // The caption comes from the MediaViewer resources, not from the button's Text, and is
            // looked up on every paint.
            string text = new ComponentResourceManager(typeof(MediaViewer)).GetString("PhotoDarkroom");
            g.DrawString(text, Font, sb, textPosX, textPosY);
        }
    }
}
