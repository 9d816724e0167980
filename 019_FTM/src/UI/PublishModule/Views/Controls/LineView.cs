/*
 * Draws a single horizontal line across the middle of the control, ten pixels in from each side,
 * in a chosen color and with a width given in points; changing either property repaints it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.Controls
{
    [ToolboxItem(false)]
    public class LineView : UserControl
    {
        private System.ComponentModel.IContainer components;
        protected Color lineColor = Color.Black;
        /// <summary>
        /// Pen width in points, since painting switches the page unit to points.
        /// </summary>
        protected float lineSizeInPoints = 0.1f;

        public LineView()
        {
            InitializeComponent();
        }

        public Color LineColor
        {
            get { return lineColor; }
            set
            {
                lineColor = value;
                Invalidate();
            }
        }

        public float LineSize
        {
            get { return lineSizeInPoints; }
            set
            {
                lineSizeInPoints = value;
                Invalidate();
            }
        }

        public void SetColor(string colorName)
        {
            try
            {
                Color color = Color.FromName(colorName);
                // Goes through LineColor so that the control is repainted.
                LineColor = color;
            }
            catch
            {}
        }
        
        private void LineView_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // With points as the unit, the pen width is read as points rather than pixels.
            g.PageUnit = GraphicsUnit.Point;
            Rectangle client = this.ClientRectangle;
            Pen pen = new Pen(lineColor);
            pen.Width = lineSizeInPoints;
            // Vertical middle rounded to an int; with Height 21, 10.5 rounds to even, giving top =
            // Y + 10.
            int top = client.Y + (int) Math.Round((double) (client.Height/2f));

            Point p1 = new Point(client.Right - 10, top);
            Point p2 = new Point(client.Left + 10, top);

            // The endpoints are worked out in client pixels and then passed through
            // GraphicsUtils.TransformPoint between the page and device spaces, because the drawing
            // unit has been changed to points.
            p1 = FTM.Charting.Shared.Drawing.GraphicsUtils.TransformPoint(g, System.Drawing.Drawing2D.CoordinateSpace.Page, System.Drawing.Drawing2D.CoordinateSpace.Device, p1);
            p2 = FTM.Charting.Shared.Drawing.GraphicsUtils.TransformPoint(g, System.Drawing.Drawing2D.CoordinateSpace.Page, System.Drawing.Drawing2D.CoordinateSpace.Device, p2);
            g.DrawLine(pen, p1, p2);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineView));
            this.SuspendLayout();
            // 
            // LineView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "LineView";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LineView_Paint);
            this.ResumeLayout(false);

        }
    }
}
