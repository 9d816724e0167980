namespace FTM.UI.Common
{
	partial class PeopleFilterDialog 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeopleFilterDialog));
			this.lstPerson = new System.Windows.Forms.ListView();
			this.colNameAll = new System.Windows.Forms.ColumnHeader();
			this.colBirthDateAll = new System.Windows.Forms.ColumnHeader();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.lblIndividualCountFilter = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnExcludeAll = new System.Windows.Forms.Button();
			this.btnExclude = new System.Windows.Forms.Button();
			this.btnFilterOut = new System.Windows.Forms.Button();
			this.btnFilterIn = new System.Windows.Forms.Button();
			this.btnDecendants = new System.Windows.Forms.Button();
			this.btnAncestors = new System.Windows.Forms.Button();
			this.btnIncludeAll = new System.Windows.Forms.Button();
			this.btnInclude = new System.Windows.Forms.Button();
			this.lstFilter = new System.Windows.Forms.ListView();
			this.colNameIncluded = new System.Windows.Forms.ColumnHeader();
			this.colBirthDateIncluded = new System.Windows.Forms.ColumnHeader();
			this.lblIncludedCount = new System.Windows.Forms.Label();
			this.lblIndividualCountList = new System.Windows.Forms.Label();
			this.lblListCount = new System.Windows.Forms.Label();
			this.btnFindPrev = new System.Windows.Forms.Button();
			this.btnFindNext = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTipList = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lstPerson
			// 
			resources.ApplyResources(this.lstPerson, "lstPerson");
			this.lstPerson.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNameAll,
            this.colBirthDateAll});
			this.lstPerson.FullRowSelect = true;
			this.lstPerson.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.helpProvider.SetHelpKeyword(this.lstPerson, resources.GetString("lstPerson.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lstPerson, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstPerson.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lstPerson, resources.GetString("lstPerson.HelpString"));
			this.lstPerson.HideSelection = false;
			this.lstPerson.MultiSelect = false;
			this.lstPerson.Name = "lstPerson";
			this.helpProvider.SetShowHelp(this.lstPerson, ((bool)(resources.GetObject("lstPerson.ShowHelp"))));
			this.lstPerson.ShowItemToolTips = true;
			this.toolTipList.SetToolTip(this.lstPerson, resources.GetString("lstPerson.ToolTip"));
			this.lstPerson.UseCompatibleStateImageBehavior = false;
			this.lstPerson.View = System.Windows.Forms.View.Details;
			this.lstPerson.VirtualMode = true;
			this.lstPerson.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lstAll_RetrieveVirtualItem);
			this.lstPerson.SelectedIndexChanged += new System.EventHandler(this.lstPerson_SelectedIndexChanged);
			this.lstPerson.DoubleClick += new System.EventHandler(this.lstPerson_DoubleClick);
			// 
			// colNameAll
			// 
			resources.ApplyResources(this.colNameAll, "colNameAll");
			// 
			// colBirthDateAll
			// 
			resources.ApplyResources(this.colBirthDateAll, "colBirthDateAll");
			// 
			// txtName
			// 
			resources.ApplyResources(this.txtName, "txtName");
			this.helpProvider.SetHelpKeyword(this.txtName, resources.GetString("txtName.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.txtName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtName.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.txtName, resources.GetString("txtName.HelpString"));
			this.txtName.Name = "txtName";
			this.helpProvider.SetShowHelp(this.txtName, ((bool)(resources.GetObject("txtName.ShowHelp"))));
			this.toolTipList.SetToolTip(this.txtName, resources.GetString("txtName.ToolTip"));
			this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
			this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.helpProvider.SetHelpKeyword(this.lblName, resources.GetString("lblName.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblName.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblName, resources.GetString("lblName.HelpString"));
			this.lblName.Name = "lblName";
			this.helpProvider.SetShowHelp(this.lblName, ((bool)(resources.GetObject("lblName.ShowHelp"))));
			this.toolTipList.SetToolTip(this.lblName, resources.GetString("lblName.ToolTip"));
			// 
			// lblIndividualCountFilter
			// 
			resources.ApplyResources(this.lblIndividualCountFilter, "lblIndividualCountFilter");
			this.helpProvider.SetHelpKeyword(this.lblIndividualCountFilter, resources.GetString("lblIndividualCountFilter.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblIndividualCountFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblIndividualCountFilter.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblIndividualCountFilter, resources.GetString("lblIndividualCountFilter.HelpString"));
			this.lblIndividualCountFilter.Name = "lblIndividualCountFilter";
			this.helpProvider.SetShowHelp(this.lblIndividualCountFilter, ((bool)(resources.GetObject("lblIndividualCountFilter.ShowHelp"))));
			this.toolTipList.SetToolTip(this.lblIndividualCountFilter, resources.GetString("lblIndividualCountFilter.ToolTip"));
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
			this.toolTipList.SetToolTip(this.btnOK, resources.GetString("btnOK.ToolTip"));
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
			this.btnHelp.Name = "btnHelp";
			this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnHelp, resources.GetString("btnHelp.ToolTip"));
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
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
			this.toolTipList.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnExcludeAll
			// 
			resources.ApplyResources(this.btnExcludeAll, "btnExcludeAll");
			this.helpProvider.SetHelpKeyword(this.btnExcludeAll, resources.GetString("btnExcludeAll.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnExcludeAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnExcludeAll.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnExcludeAll, resources.GetString("btnExcludeAll.HelpString"));
			this.btnExcludeAll.Name = "btnExcludeAll";
			this.helpProvider.SetShowHelp(this.btnExcludeAll, ((bool)(resources.GetObject("btnExcludeAll.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnExcludeAll, resources.GetString("btnExcludeAll.ToolTip"));
			this.btnExcludeAll.UseVisualStyleBackColor = true;
			this.btnExcludeAll.Click += new System.EventHandler(this.btnExcludeAll_Click);
			// 
			// btnExclude
			// 
			resources.ApplyResources(this.btnExclude, "btnExclude");
			this.helpProvider.SetHelpKeyword(this.btnExclude, resources.GetString("btnExclude.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnExclude, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnExclude.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnExclude, resources.GetString("btnExclude.HelpString"));
			this.btnExclude.Name = "btnExclude";
			this.helpProvider.SetShowHelp(this.btnExclude, ((bool)(resources.GetObject("btnExclude.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnExclude, resources.GetString("btnExclude.ToolTip"));
			this.btnExclude.UseVisualStyleBackColor = true;
			this.btnExclude.Click += new System.EventHandler(this.btnExclude_Click);
			// 
			// btnFilterOut
			// 
			resources.ApplyResources(this.btnFilterOut, "btnFilterOut");
			this.helpProvider.SetHelpKeyword(this.btnFilterOut, resources.GetString("btnFilterOut.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnFilterOut, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnFilterOut.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnFilterOut, resources.GetString("btnFilterOut.HelpString"));
			this.btnFilterOut.Name = "btnFilterOut";
			this.helpProvider.SetShowHelp(this.btnFilterOut, ((bool)(resources.GetObject("btnFilterOut.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnFilterOut, resources.GetString("btnFilterOut.ToolTip"));
			this.btnFilterOut.UseVisualStyleBackColor = true;
			this.btnFilterOut.Click += new System.EventHandler(this.btnFilterOut_Click);
			// 
			// btnFilterIn
			// 
			resources.ApplyResources(this.btnFilterIn, "btnFilterIn");
			this.helpProvider.SetHelpKeyword(this.btnFilterIn, resources.GetString("btnFilterIn.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnFilterIn, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnFilterIn.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnFilterIn, resources.GetString("btnFilterIn.HelpString"));
			this.btnFilterIn.Name = "btnFilterIn";
			this.helpProvider.SetShowHelp(this.btnFilterIn, ((bool)(resources.GetObject("btnFilterIn.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnFilterIn, resources.GetString("btnFilterIn.ToolTip"));
			this.btnFilterIn.UseVisualStyleBackColor = true;
			this.btnFilterIn.Click += new System.EventHandler(this.btnFilterIn_Click);
			// 
			// btnDecendants
			// 
			resources.ApplyResources(this.btnDecendants, "btnDecendants");
			this.helpProvider.SetHelpKeyword(this.btnDecendants, resources.GetString("btnDecendants.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnDecendants, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnDecendants.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnDecendants, resources.GetString("btnDecendants.HelpString"));
			this.btnDecendants.Name = "btnDecendants";
			this.helpProvider.SetShowHelp(this.btnDecendants, ((bool)(resources.GetObject("btnDecendants.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnDecendants, resources.GetString("btnDecendants.ToolTip"));
			this.btnDecendants.UseVisualStyleBackColor = true;
			this.btnDecendants.Click += new System.EventHandler(this.btnDecendants_Click);
			// 
			// btnAncestors
			// 
			resources.ApplyResources(this.btnAncestors, "btnAncestors");
			this.helpProvider.SetHelpKeyword(this.btnAncestors, resources.GetString("btnAncestors.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnAncestors, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnAncestors.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnAncestors, resources.GetString("btnAncestors.HelpString"));
			this.btnAncestors.Name = "btnAncestors";
			this.helpProvider.SetShowHelp(this.btnAncestors, ((bool)(resources.GetObject("btnAncestors.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnAncestors, resources.GetString("btnAncestors.ToolTip"));
			this.btnAncestors.UseVisualStyleBackColor = true;
			this.btnAncestors.Click += new System.EventHandler(this.btnAncestors_Click);
			// 
			// btnIncludeAll
			// 
			resources.ApplyResources(this.btnIncludeAll, "btnIncludeAll");
			this.helpProvider.SetHelpKeyword(this.btnIncludeAll, resources.GetString("btnIncludeAll.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnIncludeAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnIncludeAll.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnIncludeAll, resources.GetString("btnIncludeAll.HelpString"));
			this.btnIncludeAll.Name = "btnIncludeAll";
			this.helpProvider.SetShowHelp(this.btnIncludeAll, ((bool)(resources.GetObject("btnIncludeAll.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnIncludeAll, resources.GetString("btnIncludeAll.ToolTip"));
			this.btnIncludeAll.UseVisualStyleBackColor = true;
			this.btnIncludeAll.Click += new System.EventHandler(this.btnIncludeAll_Click);
			// 
			// btnInclude
			// 
			resources.ApplyResources(this.btnInclude, "btnInclude");
			this.helpProvider.SetHelpKeyword(this.btnInclude, resources.GetString("btnInclude.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnInclude, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnInclude.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnInclude, resources.GetString("btnInclude.HelpString"));
			this.btnInclude.Name = "btnInclude";
			this.helpProvider.SetShowHelp(this.btnInclude, ((bool)(resources.GetObject("btnInclude.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnInclude, resources.GetString("btnInclude.ToolTip"));
			this.btnInclude.UseVisualStyleBackColor = true;
			this.btnInclude.Click += new System.EventHandler(this.btnInclude_Click);
			// 
			// lstFilter
			// 
			resources.ApplyResources(this.lstFilter, "lstFilter");
			this.lstFilter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNameIncluded,
            this.colBirthDateIncluded});
			this.lstFilter.FullRowSelect = true;
			this.lstFilter.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.helpProvider.SetHelpKeyword(this.lstFilter, resources.GetString("lstFilter.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lstFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstFilter.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lstFilter, resources.GetString("lstFilter.HelpString"));
			this.lstFilter.HideSelection = false;
			this.lstFilter.MultiSelect = false;
			this.lstFilter.Name = "lstFilter";
			this.helpProvider.SetShowHelp(this.lstFilter, ((bool)(resources.GetObject("lstFilter.ShowHelp"))));
			this.lstFilter.ShowItemToolTips = true;
			this.toolTipList.SetToolTip(this.lstFilter, resources.GetString("lstFilter.ToolTip"));
			this.lstFilter.UseCompatibleStateImageBehavior = false;
			this.lstFilter.View = System.Windows.Forms.View.Details;
			this.lstFilter.VirtualMode = true;
			this.lstFilter.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listView1_RetrieveVirtualItem);
			this.lstFilter.DoubleClick += new System.EventHandler(this.lstFilter_DoubleClick);
			// 
			// colNameIncluded
			// 
			resources.ApplyResources(this.colNameIncluded, "colNameIncluded");
			// 
			// colBirthDateIncluded
			// 
			resources.ApplyResources(this.colBirthDateIncluded, "colBirthDateIncluded");
			// 
			// lblIncludedCount
			// 
			resources.ApplyResources(this.lblIncludedCount, "lblIncludedCount");
			this.helpProvider.SetHelpKeyword(this.lblIncludedCount, resources.GetString("lblIncludedCount.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblIncludedCount, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblIncludedCount.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblIncludedCount, resources.GetString("lblIncludedCount.HelpString"));
			this.lblIncludedCount.Name = "lblIncludedCount";
			this.helpProvider.SetShowHelp(this.lblIncludedCount, ((bool)(resources.GetObject("lblIncludedCount.ShowHelp"))));
			this.toolTipList.SetToolTip(this.lblIncludedCount, resources.GetString("lblIncludedCount.ToolTip"));
			// 
			// lblIndividualCountList
			// 
			resources.ApplyResources(this.lblIndividualCountList, "lblIndividualCountList");
			this.helpProvider.SetHelpKeyword(this.lblIndividualCountList, resources.GetString("lblIndividualCountList.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblIndividualCountList, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblIndividualCountList.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblIndividualCountList, resources.GetString("lblIndividualCountList.HelpString"));
			this.lblIndividualCountList.Name = "lblIndividualCountList";
			this.helpProvider.SetShowHelp(this.lblIndividualCountList, ((bool)(resources.GetObject("lblIndividualCountList.ShowHelp"))));
			this.toolTipList.SetToolTip(this.lblIndividualCountList, resources.GetString("lblIndividualCountList.ToolTip"));
			// 
			// lblListCount
			// 
			resources.ApplyResources(this.lblListCount, "lblListCount");
			this.helpProvider.SetHelpKeyword(this.lblListCount, resources.GetString("lblListCount.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblListCount, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblListCount.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblListCount, resources.GetString("lblListCount.HelpString"));
			this.lblListCount.Name = "lblListCount";
			this.helpProvider.SetShowHelp(this.lblListCount, ((bool)(resources.GetObject("lblListCount.ShowHelp"))));
			this.toolTipList.SetToolTip(this.lblListCount, resources.GetString("lblListCount.ToolTip"));
			// 
			// btnFindPrev
			// 
			resources.ApplyResources(this.btnFindPrev, "btnFindPrev");
			this.btnFindPrev.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
			this.helpProvider.SetHelpKeyword(this.btnFindPrev, resources.GetString("btnFindPrev.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnFindPrev, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnFindPrev.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnFindPrev, resources.GetString("btnFindPrev.HelpString"));
			this.btnFindPrev.Name = "btnFindPrev";
			this.helpProvider.SetShowHelp(this.btnFindPrev, ((bool)(resources.GetObject("btnFindPrev.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnFindPrev, resources.GetString("btnFindPrev.ToolTip"));
			this.btnFindPrev.UseVisualStyleBackColor = true;
			this.btnFindPrev.Click += new System.EventHandler(this.btnFindPrev_Click);
			// 
			// btnFindNext
			// 
			resources.ApplyResources(this.btnFindNext, "btnFindNext");
			this.btnFindNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
			this.helpProvider.SetHelpKeyword(this.btnFindNext, resources.GetString("btnFindNext.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnFindNext, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnFindNext.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnFindNext, resources.GetString("btnFindNext.HelpString"));
			this.btnFindNext.Name = "btnFindNext";
			this.helpProvider.SetShowHelp(this.btnFindNext, ((bool)(resources.GetObject("btnFindNext.ShowHelp"))));
			this.toolTipList.SetToolTip(this.btnFindNext, resources.GetString("btnFindNext.ToolTip"));
			this.btnFindNext.UseVisualStyleBackColor = true;
			this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
			// 
			// helpProvider
			// 
			resources.ApplyResources(this.helpProvider, "helpProvider");
			// 
			// PeopleFilterDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnFindPrev);
			this.Controls.Add(this.btnFindNext);
			this.Controls.Add(this.lblListCount);
			this.Controls.Add(this.lblIncludedCount);
			this.Controls.Add(this.lstFilter);
			this.Controls.Add(this.lstPerson);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblIndividualCountList);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblIndividualCountFilter);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnExcludeAll);
			this.Controls.Add(this.btnExclude);
			this.Controls.Add(this.btnFilterOut);
			this.Controls.Add(this.btnFilterIn);
			this.Controls.Add(this.btnDecendants);
			this.Controls.Add(this.btnAncestors);
			this.Controls.Add(this.btnIncludeAll);
			this.Controls.Add(this.btnInclude);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PeopleFilterDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.toolTipList.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.PeopleFilterDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ListView lstPerson;
		private System.Windows.Forms.ColumnHeader colNameAll;
		private System.Windows.Forms.ColumnHeader colBirthDateAll;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblIndividualCountFilter;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnExcludeAll;
		private System.Windows.Forms.Button btnExclude;
		private System.Windows.Forms.Button btnFilterOut;
		private System.Windows.Forms.Button btnFilterIn;
		private System.Windows.Forms.Button btnDecendants;
		private System.Windows.Forms.Button btnAncestors;
		private System.Windows.Forms.Button btnIncludeAll;
		private System.Windows.Forms.Button btnInclude;
		private System.Windows.Forms.ListView lstFilter;
		private System.Windows.Forms.ColumnHeader colNameIncluded;
		private System.Windows.Forms.ColumnHeader colBirthDateIncluded;
		private System.Windows.Forms.Label lblIncludedCount;
		private System.Windows.Forms.Label lblIndividualCountList;
		private System.Windows.Forms.Label lblListCount;
		private System.Windows.Forms.Button btnFindPrev;
		private System.Windows.Forms.Button btnFindNext;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTipList;
	}
}
