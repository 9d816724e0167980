namespace FTM.UI.SourceModule
{
    partial class SourcesPeoplePlaceView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SourcesPeoplePlaceView));
            this.lstLinks = new System.Windows.Forms.ListView();
            this.colLink = new System.Windows.Forms.ColumnHeader();
            this.colFact = new System.Windows.Forms.ColumnHeader();
            this.colRating = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewLinkToPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnlink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEditPerson = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGoto = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pictLoading = new System.Windows.Forms.PictureBox();
            this.lblLoading = new System.Windows.Forms.Label();
            this.panelWhatToDo = new System.Windows.Forms.Panel();
            this.lblAddTaskTitle = new System.Windows.Forms.Label();
            this.pictArrow = new System.Windows.Forms.PictureBox();
            this.lblAddLink = new System.Windows.Forms.Label();
            this.toolStrip = new FTM.Shared.Controls.ToolStripEx();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbRate = new System.Windows.Forms.ToolStripButton();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).BeginInit();
            this.panelWhatToDo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictArrow)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstLinks
            // 
            resources.ApplyResources(this.lstLinks, "lstLinks");
            this.lstLinks.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstLinks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLink,
            this.colFact,
            this.colRating});
            this.lstLinks.ContextMenuStrip = this.contextMenu;
            this.lstLinks.FullRowSelect = true;
            this.lstLinks.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstLinks.Groups"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstLinks.Groups1")))});
            this.lstLinks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstLinks.HideSelection = false;
            this.lstLinks.MultiSelect = false;
            this.lstLinks.Name = "lstLinks";
            this.lstLinks.OwnerDraw = true;
            this.lstLinks.ShowItemToolTips = true;
            this.lstLinks.SmallImageList = this.imageList;
            this.lstLinks.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstLinks.Tag = "";
            this.lstLinks.UseCompatibleStateImageBehavior = false;
            this.lstLinks.View = System.Windows.Forms.View.Details;
            this.lstLinks.VirtualMode = true;
            this.lstLinks.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lstLinks_DrawColumnHeader);
            this.lstLinks.SelectedIndexChanged += new System.EventHandler(this.lstLinks_SelectedIndexChanged);
            this.lstLinks.DoubleClick += new System.EventHandler(this.lstLinks_DoubleClick);
            this.lstLinks.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lstLinks_RetrieveVirtualItem);
            this.lstLinks.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstLinks_KeyUp);
            this.lstLinks.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstLinks_KeyDown);
            this.lstLinks.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lstLinks_DrawSubItem);
            // 
            // colLink
            // 
            resources.ApplyResources(this.colLink, "colLink");
            // 
            // colFact
            // 
            resources.ApplyResources(this.colFact, "colFact");
            // 
            // colRating
            // 
            resources.ApplyResources(this.colRating, "colRating");
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewLinkToPersonToolStripMenuItem,
            this.menuRate,
            this.menuUnlink,
            this.toolStripSeparator1,
            this.menuEditPerson,
            this.menuGoto});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // addNewLinkToPersonToolStripMenuItem
            // 
            this.addNewLinkToPersonToolStripMenuItem.Name = "addNewLinkToPersonToolStripMenuItem";
            resources.ApplyResources(this.addNewLinkToPersonToolStripMenuItem, "addNewLinkToPersonToolStripMenuItem");
            this.addNewLinkToPersonToolStripMenuItem.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // menuRate
            // 
            this.menuRate.Name = "menuRate";
            resources.ApplyResources(this.menuRate, "menuRate");
            this.menuRate.Click += new System.EventHandler(this.tsbRate_Click);
            // 
            // menuUnlink
            // 
            this.menuUnlink.Name = "menuUnlink";
            resources.ApplyResources(this.menuUnlink, "menuUnlink");
            this.menuUnlink.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuEditPerson
            // 
            this.menuEditPerson.Name = "menuEditPerson";
            resources.ApplyResources(this.menuEditPerson, "menuEditPerson");
            this.menuEditPerson.Click += new System.EventHandler(this.menuEditPerson_Click);
            // 
            // menuGoto
            // 
            this.menuGoto.Name = "menuGoto";
            resources.ApplyResources(this.menuGoto, "menuGoto");
            this.menuGoto.Click += new System.EventHandler(this.lstLinks_DoubleClick);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // pictLoading
            // 
            resources.ApplyResources(this.pictLoading, "pictLoading");
            this.pictLoading.Name = "pictLoading";
            this.pictLoading.TabStop = false;
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // panelWhatToDo
            // 
            this.panelWhatToDo.Controls.Add(this.lblAddTaskTitle);
            this.panelWhatToDo.Controls.Add(this.pictArrow);
            this.panelWhatToDo.Controls.Add(this.lblAddLink);
            resources.ApplyResources(this.panelWhatToDo, "panelWhatToDo");
            this.panelWhatToDo.Name = "panelWhatToDo";
            // 
            // lblAddTaskTitle
            // 
            resources.ApplyResources(this.lblAddTaskTitle, "lblAddTaskTitle");
            this.lblAddTaskTitle.ForeColor = System.Drawing.Color.DarkGray;
            this.lblAddTaskTitle.Name = "lblAddTaskTitle";
            // 
            // pictArrow
            // 
            resources.ApplyResources(this.pictArrow, "pictArrow");
            this.pictArrow.Name = "pictArrow";
            this.pictArrow.TabStop = false;
            // 
            // lblAddLink
            // 
            resources.ApplyResources(this.lblAddLink, "lblAddLink");
            this.lblAddLink.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblAddLink.ForeColor = System.Drawing.Color.DarkGray;
            this.lblAddLink.Name = "lblAddLink";
            // 
            // toolStrip
            // 
            this.toolStrip.ClickThrough = true;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbDelete,
            this.tsbRate});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip.SuppressHighlighting = false;
            this.toolStrip.TabStop = true;
            // 
            // tsbAdd
            // 
            resources.ApplyResources(this.tsbAdd, "tsbAdd");
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbDelete, "tsbDelete");
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // tsbRate
            // 
            this.tsbRate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbRate, "tsbRate");
            this.tsbRate.Name = "tsbRate";
            this.tsbRate.Click += new System.EventHandler(this.tsbRate_Click);
            // 
            // SourcesPeoplePlaceView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelWhatToDo);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.lstLinks);
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.pictLoading);
            this.Name = "SourcesPeoplePlaceView";
            resources.ApplyResources(this, "$this");
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).EndInit();
            this.panelWhatToDo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictArrow)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lstLinks;
        private System.Windows.Forms.ColumnHeader colLink;
        private System.Windows.Forms.ColumnHeader colFact;
        private FTM.Shared.Controls.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.ToolStripButton tsbRate;
        private System.Windows.Forms.ColumnHeader colRating;
        private System.Windows.Forms.Panel panelWhatToDo;
        private System.Windows.Forms.PictureBox pictArrow;
        private System.Windows.Forms.ToolStripButton tsbAdd;
        private System.Windows.Forms.Label lblAddTaskTitle;
        private System.Windows.Forms.Label lblAddLink;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuUnlink;
        private System.Windows.Forms.ToolStripMenuItem menuGoto;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStripMenuItem menuRate;
        private System.Windows.Forms.PictureBox pictLoading;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem addNewLinkToPersonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuEditPerson;

    }
}
