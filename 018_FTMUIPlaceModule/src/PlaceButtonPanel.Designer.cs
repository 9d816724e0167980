namespace FTM.UI.PlaceModule
{
    partial class PlaceButtonPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaceButtonPanel));
            this._PlaceButtonPanel = new FTM.UI.Common.ButtonPanel();
            this.contextMenuStripPrint = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.printMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPlaceUsageReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPlaceUsageReportForThisPlaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripShare = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.uploadToFenberacomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.sendPlaceUsageReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendPlaceUSageReportForThisPlaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exportPlaceUsageReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportPlaceUsageReportForThisPlaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripPrint.SuspendLayout();
            this.contextMenuStripShare.SuspendLayout();
            this.SuspendLayout();
            // 
            // _PlaceButtonPanel
            // 
            this._PlaceButtonPanel.BackColor = System.Drawing.Color.FromArgb(230, 228, 208);
            resources.ApplyResources(this._PlaceButtonPanel, "_PlaceButtonPanel");
            this._PlaceButtonPanel.Name = "_PlaceButtonPanel";
            this._PlaceButtonPanel.Load += new System.EventHandler(this._PlaceButtonPanel_Load);
            // 
            // contextMenuStripPrint
            // 
            this.contextMenuStripPrint.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printMapToolStripMenuItem,
            this.printPlaceUsageReportToolStripMenuItem,
            this.printPlaceUsageReportForThisPlaceToolStripMenuItem});
            this.contextMenuStripPrint.Name = "contextMenuStripPrint";
            resources.ApplyResources(this.contextMenuStripPrint, "contextMenuStripPrint");
            // 
            // printMapToolStripMenuItem
            // 
            this.printMapToolStripMenuItem.Name = "printMapToolStripMenuItem";
            resources.ApplyResources(this.printMapToolStripMenuItem, "printMapToolStripMenuItem");
            this.printMapToolStripMenuItem.Click += new System.EventHandler(this.printMapToolStripMenuItem_Click);
            // 
            // printPlaceUsageReportToolStripMenuItem
            // 
            this.printPlaceUsageReportToolStripMenuItem.Name = "printPlaceUsageReportToolStripMenuItem";
            resources.ApplyResources(this.printPlaceUsageReportToolStripMenuItem, "printPlaceUsageReportToolStripMenuItem");
            this.printPlaceUsageReportToolStripMenuItem.Click += new System.EventHandler(this.printPlaceUsageReportToolStripMenuItem_Click);
            // 
            // printPlaceUsageReportForThisPlaceToolStripMenuItem
            // 
            this.printPlaceUsageReportForThisPlaceToolStripMenuItem.Name = "printPlaceUsageReportForThisPlaceToolStripMenuItem";
            resources.ApplyResources(this.printPlaceUsageReportForThisPlaceToolStripMenuItem, "printPlaceUsageReportForThisPlaceToolStripMenuItem");
            this.printPlaceUsageReportForThisPlaceToolStripMenuItem.Click += new System.EventHandler(this.printPlaceUsageReportForThisPlaceToolStripMenuItem_Click);
            // 
            // contextMenuStripShare
            // 
            this.contextMenuStripShare.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uploadToFenberacomToolStripMenuItem,
            this.toolStripMenuItem1,
            this.sendPlaceUsageReportToolStripMenuItem,
            this.sendPlaceUSageReportForThisPlaceToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exportPlaceUsageReportToolStripMenuItem,
            this.exportPlaceUsageReportForThisPlaceToolStripMenuItem});
            this.contextMenuStripShare.Name = "contextMenuStripShare";
            resources.ApplyResources(this.contextMenuStripShare, "contextMenuStripShare");
            this.contextMenuStripShare.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripShare_Opening);
            // 
            // uploadToFenberacomToolStripMenuItem
            // 
            this.uploadToFenberacomToolStripMenuItem.Name = "uploadToFenberacomToolStripMenuItem";
            resources.ApplyResources(this.uploadToFenberacomToolStripMenuItem, "uploadToFenberacomToolStripMenuItem");
            this.uploadToFenberacomToolStripMenuItem.Click += new System.EventHandler(this.uploadToFenberacomToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // sendPlaceUsageReportToolStripMenuItem
            // 
            this.sendPlaceUsageReportToolStripMenuItem.Name = "sendPlaceUsageReportToolStripMenuItem";
            resources.ApplyResources(this.sendPlaceUsageReportToolStripMenuItem, "sendPlaceUsageReportToolStripMenuItem");
            this.sendPlaceUsageReportToolStripMenuItem.Click += new System.EventHandler(this.sendPlaceUsageReportToolStripMenuItem_Click);
            // 
            // sendPlaceUSageReportForThisPlaceToolStripMenuItem
            // 
            this.sendPlaceUSageReportForThisPlaceToolStripMenuItem.Name = "sendPlaceUSageReportForThisPlaceToolStripMenuItem";
            resources.ApplyResources(this.sendPlaceUSageReportForThisPlaceToolStripMenuItem, "sendPlaceUSageReportForThisPlaceToolStripMenuItem");
            this.sendPlaceUSageReportForThisPlaceToolStripMenuItem.Click += new System.EventHandler(this.sendPlaceUSageReportForThisPlaceToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // exportPlaceUsageReportToolStripMenuItem
            // 
            this.exportPlaceUsageReportToolStripMenuItem.Name = "exportPlaceUsageReportToolStripMenuItem";
            resources.ApplyResources(this.exportPlaceUsageReportToolStripMenuItem, "exportPlaceUsageReportToolStripMenuItem");
            this.exportPlaceUsageReportToolStripMenuItem.Click += new System.EventHandler(this.exportPlaceUsageReportToolStripMenuItem_Click);
            // 
            // exportPlaceUsageReportForThisPlaceToolStripMenuItem
            // 
            this.exportPlaceUsageReportForThisPlaceToolStripMenuItem.Name = "exportPlaceUsageReportForThisPlaceToolStripMenuItem";
            resources.ApplyResources(this.exportPlaceUsageReportForThisPlaceToolStripMenuItem, "exportPlaceUsageReportForThisPlaceToolStripMenuItem");
            this.exportPlaceUsageReportForThisPlaceToolStripMenuItem.Click += new System.EventHandler(this.exportPlaceUsageReportForThisPlaceToolStripMenuItem_Click);
            // 
            // PlaceButtonPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._PlaceButtonPanel);
            this.Name = "PlaceButtonPanel";
            resources.ApplyResources(this, "$this");
            this.contextMenuStripPrint.ResumeLayout(false);
            this.contextMenuStripShare.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public FTM.UI.Common.ButtonPanel _PlaceButtonPanel;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPrint;
        private System.Windows.Forms.ToolStripMenuItem printPlaceUsageReportToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripShare;
        private System.Windows.Forms.ToolStripMenuItem uploadToFenberacomToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem sendPlaceUsageReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exportPlaceUsageReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendPlaceUSageReportForThisPlaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportPlaceUsageReportForThisPlaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPlaceUsageReportForThisPlaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printMapToolStripMenuItem;
    }
}
