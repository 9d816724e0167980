namespace FTM.UI.PlanModule
{
    partial class PlanMainPanelView
    {
        private System.ComponentModel.IContainer components = null;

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
            this.DetailsPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // DetailsPanel
            // 
            this.DetailsPanel.Location = new System.Drawing.Point(0, 0);
            this.DetailsPanel.Name = "DetailsPanel";
            this.DetailsPanel.Size = new System.Drawing.Size(800, 600);
            this.DetailsPanel.TabIndex = 0;
            // 
            // PlanMainPanelView
            // 
            this.Controls.Add(this.DetailsPanel);
            this.Name = "PlanMainPanelView";
            this.Size = new System.Drawing.Size(800, 600);
            this.Load += new System.EventHandler(this.OnShown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel DetailsPanel;
    }
}
