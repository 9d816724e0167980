namespace FTM.UI.Common
{
    partial class WebLinksTabView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLinksTabView));
            this.lblAddTask = new System.Windows.Forms.Label();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuAddLink = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditLink = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeleteLink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuGotoLink = new System.Windows.Forms.ToolStripMenuItem();
            this.panelWhatToDo = new System.Windows.Forms.Panel();
            this.lblAddLinksTitle = new System.Windows.Forms.Label();
            this.lstLinks = new FTM.Shared.Controls.ThemedListView();
            this.colLinkName = new System.Windows.Forms.ColumnHeader();
            this.colLinkAddress = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip = new FTM.Shared.Controls.ToolStripEx();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbGoto = new System.Windows.Forms.ToolStripButton();
            this.contextMenu.SuspendLayout();
            this.panelWhatToDo.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAddTask
            // 
            resources.ApplyResources(this.lblAddTask, "lblAddTask");
            this.lblAddTask.ContextMenuStrip = this.contextMenu;
            this.lblAddTask.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAddTask.ForeColor = System.Drawing.Color.DarkGray;
            this.lblAddTask.Name = "lblAddTask";
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAddLink,
            this.menuEditLink,
            this.menuDeleteLink,
            this.toolStripMenuItem1,
            this.menuGotoLink});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // menuAddLink
            // 
            this.menuAddLink.Name = "menuAddLink";
            resources.ApplyResources(this.menuAddLink, "menuAddLink");
            this.menuAddLink.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // menuEditLink
            // 
            this.menuEditLink.Name = "menuEditLink";
            resources.ApplyResources(this.menuEditLink, "menuEditLink");
            this.menuEditLink.Click += new System.EventHandler(this.tsbEdit_Click);
            // 
            // menuDeleteLink
            // 
            this.menuDeleteLink.Name = "menuDeleteLink";
            resources.ApplyResources(this.menuDeleteLink, "menuDeleteLink");
            this.menuDeleteLink.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // menuGotoLink
            // 
            this.menuGotoLink.Name = "menuGotoLink";
            resources.ApplyResources(this.menuGotoLink, "menuGotoLink");
            this.menuGotoLink.Click += new System.EventHandler(this.tsbGoto_Click);
            // 
            // panelWhatToDo
            // 
            this.panelWhatToDo.ContextMenuStrip = this.contextMenu;
            this.panelWhatToDo.Controls.Add(this.lblAddLinksTitle);
            this.panelWhatToDo.Controls.Add(this.lblAddTask);
            resources.ApplyResources(this.panelWhatToDo, "panelWhatToDo");
            this.panelWhatToDo.Name = "panelWhatToDo";
            // 
            // lblAddLinksTitle
            // 
            resources.ApplyResources(this.lblAddLinksTitle, "lblAddLinksTitle");
            this.lblAddLinksTitle.AutoEllipsis = true;
            this.lblAddLinksTitle.ContextMenuStrip = this.contextMenu;
            this.lblAddLinksTitle.ForeColor = System.Drawing.Color.DarkGray;
            this.lblAddLinksTitle.Name = "lblAddLinksTitle";
            this.lblAddLinksTitle.Click += new System.EventHandler(this.lblAddLinksTitle_Click);
            // 
            // lstLinks
            // 
            resources.ApplyResources(this.lstLinks, "lstLinks");
            this.lstLinks.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstLinks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLinkName,
            this.colLinkAddress});
            this.lstLinks.ContextMenuStrip = this.contextMenu;
            this.lstLinks.FullRowSelect = true;
            this.lstLinks.HideSelection = false;
            this.lstLinks.MultiSelect = false;
            this.lstLinks.Name = "lstLinks";
            this.lstLinks.OwnerDraw = true;
            this.lstLinks.ShowItemToolTips = true;
            this.lstLinks.SmallImageList = this.imageList;
            this.lstLinks.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstLinks.UseCompatibleStateImageBehavior = false;
            this.lstLinks.UseThemedColor = true;
            this.lstLinks.View = System.Windows.Forms.View.Details;
            this.lstLinks.DrawListSubItem += new System.EventHandler<FTM.Shared.Controls.DrawThemedListViewSubItemEventArgs>(this.lstLinks_DrawListSubItem);
            this.lstLinks.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstLinks_ColumnClick);
            this.lstLinks.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lstLinks_ColumnWidthChanged);
            this.lstLinks.SelectedIndexChanged += new System.EventHandler(this.lstLinks_SelectedIndexChanged);
            this.lstLinks.SizeChanged += new System.EventHandler(this.lstLinks_SizeChanged);
            this.lstLinks.DoubleClick += new System.EventHandler(this.lstLinks_DoubleClick);
            this.lstLinks.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstLinks_KeyDown);
            this.lstLinks.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstLinks_KeyUp);
            this.lstLinks.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstLinks_MouseClick);
            this.lstLinks.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lstLinks_MouseMove);
            // 
            // colLinkName
            // 
            resources.ApplyResources(this.colLinkName, "colLinkName");
            // 
            // colLinkAddress
            // 
            resources.ApplyResources(this.colLinkAddress, "colLinkAddress");
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolStrip
            // 
            this.toolStrip.ClickThrough = true;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbEdit,
            this.tsbDelete,
            this.tsbGoto});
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
            // tsbEdit
            // 
            this.tsbEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbEdit, "tsbEdit");
            this.tsbEdit.Name = "tsbEdit";
            this.tsbEdit.Click += new System.EventHandler(this.tsbEdit_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbDelete, "tsbDelete");
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // tsbGoto
            // 
            this.tsbGoto.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbGoto, "tsbGoto");
            this.tsbGoto.Name = "tsbGoto";
            this.tsbGoto.Click += new System.EventHandler(this.tsbGoto_Click);
            // 
            // WebLinksTabView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelWhatToDo);
            this.Controls.Add(this.lstLinks);
            this.Controls.Add(this.toolStrip);
            this.Name = "WebLinksTabView";
            resources.ApplyResources(this, "$this");
            this.contextMenu.ResumeLayout(false);
            this.panelWhatToDo.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private FTM.Shared.Controls.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton tsbAdd;
        private System.Windows.Forms.ToolStripButton tsbEdit;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private FTM.Shared.Controls.ThemedListView lstLinks;
        private System.Windows.Forms.Label lblAddTask;
        private System.Windows.Forms.Panel panelWhatToDo;
        private System.Windows.Forms.Label lblAddLinksTitle;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuAddLink;
        private System.Windows.Forms.ToolStripMenuItem menuEditLink;
        private System.Windows.Forms.ToolStripMenuItem menuDeleteLink;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ColumnHeader colLinkName;
        private System.Windows.Forms.ColumnHeader colLinkAddress;
        private System.Windows.Forms.ToolStripButton tsbGoto;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuGotoLink;
    }
}
