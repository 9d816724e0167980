using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.Controls
{
    /// <summary>
    /// Dragging control with transparent background that allows for drag control
    /// </summary>
    [ToolboxItem(false)]
    public class GlassPane : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        public GlassPane()
        {
            InitializeComponent();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | 0x20; //WS_EX_TRANSPARENT    
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e) { }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Hide();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlassPane));
            this.SuspendLayout();
            // 
            // GlassPane
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.Transparent;
            this.Name = "GlassPane";
            this.ResumeLayout(false);
        }
    }
}
