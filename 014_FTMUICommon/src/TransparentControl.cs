/*
 * Windowed control with a transparent background that draws only its image, centred, and forces a
 * repaint by recreating its window handle when it is moved, when Image is set or when Redraw is
 * called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A transparent control that draws its <see cref="TransparentControl.Image"/> centred, if one is set.
    /// It is an alternate option to <see cref="TransparentLabel"/>.
    /// </summary>
    internal class TransparentControl : Control
    {
        private Image _image;

        public TransparentControl()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
        }

        private const int WS_EX_TRANSPARENT = 0x20;

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // WS_EX_TRANSPARENT lets sibling windows beneath paint first, so they show
                // through.
                cp.ExStyle |= WS_EX_TRANSPARENT;

                return cp;
            }
        }

        protected override void OnMove(EventArgs e)
        {
            this.RecreateHandle();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Integer centring: a 100x80 control with a 40x20 image draws it at (30,30).
            if (this._image != null)
                e.Graphics.DrawImage(this._image, 
                    this.Width / 2 - this._image.Width / 2, 
                    this.Height / 2 - this._image.Height / 2);
        }

        /// <summary>
        /// Left empty so no background is painted over what lies beneath.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        public void Redraw()
        {
            this.RecreateHandle();
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; this.RecreateHandle(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Sending the control back and then bringing it to the front moves it to the top of
            // its parent's z-order.
            this.SendToBack();
            this.BringToFront();
            base.OnMouseEnter(e);
        }
    }
}
