namespace FTM.Media.Views
{
	partial class FindMediaDialog
	{
		private System.ComponentModel.IContainer components = null;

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
			this.delayTimer = new System.Windows.Forms.Timer(this.components);
			colCategories = new System.Windows.Forms.ColumnHeader();
			((System.ComponentModel.ISupportInitialize)(this.tbarMediaSize)).BeginInit();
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
			this.helpProvider.SetHelpKeyword(this.lstLists, resources.GetString("lstLists.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lstLists, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstLists.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lstLists, resources.GetString("lstLists.HelpString"));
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
			resources.ApplyResources(this.cbxViewBy, "cbxViewBy");
			this.cbxViewBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxViewBy.FormattingEnabled = true;
			this.helpProvider.SetHelpKeyword(this.cbxViewBy, resources.GetString("cbxViewBy.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.cbxViewBy, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxViewBy.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.cbxViewBy, resources.GetString("cbxViewBy.HelpString"));
			this.cbxViewBy.Items.AddRange(new object[] {
			resources.GetString("cbxViewBy.Items"),
			resources.GetString("cbxViewBy.Items1"),
			resources.GetString("cbxViewBy.Items2"),
			resources.GetString("cbxViewBy.Items3"),
			resources.GetString("cbxViewBy.Items4")});
			this.cbxViewBy.Name = "cbxViewBy";
			this.helpProvider.SetShowHelp(this.cbxViewBy, ((bool)(resources.GetObject("cbxViewBy.ShowHelp"))));
			this.cbxViewBy.TabStop = false;
			this.cbxViewBy.SelectedIndexChanged += new System.EventHandler(this.cbxViewBy_SelectedIndexChanged);
			// 
			// lblViewBy
			// 
			resources.ApplyResources(this.lblViewBy, "lblViewBy");
			this.helpProvider.SetHelpKeyword(this.lblViewBy, resources.GetString("lblViewBy.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblViewBy, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblViewBy.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblViewBy, resources.GetString("lblViewBy.HelpString"));
			this.lblViewBy.Name = "lblViewBy";
			this.helpProvider.SetShowHelp(this.lblViewBy, ((bool)(resources.GetObject("lblViewBy.ShowHelp"))));
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpProvider.SetHelpKeyword(this.btnOK, resources.GetString("btnOK.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnOK.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnOK, resources.GetString("btnOK.HelpString"));
			this.btnOK.Name = "btnOK";
			this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.btnCancel, resources.GetString("btnCancel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnCancel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnCancel, resources.GetString("btnCancel.HelpString"));
			this.btnCancel.Name = "btnCancel";
			this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
			this.btnHelp.Name = "btnHelp";
			this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// lblMediaCount
			// 
			resources.ApplyResources(this.lblMediaCount, "lblMediaCount");
			this.helpProvider.SetHelpKeyword(this.lblMediaCount, resources.GetString("lblMediaCount.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblMediaCount, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblMediaCount.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblMediaCount, resources.GetString("lblMediaCount.HelpString"));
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
			this.helpProvider.SetHelpKeyword(this.tbarMediaSize, resources.GetString("tbarMediaSize.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.tbarMediaSize, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tbarMediaSize.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.tbarMediaSize, resources.GetString("tbarMediaSize.HelpString"));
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
			this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
			this.label1.Name = "label1";
			this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// helpProvider
			// 
			resources.ApplyResources(this.helpProvider, "helpProvider");
			// 
			// mediaPanel
			// 
			resources.ApplyResources(this.mediaPanel, "mediaPanel");
			this.mediaPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.helpProvider.SetHelpKeyword(this.mediaPanel, resources.GetString("mediaPanel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.mediaPanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("mediaPanel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.mediaPanel, resources.GetString("mediaPanel.HelpString"));
			this.mediaPanel.Name = "mediaPanel";
			this.helpProvider.SetShowHelp(this.mediaPanel, ((bool)(resources.GetObject("mediaPanel.ShowHelp"))));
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
			this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.MinimumSize = new System.Drawing.Size(400, 250);
			this.Name = "FindMediaDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			((System.ComponentModel.ISupportInitialize)(this.tbarMediaSize)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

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
	}
}
