namespace FTM.UI.TreeSharingModule
{
    partial class TreeSharingButtonPanel
    {
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.Button buttonAdd;
        public System.Windows.Forms.Button buttonDelete;
        public System.Windows.Forms.Button buttonStopAccess;
        public System.Windows.Forms.ImageList imageListButtonPanel;
        public System.Windows.Forms.Button buttonAddFact;
        public System.Windows.Forms.Button buttonAddNote;
        public System.Windows.Forms.Button buttonDeleteRH;
        public System.Windows.Forms.Button buttonTips;
        public System.Windows.Forms.Button buttonStats;
        private System.Windows.Forms.Integration.ElementHost statsPopupElementHost;
        private System.Windows.Forms.ToolStripControlHost statsMenu2ControlHost;
        private System.Windows.Forms.ToolStripDropDown statsPopup;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeSharingButtonPanel));
            this.imageListButtonPanel = new System.Windows.Forms.ImageList(this.components);
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonStopAccess = new System.Windows.Forms.Button();
            this.buttonAddFact = new System.Windows.Forms.Button();
            this.buttonAddNote = new System.Windows.Forms.Button();
            this.buttonDeleteRH = new System.Windows.Forms.Button();
            this.buttonTips = new System.Windows.Forms.Button();
            this.buttonStats = new System.Windows.Forms.Button();
            this.statsPopupElementHost = new System.Windows.Forms.Integration.ElementHost();
            this.statsPopup = new System.Windows.Forms.ToolStripDropDown();
            this.statsPopup.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListButtonPanel
            // 
            this.imageListButtonPanel.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListButtonPanel, "imageListButtonPanel");
            this.imageListButtonPanel.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonAdd.FlatAppearance.BorderSize = 0;
            this.buttonAdd.ImageList = this.imageListButtonPanel;
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFind_MouseDown);
            this.buttonAdd.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.buttonAdd.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonDelete.FlatAppearance.BorderSize = 0;
            this.buttonDelete.ImageList = this.imageListButtonPanel;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFind_MouseDown);
            this.buttonDelete.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.buttonDelete.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // buttonStopAccess
            // 
            resources.ApplyResources(this.buttonStopAccess, "buttonStopAccess");
            this.buttonStopAccess.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonStopAccess.FlatAppearance.BorderSize = 0;
            this.buttonStopAccess.ImageList = this.imageListButtonPanel;
            this.buttonStopAccess.Name = "buttonStopAccess";
            this.buttonStopAccess.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFind_MouseDown);
            this.buttonStopAccess.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.buttonStopAccess.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // buttonAddFact
            // 
            resources.ApplyResources(this.buttonAddFact, "buttonAddFact");
            this.buttonAddFact.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonAddFact.FlatAppearance.BorderSize = 0;
            this.buttonAddFact.ImageList = this.imageListButtonPanel;
            this.buttonAddFact.Name = "buttonAddFact";
            this.buttonAddFact.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFind_MouseDown);
            this.buttonAddFact.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.buttonAddFact.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // buttonAddNote
            // 
            resources.ApplyResources(this.buttonAddNote, "buttonAddNote");
            this.buttonAddNote.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonAddNote.FlatAppearance.BorderSize = 0;
            this.buttonAddNote.ImageList = this.imageListButtonPanel;
            this.buttonAddNote.Name = "buttonAddNote";
            this.buttonAddNote.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFind_MouseDown);
            this.buttonAddNote.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.buttonAddNote.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // buttonDeleteRH
            // 
            resources.ApplyResources(this.buttonDeleteRH, "buttonDeleteRH");
            this.buttonDeleteRH.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonDeleteRH.FlatAppearance.BorderSize = 0;
            this.buttonDeleteRH.ImageList = this.imageListButtonPanel;
            this.buttonDeleteRH.Name = "buttonDeleteRH";
            this.buttonDeleteRH.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFind_MouseDown);
            this.buttonDeleteRH.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.buttonDeleteRH.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // buttonTips
            // 
            resources.ApplyResources(this.buttonTips, "buttonTips");
            this.buttonTips.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonTips.FlatAppearance.BorderSize = 0;
            this.buttonTips.ImageList = this.imageListButtonPanel;
            this.buttonTips.Name = "buttonTips";
            this.buttonTips.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFind_MouseDown);
            this.buttonTips.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.buttonTips.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // buttonStats
            // 
            resources.ApplyResources(this.buttonStats, "buttonStats");
            this.buttonStats.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonStats.FlatAppearance.BorderSize = 0;
            this.buttonStats.ImageList = this.imageListButtonPanel;
            this.buttonStats.Name = "buttonStats";
            this.buttonStats.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFind_MouseDown);
            this.buttonStats.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.buttonStats.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            // 
            // statsPopupElementHost
            // 
            this.statsPopupElementHost.Name = "statsPopupElementHost";
            this.statsPopupElementHost.Padding = new System.Windows.Forms.Padding(0);
            this.statsPopupElementHost.Margin = new System.Windows.Forms.Padding(0);
            this.statsPopupElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statsPopupElementHost.AutoSize = true;
            // 
            // statsMenu2ControlHost
            // 
            this.statsMenu2ControlHost = new System.Windows.Forms.ToolStripControlHost(this.statsPopupElementHost);
            this.statsMenu2ControlHost.Padding = new System.Windows.Forms.Padding(0);
            this.statsMenu2ControlHost.BackColor = System.Drawing.Color.Transparent;
            // 
            // statsPopup
            // 
            this.statsPopup.Items.Add(this.statsMenu2ControlHost);
            // 
            // TreeSharingButtonPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonStats);
            this.Controls.Add(this.buttonTips);
            this.Controls.Add(this.buttonDeleteRH);
            this.Controls.Add(this.buttonAddNote);
            this.Controls.Add(this.buttonAddFact);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonStopAccess);
            this.Name = "TreeSharingButtonPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ButtonPanel_Load);
            this.statsPopup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
