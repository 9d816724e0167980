namespace FTM.UI.Common
{
    partial class PedigreeNodeHover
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PedigreeNodeHover));
            this._Panel3DPedigreeNodeHover = new Panel3D();
            this._infoColorPanel = new PedigreeHoverColorInfoControl();
            this._infoPanel = new PedigreeHoverInfoControl();
            this._noInfoPanel = new PedigreeHoverNoInfoControl();
            this._Panel3DPedigreeNodeHover.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Panel3DPedigreeNodeHover
            // 
            this._Panel3DPedigreeNodeHover.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            this._Panel3DPedigreeNodeHover.Controls.Add(this._infoColorPanel);
            this._Panel3DPedigreeNodeHover.Controls.Add(this._infoPanel);
            this._Panel3DPedigreeNodeHover.Controls.Add(this._noInfoPanel);
            this._Panel3DPedigreeNodeHover.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this._Panel3DPedigreeNodeHover, "_Panel3DPedigreeNodeHover");
            this._Panel3DPedigreeNodeHover.Draw3D = false;
            this._Panel3DPedigreeNodeHover.GradientBegin = System.Drawing.Color.FromArgb(242, 245, 249);
            this._Panel3DPedigreeNodeHover.GradientEnd = System.Drawing.Color.FromArgb(204, 220, 238);
            this._Panel3DPedigreeNodeHover.Name = "_Panel3DPedigreeNodeHover";
            this._Panel3DPedigreeNodeHover.Width3D = 3;
            // 
            // _infoColorPanel
            // 
            resources.ApplyResources(this._infoColorPanel, "_infoColorPanel");
            this._infoColorPanel.GroupPersonInfo = null;
            this._infoColorPanel.Name = "_infoColorPanel";
            // 
            // _infoPanel
            // 
            resources.ApplyResources(this._infoPanel, "_infoPanel");
            this._infoPanel.Name = "_infoPanel";
            // 
            // _noInfoPanel
            // 
            resources.ApplyResources(this._noInfoPanel, "_noInfoPanel");
            this._noInfoPanel.BackColor = System.Drawing.Color.White;
            this._noInfoPanel.Name = "_noInfoPanel";
            // 
            // PedigreeNodeHover
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Red;
            this.Controls.Add(this._Panel3DPedigreeNodeHover);
            resources.ApplyResources(this, "$this");
            this.Name = "PedigreeNodeHover";
            this._Panel3DPedigreeNodeHover.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public Panel3D _Panel3DPedigreeNodeHover;
        public PedigreeHoverInfoControl _infoPanel;
        public PedigreeHoverNoInfoControl _noInfoPanel;
        public PedigreeHoverColorInfoControl _infoColorPanel;
    }
}
