/*
 * A control hidden from the toolbox that paints its Text in its font and fore color, wrapped to
 * fit its bounds.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace FTM.UI.Common
{
    [System.ComponentModel.ToolboxItem(false)]
    public class MultiLineLabel: Control

    {
        private IContainer components;

        public MultiLineLabel()
        {
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), new RectangleF(0, 0,this.Width,this.Height));
        }

        protected override void Dispose(bool disposing)
        {
            // components is only created by InitializeComponent, which the constructor never
            // calls, so it stays null unless that method runs.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
