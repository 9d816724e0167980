/*
 * A bottom panel whose background comes from the ControlLightColor setting and which draws a
 * one-pixel line in the GrayTextColor setting across its top.
 */
using System.ComponentModel;
using System.Windows.Forms;

using FTM.Shared;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class TabbedBottomPanel : UserControl
    {
        private IContainer components;

        public TabbedBottomPanel()
        {
            InitializeComponent();
            // Set after InitializeComponent so it overrides any colour applied from the resources.
            this.BackColor = Settings.Default.ControlLightColor;
        }

        private void TabbedBottomPanel_onPaint( object sender, PaintEventArgs e )
        {
            // The line sits at y = 1 and spans the full current width on every repaint.
            System.Drawing.Pen standardPen = new System.Drawing.Pen( Settings.Default.GrayTextColor, 1 );
            e.Graphics.DrawLine( standardPen, 0, 1, this.Width, 1 );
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TabbedBottomPanel));
            this.SuspendLayout();
            // 
            // TabbedBottomPanel
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Name = "TabbedBottomPanel";
            this.Paint += new PaintEventHandler(this.TabbedBottomPanel_onPaint);
            this.ResumeLayout(false);
        }
    }
}
