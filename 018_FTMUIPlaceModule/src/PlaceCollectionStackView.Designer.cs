namespace FTM.UI.PlaceModule
{
    partial class PlaceCollectionStackView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaceCollectionStackView));
            this.stackStrip = new FTM.Shared.Controls.ToolStripEx();
            this.groups = new System.Windows.Forms.ToolStripButton();
            this.history = new System.Windows.Forms.ToolStripButton();
            this.stackStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // stackStrip
            // 
            this.stackStrip.CanOverflow = false;
            this.stackStrip.ClickThrough = true;
            resources.ApplyResources(this.stackStrip, "stackStrip");
            this.stackStrip.GripMargin = new System.Windows.Forms.Padding(0);
            this.stackStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.stackStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.groups,
            this.history});
            this.stackStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.stackStrip.Name = "stackStrip";
            this.stackStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.stackStrip.SuppressHighlighting = false;
            // 
            // groups
            // 
            this.groups.Checked = true;
            this.groups.CheckOnClick = true;
            this.groups.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.groups, "groups");
            this.groups.Margin = new System.Windows.Forms.Padding(0);
            this.groups.Name = "groups";
            this.groups.Padding = new System.Windows.Forms.Padding(3);
            this.groups.MouseLeave += new System.EventHandler(this.stackView_MouseLeave);
            this.groups.MouseEnter += new System.EventHandler(this.stackView_MouseEnter);
            this.groups.Click += new System.EventHandler(this.stackButton_Click);
            // 
            // history
            // 
            this.history.CheckOnClick = true;
            resources.ApplyResources(this.history, "history");
            this.history.Margin = new System.Windows.Forms.Padding(0);
            this.history.Name = "history";
            this.history.Padding = new System.Windows.Forms.Padding(3);
            this.history.MouseLeave += new System.EventHandler(this.stackView_MouseLeave);
            this.history.MouseEnter += new System.EventHandler(this.stackView_MouseEnter);
            this.history.Click += new System.EventHandler(this.stackButton_Click);
            // 
            // PlaceCollectionStackView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.stackStrip);
            this.Name = "PlaceCollectionStackView";
            this.Load += new System.EventHandler(this.StackView_Load);
            this.stackStrip.ResumeLayout(false);
            this.stackStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private FTM.Shared.Controls.ToolStripEx stackStrip;
        private System.Windows.Forms.ToolStripButton groups;
        private System.Windows.Forms.ToolStripButton history;
    }
}
