/*
 * Paints a solid bar in ForeColor, LineWeight pixels thick, centred across the control either
 * vertically or horizontally according to LineOrientation. Each property setter invalidates the
 * control, and ResizeRedraw repaints it on every resize so the bar stays centred.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class Line : Control
    {
        private LineOrientation _orientation;
        public LineOrientation LineOrientation
        {
            get { return _orientation; }
            set
            {
                _orientation = value;
                Invalidate();
            }
        }

        private int _weight = 1;
        public int LineWeight
        {
            get { return _weight; }
            set
            {
                // Zero or negative weights are ignored and the previous weight is kept, so the bar
                // is always at least one pixel thick.
                if (value > 0)
                {
                    _weight = value;
                    Invalidate();
                }
            }
        }


        public Line()
            : base()
        {
            ResizeRedraw = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(this.ForeColor))
            {
                Rectangle clip = this.ClientRectangle;
                Rectangle rect;
                // Rounds half the weight up to centre the bar. For example, weight 3 gives half 2,
                // so in a 20-pixel-wide control the vertical bar spans x 8 to 10.
                int half = Convert.ToInt32(Math.Ceiling(_weight / 2.0));

                if (_orientation == LineOrientation.Vertical)
                {
                    rect = new Rectangle(clip.Width / 2 - half, clip.Y, _weight, clip.Height);
                }
                else
                {
                    rect = new Rectangle(clip.X, (clip.Height / 2) - half, clip.Width, _weight);
                }

                e.Graphics.FillRectangle(brush, rect);
            }
        }
    }
}
