using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace FTM.UI.Common
{
    /// <summary>
    /// A button drawn as a tab: Pressed is the selected tab (open towards the page below it),
    /// any other state an unselected one.
    /// </summary>
    [ToolboxItem(false)]
    public class TabButton : Button
    {
        private PushButtonState state = PushButtonState.Normal;

        public TabButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Raised after the tab is drawn, so its owner can draw over it.
        /// </summary>
        public event PaintEventHandler CustomPaint;

        public PushButtonState State
        {
            get { return state; }
            set { state = value; Invalidate(); }
        }

        /// <summary>
        /// Sizes the tab to fit its text; the tabs of one strip get the width of the widest.
        /// </summary>
        public void UpdateTabSize(List<TabButton> tabs)
        {
            int width = 0;
            foreach (TabButton tab in tabs)
                width = System.Math.Max(width, tab.GetTabWidth());
            Width = width;
        }

        /// <summary>
        /// The width the tab's content needs.
        /// </summary>
        protected virtual int GetTabWidth()
        {
            using (var font = new Font(Font, FontStyle.Bold))
                return TextRenderer.MeasureText(Text, font).Width + Padding.Horizontal + 16;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool selected = state == PushButtonState.Pressed;
            Rectangle rc = ClientRectangle;
            using (var brush = new SolidBrush(selected ? SystemColors.Window : BackColor))
                e.Graphics.FillRectangle(brush, rc);
            using (var pen = new Pen(FTM.Shared.Settings.Default.ControlDarkColor))
            {
                e.Graphics.DrawLine(pen, 0, 0, rc.Width - 1, 0);
                e.Graphics.DrawLine(pen, 0, 0, 0, rc.Height - 1);
                e.Graphics.DrawLine(pen, rc.Width - 1, 0, rc.Width - 1, rc.Height - 1);
                if (!selected)
                    e.Graphics.DrawLine(pen, 0, rc.Height - 1, rc.Width - 1, rc.Height - 1);
            }
            TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
            if (AutoEllipsis)
                flags |= TextFormatFlags.EndEllipsis;
            using (var font = selected ? new Font(Font, FontStyle.Bold) : null)
                TextRenderer.DrawText(e.Graphics, Text, font ?? Font, rc, Enabled ? ForeColor : SystemColors.GrayText, flags);
            CustomPaint?.Invoke(this, e);
        }
    }
}
