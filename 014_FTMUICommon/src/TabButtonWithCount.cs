using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A tab button that shows a count (of notes, of links) after its text.
    /// </summary>
    [ToolboxItem(false)]
    public class TabButtonWithCount : TabButton
    {
        private int count;

        public int Count
        {
            get { return count; }
            set { count = value; Invalidate(); }
        }

        private string CountText
        {
            get { return "(" + count + ")"; }
        }

        protected override int GetTabWidth()
        {
            return base.GetTabWidth() + TextRenderer.MeasureText(CountText, Font).Width;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Size size = TextRenderer.MeasureText(CountText, Font);
            Rectangle rc = new Rectangle(ClientRectangle.Right - size.Width - 4, 0, size.Width, ClientRectangle.Height);
            TextRenderer.DrawText(e.Graphics, CountText, Font, rc, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }
}
