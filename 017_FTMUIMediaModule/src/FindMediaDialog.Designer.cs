namespace FTM.UI.MediaModule
{
    partial class FindMediaDialog
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ListView lstLists;
        private System.Windows.Forms.ComboBox cbxViewBy;
        private System.Windows.Forms.Label lblViewBy;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.ColumnHeader colMedia;
        private System.Windows.Forms.Label lblMediaCount;
        private System.Windows.Forms.TrackBar tbarMediaSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Timer delayTimer;
        private System.Windows.Forms.Panel mediaPanel;
        private System.Windows.Forms.Button buttonAddNewMedia;
        private System.Windows.Forms.Label labelNoItems;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader colCategories;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindMediaDialog));
            this.lstLists = new System.Windows.Forms.ListView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cbxViewBy = new System.Windows.Forms.ComboBox();
            this.lblViewBy = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblMediaCount = new System.Windows.Forms.Label();
            this.colMedia = new System.Windows.Forms.ColumnHeader();
            this.tbarMediaSize = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.mediaPanel = new System.Windows.Forms.Panel();
            this.labelNoItems = new System.Windows.Forms.Label();
            this.buttonAddNewMedia = new System.Windows.Forms.Button();
            this.delayTimer = new System.Windows.Forms.Timer(this.components);
            colCategories = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.tbarMediaSize)).BeginInit();
            this.mediaPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // colCategories
            // 
            resources.ApplyResources(colCategories, "colCategories");
            // 
            // lstLists
            // 
            resources.ApplyResources(this.lstLists, "lstLists");
            this.lstLists.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colCategories});
            this.lstLists.FullRowSelect = true;
            this.lstLists.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstLists.HideSelection = false;
            this.lstLists.MultiSelect = false;
            this.lstLists.Name = "lstLists";
            this.helpProvider.SetShowHelp(this.lstLists, ((bool)(resources.GetObject("lstLists.ShowHelp"))));
            this.lstLists.ShowItemToolTips = true;
            this.lstLists.SmallImageList = this.imageList;
            this.lstLists.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstLists.UseCompatibleStateImageBehavior = false;
            this.lstLists.View = System.Windows.Forms.View.Details;
            this.lstLists.VirtualMode = true;
            this.lstLists.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lstLists_RetrieveVirtualItem);
            this.lstLists.SearchForVirtualItem += new System.Windows.Forms.SearchForVirtualItemEventHandler(this.lstLists_SearchForVirtualItem);
            this.lstLists.SelectedIndexChanged += new System.EventHandler(this.lstLists_SelectedIndexChanged);
            this.lstLists.Enter += new System.EventHandler(this.lstLists_Enter);
            this.lstLists.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lstLists_KeyPress);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.White;
            // 
            // cbxViewBy
            // 
            this.cbxViewBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxViewBy.FormattingEnabled = true;
            this.cbxViewBy.Items.AddRange(new object[] {
            resources.GetString("cbxViewBy.Items"),
            resources.GetString("cbxViewBy.Items1"),
            resources.GetString("cbxViewBy.Items2"),
            resources.GetString("cbxViewBy.Items3"),
            resources.GetString("cbxViewBy.Items4")});
            resources.ApplyResources(this.cbxViewBy, "cbxViewBy");
            this.cbxViewBy.Name = "cbxViewBy";
            this.helpProvider.SetShowHelp(this.cbxViewBy, ((bool)(resources.GetObject("cbxViewBy.ShowHelp"))));
            this.cbxViewBy.TabStop = false;
            this.cbxViewBy.SelectedIndexChanged += new System.EventHandler(this.cbxViewBy_SelectedIndexChanged);
            // 
            // lblViewBy
            // 
            resources.ApplyResources(this.lblViewBy, "lblViewBy");
            this.lblViewBy.Name = "lblViewBy";
            this.helpProvider.SetShowHelp(this.lblViewBy, ((bool)(resources.GetObject("lblViewBy.ShowHelp"))));
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lblMediaCount
            // 
            resources.ApplyResources(this.lblMediaCount, "lblMediaCount");
            this.lblMediaCount.Name = "lblMediaCount";
            this.helpProvider.SetShowHelp(this.lblMediaCount, ((bool)(resources.GetObject("lblMediaCount.ShowHelp"))));
            // 
            // colMedia
            // 
            resources.ApplyResources(this.colMedia, "colMedia");
            // 
            // tbarMediaSize
            // 
            resources.ApplyResources(this.tbarMediaSize, "tbarMediaSize");
            this.tbarMediaSize.LargeChange = 1;
            this.tbarMediaSize.Maximum = 4;
            this.tbarMediaSize.Name = "tbarMediaSize";
            this.helpProvider.SetShowHelp(this.tbarMediaSize, ((bool)(resources.GetObject("tbarMediaSize.ShowHelp"))));
            this.tbarMediaSize.Value = 2;
            this.tbarMediaSize.Scroll += new System.EventHandler(this.tbarMediaSize_Scroll);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // mediaPanel
            // 
            resources.ApplyResources(this.mediaPanel, "mediaPanel");
            this.mediaPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mediaPanel.Controls.Add(this.labelNoItems);
            this.helpProvider.SetHelpKeyword(this.mediaPanel, resources.GetString("mediaPanel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.mediaPanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("mediaPanel.HelpNavigator"))));
            this.mediaPanel.Name = "mediaPanel";
            this.helpProvider.SetShowHelp(this.mediaPanel, ((bool)(resources.GetObject("mediaPanel.ShowHelp"))));
            // 
            // labelNoItems
            // 
            this.labelNoItems.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.labelNoItems, "labelNoItems");
            this.labelNoItems.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelNoItems.Name = "labelNoItems";
            // 
            // buttonAddNewMedia
            // 
            resources.ApplyResources(this.buttonAddNewMedia, "buttonAddNewMedia");
            this.buttonAddNewMedia.Name = "buttonAddNewMedia";
            this.helpProvider.SetShowHelp(this.buttonAddNewMedia, ((bool)(resources.GetObject("buttonAddNewMedia.ShowHelp"))));
            this.buttonAddNewMedia.UseVisualStyleBackColor = true;
            this.buttonAddNewMedia.Click += new System.EventHandler(this.buttonAddNewMedia_Click);
            // 
            // delayTimer
            // 
            this.delayTimer.Interval = 500;
            this.delayTimer.Tick += new System.EventHandler(this.delayTimer_Tick);
            // 
            // FindMediaDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonAddNewMedia);
            this.Controls.Add(this.mediaPanel);
            this.Controls.Add(this.lblViewBy);
            this.Controls.Add(this.tbarMediaSize);
            this.Controls.Add(this.lblMediaCount);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbxViewBy);
            this.Controls.Add(this.lstLists);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "FindMediaDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ((System.ComponentModel.ISupportInitialize)(this.tbarMediaSize)).EndInit();
            this.mediaPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
