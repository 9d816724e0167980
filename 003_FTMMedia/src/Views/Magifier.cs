using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Media.Effects;
using System.ComponentModel;

namespace FTM.Media.Views
{
    [ToolboxItem(false)]
    public class Magifier : System.Windows.Forms.Panel
    {
        private System.ComponentModel.Container components;
        private int MouseLeft;
        private int MouseTop;
        private bool isMouseDown;
        // the image to be zoomed is taken from this PictureBox
        private PictureBox parentPictureBox;
        // shifting coordinate in pixels
        public int XOffset = 1;
        public int YOffset = 1;
        // magnification factor
        public int MagnificationFactor = 100;

        public Magifier(PictureBox pictureBoxParent)
        {
            InitializeComponent();
            parentPictureBox = pictureBoxParent;
            this.Width = 150;
            this.Height = 150;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        // this code will make the panel transparent to mouse input
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x20 is WS_EX_TRANSPARENT, which lets mouse clicks pass through the panel to
                // whatever lies beneath it.
                cp.ExStyle |= 0x20;
                return cp;
            }
        }

        private void InitializeComponent()
        {
            this.Name = "Magifier";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(Magnifier_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(Magnifier_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(Magnifier_MouseUp);
        }
        #region customized events
        // paint event
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // With the default factor of 100 and a 150 by 150 panel, a 50 by 50 source area is
            // stretched to fill the panel, which is a threefold zoom. If the factor reaches the
            // panel size or goes above it, the source width becomes zero or negative.
            pevent.Graphics.DrawImage(parentPictureBox.Image, new Rectangle(0, 0//the point where the image is displayed on the graph
                , this.Width, this.Height)//show the width and height of the image on the graph
                , MouseLeft, MouseTop//the point that is cut from the source image
                , this.Width - MagnificationFactor, this.Height - MagnificationFactor//the width and height of the source image are cut
                , GraphicsUnit.Pixel);// specifies the unit of measurement (pixel)
        }
        public void Magnifier_MouseMove(Object sender, MouseEventArgs e)
        {
            if (isMouseDown)
            {
                // The source point is taken in the picture box's coordinates, and the panel is
                // moved by the cursor's offset from its centre.
                Point sourcePoint = parentPictureBox.PointToClient(Control.MousePosition);
                MouseLeft = sourcePoint.X;
                MouseTop = sourcePoint.Y;

                // This centres the panel on the cursor, which is 75 pixels back from it on each
                // axis for the default size.
                this.Left += e.X - this.Width / 2;
                this.Top += e.Y - this.Height / 2;

                // The parent of the picture box is refreshed so that the area the panel has just
                // moved off gets repainted.
                parentPictureBox.Parent.Refresh();
            }
        }
        public void Magnifier_MouseDown(Object sender, MouseEventArgs e)
        {
            Point sourcePoint = parentPictureBox.PointToClient(Control.MousePosition);
            MouseLeft = sourcePoint.X;
            MouseTop = sourcePoint.Y;
            this.Left += e.X - this.Width / 2;
            this.Top += e.Y - this.Height / 2;
            isMouseDown = true;
            this.Visible = true;
        }
        public void Magnifier_MouseUp(Object sender, MouseEventArgs e)
        {
            isMouseDown = false;
            this.Refresh();
        }
        #endregion
    }
}
