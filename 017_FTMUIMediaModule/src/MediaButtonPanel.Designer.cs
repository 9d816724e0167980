using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.MediaModule
{
    partial class MediaButtonPanel
    {
        private IContainer components;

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

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaButtonPanel));
            this._MediaButtonPanel = new FTM.UI.Common.ButtonPanel();
            this.contextMenuStripPrint = new ContextMenuStrip(this.components);
            this.printMediaItemToolStripMenuItem = new ToolStripMenuItem();
            this.printMediaItemReportToolStripMenuItem = new ToolStripMenuItem();
            this.printMediaUsageReportToolStripMenuItem = new ToolStripMenuItem();
            this.printMediaErrorReportToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStripShare = new ContextMenuStrip(this.components);
            this.uploadToFenberacomToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.sendMediaItemReportToolStripMenuItem = new ToolStripMenuItem();
            this.sendMediaUsageReportToolStripMenuItem = new ToolStripMenuItem();
            this.sendMediaErrorReportToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.exportMediaItemReportToolStripMenuItem = new ToolStripMenuItem();
            this.exportMediaUsageReportToolStripMenuItem = new ToolStripMenuItem();
            this.exportMediaErrorReportToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStripAdd = new ContextMenuStrip(this.components);
            this.addMediaToolStripMenuItem = new ToolStripMenuItem();
            this.typeANewStoryToolStripMenuItem = new ToolStripMenuItem();
            this.scanMediaToolStripMenuItem = new ToolStripMenuItem();
            this.toolTip = new ToolTip(this.components);
            this.contextMenuStripPrint.SuspendLayout();
            this.contextMenuStripShare.SuspendLayout();
            this.contextMenuStripAdd.SuspendLayout();
            this.SuspendLayout();
            // 
            // _MediaButtonPanel
            // 
            this._MediaButtonPanel.BackColor = Color.FromArgb(230, 228, 208);
            resources.ApplyResources(this._MediaButtonPanel, "_MediaButtonPanel");
            this._MediaButtonPanel.Name = "_MediaButtonPanel";
            this._MediaButtonPanel.Load += new System.EventHandler(this._MediaButtonPanel_Load);
            // 
            // contextMenuStripPrint
            // 
            this.contextMenuStripPrint.Items.AddRange(new ToolStripItem[] {
                this.printMediaItemToolStripMenuItem,
                this.printMediaItemReportToolStripMenuItem,
                this.printMediaUsageReportToolStripMenuItem,
                this.printMediaErrorReportToolStripMenuItem});
            this.contextMenuStripPrint.Name = "contextMenuStripPrint";
            resources.ApplyResources(this.contextMenuStripPrint, "contextMenuStripPrint");
            this.contextMenuStripPrint.Opening += new CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStripPrint.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
            // 
            // printMediaItemToolStripMenuItem
            // 
            this.printMediaItemToolStripMenuItem.Name = "printMediaItemToolStripMenuItem";
            resources.ApplyResources(this.printMediaItemToolStripMenuItem, "printMediaItemToolStripMenuItem");
            this.printMediaItemToolStripMenuItem.Click += new System.EventHandler(this.printMediaItemToolStripMenuItem_Click);
            // 
            // printMediaItemReportToolStripMenuItem
            // 
            this.printMediaItemReportToolStripMenuItem.Name = "printMediaItemReportToolStripMenuItem";
            resources.ApplyResources(this.printMediaItemReportToolStripMenuItem, "printMediaItemReportToolStripMenuItem");
            this.printMediaItemReportToolStripMenuItem.Click += new System.EventHandler(this.printMediaItemReportToolStripMenuItem_Click);
            // 
            // printMediaUsageReportToolStripMenuItem
            // 
            this.printMediaUsageReportToolStripMenuItem.Name = "printMediaUsageReportToolStripMenuItem";
            resources.ApplyResources(this.printMediaUsageReportToolStripMenuItem, "printMediaUsageReportToolStripMenuItem");
            this.printMediaUsageReportToolStripMenuItem.Click += new System.EventHandler(this.printMediaUsageReportToolStripMenuItem_Click);
            // 
            // printMediaErrorReportToolStripMenuItem
            // 
            this.printMediaErrorReportToolStripMenuItem.Name = "printMediaErrorReportToolStripMenuItem";
            resources.ApplyResources(this.printMediaErrorReportToolStripMenuItem, "printMediaErrorReportToolStripMenuItem");
            this.printMediaErrorReportToolStripMenuItem.Click += new System.EventHandler(this.printMediaErrorReportToolStripMenuItem_Click);
            // 
            // contextMenuStripShare
            // 
            this.contextMenuStripShare.Items.AddRange(new ToolStripItem[] {
                this.uploadToFenberacomToolStripMenuItem,
                this.toolStripMenuItem1,
                this.sendMediaItemReportToolStripMenuItem,
                this.sendMediaUsageReportToolStripMenuItem,
                this.sendMediaErrorReportToolStripMenuItem,
                this.toolStripMenuItem2,
                this.exportMediaItemReportToolStripMenuItem,
                this.exportMediaUsageReportToolStripMenuItem,
                this.exportMediaErrorReportToolStripMenuItem});
            this.contextMenuStripShare.Name = "contextMenuStripShare";
            resources.ApplyResources(this.contextMenuStripShare, "contextMenuStripShare");
            this.contextMenuStripShare.Opening += new CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStripShare.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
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
            // sendMediaItemReportToolStripMenuItem
            // 
            this.sendMediaItemReportToolStripMenuItem.Name = "sendMediaItemReportToolStripMenuItem";
            resources.ApplyResources(this.sendMediaItemReportToolStripMenuItem, "sendMediaItemReportToolStripMenuItem");
            this.sendMediaItemReportToolStripMenuItem.Click += new System.EventHandler(this.sendMediaItemReportToolStripMenuItem_Click);
            // 
            // sendMediaUsageReportToolStripMenuItem
            // 
            this.sendMediaUsageReportToolStripMenuItem.Name = "sendMediaUsageReportToolStripMenuItem";
            resources.ApplyResources(this.sendMediaUsageReportToolStripMenuItem, "sendMediaUsageReportToolStripMenuItem");
            this.sendMediaUsageReportToolStripMenuItem.Click += new System.EventHandler(this.sendMediaUsageReportToolStripMenuItem_Click);
            // 
            // sendMediaErrorReportToolStripMenuItem
            // 
            this.sendMediaErrorReportToolStripMenuItem.Name = "sendMediaErrorReportToolStripMenuItem";
            resources.ApplyResources(this.sendMediaErrorReportToolStripMenuItem, "sendMediaErrorReportToolStripMenuItem");
            this.sendMediaErrorReportToolStripMenuItem.Click += new System.EventHandler(this.sendMediaErrorReportToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // exportMediaItemReportToolStripMenuItem
            // 
            this.exportMediaItemReportToolStripMenuItem.Name = "exportMediaItemReportToolStripMenuItem";
            resources.ApplyResources(this.exportMediaItemReportToolStripMenuItem, "exportMediaItemReportToolStripMenuItem");
            this.exportMediaItemReportToolStripMenuItem.Click += new System.EventHandler(this.exportMediaItemReportToolStripMenuItem_Click);
            // 
            // exportMediaUsageReportToolStripMenuItem
            // 
            this.exportMediaUsageReportToolStripMenuItem.Name = "exportMediaUsageReportToolStripMenuItem";
            resources.ApplyResources(this.exportMediaUsageReportToolStripMenuItem, "exportMediaUsageReportToolStripMenuItem");
            this.exportMediaUsageReportToolStripMenuItem.Click += new System.EventHandler(this.exportMediaUsageReportToolStripMenuItem_Click);
            // 
            // exportMediaErrorReportToolStripMenuItem
            // 
            this.exportMediaErrorReportToolStripMenuItem.Name = "exportMediaErrorReportToolStripMenuItem";
            resources.ApplyResources(this.exportMediaErrorReportToolStripMenuItem, "exportMediaErrorReportToolStripMenuItem");
            this.exportMediaErrorReportToolStripMenuItem.Click += new System.EventHandler(this.exportMediaErrorReportToolStripMenuItem_Click);
            // 
            // contextMenuStripAdd
            // 
            this.contextMenuStripAdd.Items.AddRange(new ToolStripItem[] {
                this.addMediaToolStripMenuItem,
                this.typeANewStoryToolStripMenuItem,
                this.scanMediaToolStripMenuItem});
            this.contextMenuStripAdd.Name = "contextMenuStripAdd";
            resources.ApplyResources(this.contextMenuStripAdd, "contextMenuStripAdd");
            this.contextMenuStripAdd.Opening += new CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStripAdd.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
            // 
            // addMediaToolStripMenuItem
            // 
            this.addMediaToolStripMenuItem.Name = "addMediaToolStripMenuItem";
            resources.ApplyResources(this.addMediaToolStripMenuItem, "addMediaToolStripMenuItem");
            this.addMediaToolStripMenuItem.Click += new System.EventHandler(this.addMediaToolStripMenuItem_Click);
            // 
            // typeANewStoryToolStripMenuItem
            // 
            this.typeANewStoryToolStripMenuItem.Name = "typeANewStoryToolStripMenuItem";
            resources.ApplyResources(this.typeANewStoryToolStripMenuItem, "typeANewStoryToolStripMenuItem");
            this.typeANewStoryToolStripMenuItem.Click += new System.EventHandler(this.typeANewStoryToolStripMenuItem_Click);
            // 
            // scanMediaToolStripMenuItem
            // 
            this.scanMediaToolStripMenuItem.Name = "scanMediaToolStripMenuItem";
            resources.ApplyResources(this.scanMediaToolStripMenuItem, "scanMediaToolStripMenuItem");
            this.scanMediaToolStripMenuItem.Click += new System.EventHandler(this.scanMediaToolStripMenuItem_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 1000;
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 500;
            this.toolTip.ShowAlways = true;
            // 
            // MediaButtonPanel
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this._MediaButtonPanel);
            this.Name = "MediaButtonPanel";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.MediaButtonPanel_VisibleChanged);
            this.contextMenuStripPrint.ResumeLayout(false);
            this.contextMenuStripShare.ResumeLayout(false);
            this.contextMenuStripAdd.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public FTM.UI.Common.ButtonPanel _MediaButtonPanel;
        private ContextMenuStrip contextMenuStripPrint;
        private ToolStripMenuItem printMediaItemReportToolStripMenuItem;
        private ToolStripMenuItem printMediaUsageReportToolStripMenuItem;
        private ContextMenuStrip contextMenuStripShare;
        private ToolStripMenuItem uploadToFenberacomToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem exportMediaItemReportToolStripMenuItem;
        private ToolStripMenuItem exportMediaUsageReportToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem sendMediaItemReportToolStripMenuItem;
        private ToolStripMenuItem sendMediaUsageReportToolStripMenuItem;
        private ContextMenuStrip contextMenuStripAdd;
        private ToolStripMenuItem addMediaToolStripMenuItem;
        private ToolStripMenuItem scanMediaToolStripMenuItem;
        private ToolStripMenuItem printMediaItemToolStripMenuItem;
        private ToolTip toolTip;
        private ToolStripMenuItem typeANewStoryToolStripMenuItem;
        private ToolStripMenuItem printMediaErrorReportToolStripMenuItem;
        private ToolStripMenuItem sendMediaErrorReportToolStripMenuItem;
        private ToolStripMenuItem exportMediaErrorReportToolStripMenuItem;
    }
}
