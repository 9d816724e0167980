/*
 * Draws a list entry: an optional filled circle bullet at the top left, then the control's Text in
 * the space to its right. OnPaint gets the bullet rectangle from DrawBullet and places the text
 * rectangle after it plus BulletPadding.Right, then hands that rectangle to DrawText. Both
 * property setters invalidate the control, and ResizeRedraw repaints it on resize so the text area
 * follows the control's width.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class ListItemLabel : Control
    {
        private System.ComponentModel.IContainer components;

        //properties
        private ListItemStyle _listItemStyle;
        /// <summary>
        /// Left and Top place the bullet and Right separates it from the text. Bottom is not read.
        /// </summary>
        private Padding _bulletPadding = new Padding(3);

        public ListItemLabel()
        {
            InitializeComponent();
            InitializeCode();
        }

        /// <summary>
        /// Adding the control to the container lets the container dispose it along with itself.
        /// </summary>
        public ListItemLabel(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
            InitializeCode();
        }

        private void InitializeCode()
        {
            // Double buffering avoids flicker on each repaint, and with TabStop off keyboard focus
            // passes over this label.
            DoubleBuffered = true;
            ResizeRedraw = true;
            TabStop = false;
        }

        #region properites
        public Padding BulletPadding
        {
            get { return _bulletPadding; }
            set
            {
                _bulletPadding = value;
                Invalidate();
            }
        }

        public ListItemStyle ListItemStyle
        {
            get { return _listItemStyle; }
            set
            {
                _listItemStyle = value;
                Invalidate();
            }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            //Use the Graphics.SmoothingMode property and specify the AntiAlias member 
            //to have smoothly edged lines that use anti-aliasing to diminish "jaggies" when your application draws lines and curves. 


            System.Drawing.Rectangle bulletRect = DrawBullet(e.Graphics, ClientRectangle);

            // Text begins after the bullet. With left padding 3 and a 6-pixel bullet, x = 3 + 6 +
            // 3 = 12. With no bullet the empty rectangle gives x = 0 + 0 + 3.
            float x = bulletRect.X + bulletRect.Width + _bulletPadding.Right;
            RectangleF textRect = new RectangleF(x, ClientRectangle.Y, ClientRectangle.Width - x, ClientRectangle.Height);

            DrawText(e.Graphics, textRect);
        }

        /// <summary>
        /// Draws only for the NumberedList style. Every other style gets an empty rectangle at 0,0,
        /// and no bullet is drawn.
        /// </summary>
        private Rectangle DrawBullet(Graphics g, Rectangle rect)
        {
            Rectangle bulletRect = new Rectangle(0, 0, 0, 0);
            if (ListItemStyle.NumberedList == _listItemStyle)
            {
                SizeF size = g.MeasureString("A", Font);
                // The bullet diameter is 30% of the font's line height, so a 20-pixel-high "A"
                // gives a 6-pixel circle.
                int diameter = Convert.ToInt32(size.Height * 0.30);
                bulletRect = new Rectangle(rect.X + BulletPadding.Left, rect.Y + BulletPadding.Top, diameter, diameter);
                using (SolidBrush brush = new SolidBrush(ForeColor))
                {
                    g.FillEllipse(brush, bulletRect);
                }
            }
            return bulletRect;
        }

        private void DrawText(Graphics g, RectangleF rect)
        {
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                // DrawString wraps the text inside the rectangle. Text that still does not fit
                // ends with an ellipsis character.
                StringFormat format = new StringFormat() { Trimming = StringTrimming.EllipsisCharacter };
                g.DrawString(this.Text, Font, brush, rect, format);
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The base call releases the control
            // itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
