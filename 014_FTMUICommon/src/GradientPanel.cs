/*
 * Paints a panel whose outline can have cut top or bottom corners, filled with either a linear
 * gradient or the solid BackColor, with an optional border. Each property setter stores its value
 * and invalidates the control, so the next OnPaint uses it. OnPaint renders through PaintPanel
 * into an off-screen bitmap the size of the client area, then copies that bitmap to the screen.
 * PaintPanel builds the outline with BuildPath, makes it the control's Region, then fills and
 * strokes it. The default colors come from the shared Settings.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class GradientPanel : Panel
    {
        #region private members

        private Color borderColor = FTM.Shared.Settings.Default.ControlDarkColor;
        private BorderStyle borderStyle;
        private bool borderRoundedTop = true;
        private bool borderRoundedBottom;
        /// <summary>
        /// Pen width for the outline; no property sets it, so it stays 1.
        /// </summary>
        private int borderWidth = 1;
        private Color panelGradientBegin = FTM.Shared.Settings.Default.ControlLightColor;
        private Color panelGradientMiddle = FTM.Shared.Settings.Default.ControlColor;
        private Color panelGradientEnd = FTM.Shared.Settings.Default.ControlDarkColor;
        private LinearGradientMode panelGradientMode = LinearGradientMode.Vertical;
        /// <summary>
        /// When null, PaintPanel builds a three-stop blend from the begin, middle and end colors.
        /// When set, this blend is used as is, and the begin and end colors only seed the brush.
        /// </summary>
        private ColorBlend _colorBlend = null;
        private bool panelGradientPaint = false;

        #endregion

        public GradientPanel()
        {
            // With user painting in WM_PAINT and a redraw on every resize, each size change
            // repaints everything, because the Region and the path both depend on the client size.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
            base.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
        }

        #region public settings

        [Category("_Border")]
        public Color BorderColor
        {
            get { return borderColor; }
            set { this.borderColor = value; this.Invalidate(); }
        }

        [Category("_Border")]
        public bool BorderRoundedTop
        {
            get { return borderRoundedTop; }
            set { borderRoundedTop = value; this.Invalidate(); }
        }

        [Category("_Border")]
        public bool BorderRoundedBottom
        {
            get { return borderRoundedBottom; }
            set { borderRoundedBottom = value; this.Invalidate(); }
        }

        [Category("_Border")]
        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; this.Invalidate(); }
        }

        /// <summary>
        /// Hidden from the designer's property grid. When set, it overrides PanelGradientMiddle and
        /// the fixed 0, 0.5, 1 stop positions.
        /// </summary>
        [Category("_Panel"), Browsable(false)]
        public ColorBlend PanelColorBlend
        {
            get { return _colorBlend; }
            set { _colorBlend = value; this.Invalidate(); }
        }

        [Category("_Panel")]
        public Color PanelGradientBegin
        {
            get { return panelGradientBegin; }
            set { panelGradientBegin = value; this.Invalidate(); }
        }

        [Category("_Panel")]
        public Color PanelGradientMiddle
        {
            get { return panelGradientMiddle; }
            set { panelGradientMiddle = value; this.Invalidate(); }
        }

        [Category("_Panel")]
        public Color PanelGradientEnd
        {
            get { return panelGradientEnd; }
            set { panelGradientEnd = value; this.Invalidate(); }
        }

        [Category("_Panel")]
        public LinearGradientMode PanelGradientMode
        {
            get { return panelGradientMode; }
            set { panelGradientMode = value; this.Invalidate(); }
        }

        [Category("_Panel")]
        public bool PanelGradientPaint
        {
            get { return panelGradientPaint; }
            set { panelGradientPaint = value; this.Invalidate(); }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Resets the given path and traces one closed figure. A rounded corner becomes a 2-pixel
        /// diagonal cut, and a square corner becomes a zero-length line at the corner point. For a
        /// 100x50 rectangle with only the top rounded, the points run (0,2)-(2,0), (98,0)-(100,2),
        /// then (100,50) and (0,50).
        /// </summary>
        protected void BuildPath(Rectangle rc, GraphicsPath path)
        {
            path.Reset();

            if (borderRoundedTop)
            {
                path.AddLine(rc.X, rc.Y + 2, rc.X + 2, rc.Y);
                path.AddLine(rc.Width - 2, rc.Y, rc.Width, rc.Y + 2);
            }
            else
            {
                path.AddLine(rc.X, rc.Y, rc.X, rc.Y);
                path.AddLine(rc.Width, rc.Y, rc.Width, rc.Y);
            }

            if (borderRoundedBottom)
            {
                path.AddLine(rc.Width, rc.Height - 2, rc.Width - 2, rc.Height);
                path.AddLine(rc.X + 2, rc.Height, rc.X, rc.Height - 2);
            }
            else
            {
                path.AddLine(rc.Width, rc.Height, rc.Width, rc.Height);
                path.AddLine(rc.X, rc.Height, rc.X, rc.Height);
            }

            path.CloseFigure();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap temp;
            Graphics gfx;

            // Drawing into a bitmap first and copying it with one DrawImage call keeps the partly
            // built fill and border from appearing on screen.
            temp = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);

            gfx = Graphics.FromImage(temp);

            PaintPanel(gfx);

            e.Graphics.DrawImage(temp, 0, 0);

            if (gfx != null) { gfx.Dispose(); }
            if (temp != null) { temp.Dispose(); }

            // The base OnPaint runs last, so Paint event handlers draw on top of the gradient and
            // the border.
            base.OnPaint(e);
        }

        protected void PaintPanel(Graphics g)
        {
            Rectangle rc = this.ClientRectangle;
            Pen pen;
            GraphicsPath path = new GraphicsPath();
            BuildPath(rc, path);

            // The Region is replaced on every paint with the outline shape, so the cut corners are
            // no longer part of the control's window area.
            this.Region = new Region(path);

            // border
            pen = new Pen(borderColor, borderWidth);
            // With rounded corners, the path is rebuilt one pixel smaller. The right and bottom
            // edges of the outline then sit at Width-1 and Height-1 (99 and 49 for a 100x50
            // panel), on pixels inside the Region. Without rounding, the fill and the border share
            // the full-size path.
            if (borderRoundedTop || borderRoundedBottom)
            {
                rc.Width--;
                rc.Height--;
                BuildPath(rc, path);
            }


            // panel
            if (panelGradientPaint)
            {
                // The brush spans the possibly shrunken rc, so the gradient covers exactly the
                // area being filled.
                LinearGradientBrush gradient = new LinearGradientBrush(
                    rc, panelGradientBegin, panelGradientEnd, panelGradientMode);

                if (_colorBlend == null)
                {
                    ColorBlend blend = new ColorBlend(3);
                    blend.Colors[0] = panelGradientBegin;
                    blend.Colors[1] = panelGradientMiddle;
                    blend.Colors[2] = panelGradientEnd;
                    blend.Positions[0] = 0.0F;
                    blend.Positions[1] = 0.5F;
                    blend.Positions[2] = 1.0F;

                    gradient.InterpolationColors = blend;
                }
                else
                {
                    gradient.InterpolationColors = _colorBlend;
                }

                g.FillPath(gradient, path);
                gradient.Dispose();
            }
            else
            {
                Brush brush = new SolidBrush(this.BackColor);
                g.FillPath(brush, path);
                brush.Dispose();
            }


            // border

            if (borderStyle == BorderStyle.FixedSingle)
            {
                g.DrawPath(pen, path);
            }
            else if (borderStyle == BorderStyle.Fixed3D)
            {
                g.DrawPath(pen, path);

                // Bevel lines start one pixel past a square corner, or two past a cut one, so they
                // clear the diagonal. For example, a rounded top gives a=2, so the top highlight
                // runs from x=2 to Width-2.
                int a = borderRoundedTop ? 2 : 1;
                int b = borderRoundedBottom ? 2 : 1;
                pen.Dispose();

                // lighter part
                pen = new Pen(FTM.Shared.Settings.Default.ControlLightLightColor);
                g.DrawLine(pen, a, 1, rc.Width - a, 1);
                g.DrawLine(pen, 1, a, 1, rc.Height - b);
                pen.Dispose();
                pen = new Pen(FTM.Shared.Settings.Default.ControlLightColor);
                // The inner highlight lies at offset 2 and always starts at (2,2), whatever the
                // corner rounding.
                g.DrawLine(pen, 2, 2, rc.Width - 2, 2);
                g.DrawLine(pen, 2, 2, 2, rc.Height - 2);
                pen.Dispose();

                // darker part
                pen = new Pen(FTM.Shared.Settings.Default.ControlDarkColor);
                // The shadow lines on the right and bottom edges mirror the highlights, using a
                // and b to clear the cut corners.
                g.DrawLine(pen, rc.Width - 1, a, rc.Width - 1, rc.Height - b);
                g.DrawLine(pen, b, rc.Height - 1, rc.Width - b, rc.Height - 1);
                pen.Dispose();
                pen = new Pen(FTM.Shared.Settings.Default.ControlDarkDarkColor);
                g.DrawLine(pen, rc.Width - 2, 2, rc.Width - 2, rc.Height - 2);
                g.DrawLine(pen, 2, rc.Height - 2, rc.Width - 2, rc.Height - 2);
            }

            // dispose
            if (pen != null) { pen.Dispose(); }
            if (path != null) { path.Dispose(); }
        }
        #endregion
    }
}
