namespace FTM.UI.Common
{
    partial class ChangeFactData
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeFactData));
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle privateCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this._dataGrid = new System.Windows.Forms.DataGridView();
            this.colCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colOwner = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPlace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPrivate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmbMoveData = new System.Windows.Forms.ComboBox();
            this.chkMoveData = new System.Windows.Forms.CheckBox();
            this.cmbPrivateStatus = new System.Windows.Forms.ComboBox();
            this.chkChangePrivateStatus = new System.Windows.Forms.CheckBox();
            this.lblLoading = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCheckAll = new System.Windows.Forms.Button();
            this.btnUncheckAll = new System.Windows.Forms.Button();
            this.divider = new System.Windows.Forms.Label();
            this.chkChangeFactType = new System.Windows.Forms.CheckBox();
            this.cmbFactType = new System.Windows.Forms.ComboBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.radioAll = new System.Windows.Forms.RadioButton();
            this.radioSelected = new System.Windows.Forms.RadioButton();
            this.radioItemsLabel = new System.Windows.Forms.Label();
            this._loadingPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).BeginInit();
            this._loadingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.helpProvider.SetShowHelp(this.btnClose, ((bool)(resources.GetObject("btnClose.ShowHelp"))));
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.helpProvider.SetShowHelp(this.btnOk, ((bool)(resources.GetObject("btnOk.ShowHelp"))));
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // _dataGrid
            // 
            this._dataGrid.AllowUserToAddRows = false;
            this._dataGrid.AllowUserToDeleteRows = false;
            this._dataGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this._dataGrid, "_dataGrid");
            this._dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this._dataGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeaderStyle.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._dataGrid.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this._dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCheck,
            this.colOwner,
            this.colDate,
            this.colPlace,
            this.colDescription,
            this.colPrivate});
            this._dataGrid.MultiSelect = false;
            this._dataGrid.Name = "_dataGrid";
            this._dataGrid.ReadOnly = true;
            this._dataGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this._dataGrid.RowHeadersVisible = false;
            this._dataGrid.RowTemplate.Height = 24;
            this._dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.helpProvider.SetShowHelp(this._dataGrid, ((bool)(resources.GetObject("_dataGrid.ShowHelp"))));
            this._dataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGrid_CellClick);
            this._dataGrid.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this._dataGrid_SortCompare);
            // 
            // colCheck
            // 
            this.colCheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colCheck.FillWeight = 10F;
            this.colCheck.Frozen = true;
            resources.ApplyResources(this.colCheck, "colCheck");
            this.colCheck.Name = "colCheck";
            this.colCheck.ReadOnly = true;
            this.colCheck.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colCheck.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // colOwner
            // 
            this.colOwner.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colOwner.FillWeight = 34.65909F;
            resources.ApplyResources(this.colOwner, "colOwner");
            this.colOwner.Name = "colOwner";
            this.colOwner.ReadOnly = true;
            this.colOwner.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colDate
            // 
            this.colDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colDate, "colDate");
            this.colDate.Name = "colDate";
            this.colDate.ReadOnly = true;
            this.colDate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colPlace
            // 
            this.colPlace.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colPlace.FillWeight = 69.31818F;
            resources.ApplyResources(this.colPlace, "colPlace");
            this.colPlace.Name = "colPlace";
            this.colPlace.ReadOnly = true;
            this.colPlace.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.FillWeight = 61.02273F;
            resources.ApplyResources(this.colDescription, "colDescription");
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            this.colDescription.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colPrivate
            // 
            this.colPrivate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            privateCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colPrivate.DefaultCellStyle = privateCellStyle;
            resources.ApplyResources(this.colPrivate, "colPrivate");
            this.colPrivate.Name = "colPrivate";
            this.colPrivate.ReadOnly = true;
            this.colPrivate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // cmbMoveData
            // 
            resources.ApplyResources(this.cmbMoveData, "cmbMoveData");
            this.cmbMoveData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMoveData.FormattingEnabled = true;
            this.cmbMoveData.Items.AddRange(new object[] {
            resources.GetString("cmbMoveData.Items"),
            resources.GetString("cmbMoveData.Items1"),
            resources.GetString("cmbMoveData.Items2")});
            this.cmbMoveData.Name = "cmbMoveData";
            this.helpProvider.SetShowHelp(this.cmbMoveData, ((bool)(resources.GetObject("cmbMoveData.ShowHelp"))));
            // 
            // chkMoveData
            // 
            resources.ApplyResources(this.chkMoveData, "chkMoveData");
            this.chkMoveData.Name = "chkMoveData";
            this.helpProvider.SetShowHelp(this.chkMoveData, ((bool)(resources.GetObject("chkMoveData.ShowHelp"))));
            this.chkMoveData.UseVisualStyleBackColor = true;
            this.chkMoveData.Click += new System.EventHandler(this.chkMoveData_Click);
            // 
            // cmbPrivateStatus
            // 
            resources.ApplyResources(this.cmbPrivateStatus, "cmbPrivateStatus");
            this.cmbPrivateStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrivateStatus.FormattingEnabled = true;
            this.cmbPrivateStatus.Items.AddRange(new object[] {
            resources.GetString("cmbPrivateStatus.Items"),
            resources.GetString("cmbPrivateStatus.Items1")});
            this.cmbPrivateStatus.Name = "cmbPrivateStatus";
            this.helpProvider.SetShowHelp(this.cmbPrivateStatus, ((bool)(resources.GetObject("cmbPrivateStatus.ShowHelp"))));
            // 
            // chkChangePrivateStatus
            // 
            resources.ApplyResources(this.chkChangePrivateStatus, "chkChangePrivateStatus");
            this.chkChangePrivateStatus.Name = "chkChangePrivateStatus";
            this.helpProvider.SetShowHelp(this.chkChangePrivateStatus, ((bool)(resources.GetObject("chkChangePrivateStatus.ShowHelp"))));
            this.chkChangePrivateStatus.UseVisualStyleBackColor = true;
            this.chkChangePrivateStatus.Click += new System.EventHandler(this.chkChangePrivateStatus_Click);
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.CausesValidation = false;
            this.lblLoading.Image = global::FTM.UI.Common.Properties.Resources.FamilySearchFactNotNeeded;
            this.lblLoading.Name = "lblLoading";
            this.helpProvider.SetShowHelp(this.lblLoading, ((bool)(resources.GetObject("lblLoading.ShowHelp"))));
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCheckAll
            // 
            resources.ApplyResources(this.btnCheckAll, "btnCheckAll");
            this.btnCheckAll.Name = "btnCheckAll";
            this.helpProvider.SetShowHelp(this.btnCheckAll, ((bool)(resources.GetObject("btnCheckAll.ShowHelp"))));
            this.btnCheckAll.UseVisualStyleBackColor = true;
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            // 
            // btnUncheckAll
            // 
            resources.ApplyResources(this.btnUncheckAll, "btnUncheckAll");
            this.btnUncheckAll.Name = "btnUncheckAll";
            this.helpProvider.SetShowHelp(this.btnUncheckAll, ((bool)(resources.GetObject("btnUncheckAll.ShowHelp"))));
            this.btnUncheckAll.UseVisualStyleBackColor = true;
            this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
            // 
            // divider
            // 
            resources.ApplyResources(this.divider, "divider");
            this.divider.BackColor = System.Drawing.Color.Black;
            this.divider.Name = "divider";
            this.helpProvider.SetShowHelp(this.divider, ((bool)(resources.GetObject("divider.ShowHelp"))));
            // 
            // chkChangeFactType
            // 
            resources.ApplyResources(this.chkChangeFactType, "chkChangeFactType");
            this.chkChangeFactType.Name = "chkChangeFactType";
            this.helpProvider.SetShowHelp(this.chkChangeFactType, ((bool)(resources.GetObject("chkChangeFactType.ShowHelp"))));
            this.chkChangeFactType.UseVisualStyleBackColor = true;
            this.chkChangeFactType.Click += new System.EventHandler(this.chkChangeFactType_Click);
            // 
            // cmbFactType
            // 
            resources.ApplyResources(this.cmbFactType, "cmbFactType");
            this.cmbFactType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFactType.FormattingEnabled = true;
            this.cmbFactType.Name = "cmbFactType";
            this.helpProvider.SetShowHelp(this.cmbFactType, ((bool)(resources.GetObject("cmbFactType.ShowHelp"))));
            // 
            // lblHeader
            // 
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.Name = "lblHeader";
            this.helpProvider.SetShowHelp(this.lblHeader, ((bool)(resources.GetObject("lblHeader.ShowHelp"))));
            // 
            // radioAll
            // 
            resources.ApplyResources(this.radioAll, "radioAll");
            this.radioAll.Checked = true;
            this.radioAll.Name = "radioAll";
            this.helpProvider.SetShowHelp(this.radioAll, ((bool)(resources.GetObject("radioAll.ShowHelp"))));
            this.radioAll.TabStop = true;
            this.radioAll.UseVisualStyleBackColor = true;
            this.radioAll.CheckedChanged += new System.EventHandler(this.radioAll_CheckedChanged);
            // 
            // radioSelected
            // 
            resources.ApplyResources(this.radioSelected, "radioSelected");
            this.radioSelected.Name = "radioSelected";
            this.helpProvider.SetShowHelp(this.radioSelected, ((bool)(resources.GetObject("radioSelected.ShowHelp"))));
            this.radioSelected.UseVisualStyleBackColor = true;
            this.radioSelected.CheckedChanged += new System.EventHandler(this.radioSelected_CheckedChanged);
            // 
            // radioItemsLabel
            // 
            resources.ApplyResources(this.radioItemsLabel, "radioItemsLabel");
            this.radioItemsLabel.Name = "radioItemsLabel";
            this.helpProvider.SetShowHelp(this.radioItemsLabel, ((bool)(resources.GetObject("radioItemsLabel.ShowHelp"))));
            // 
            // _loadingPanel
            // 
            resources.ApplyResources(this._loadingPanel, "_loadingPanel");
            this._loadingPanel.Controls.Add(this.lblLoading, 0, 0);
            this._loadingPanel.Name = "_loadingPanel";
            // 
            // ChangeFactData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._loadingPanel);
            this.Controls.Add(this.radioItemsLabel);
            this.Controls.Add(this.radioSelected);
            this.Controls.Add(this.radioAll);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.cmbPrivateStatus);
            this.Controls.Add(this.chkChangePrivateStatus);
            this.Controls.Add(this.cmbMoveData);
            this.Controls.Add(this.chkMoveData);
            this.Controls.Add(this.cmbFactType);
            this.Controls.Add(this.chkChangeFactType);
            this.Controls.Add(this.divider);
            this.Controls.Add(this.btnUncheckAll);
            this.Controls.Add(this.btnCheckAll);
            this.Controls.Add(this._dataGrid);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClose);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "ChangeFactData";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).EndInit();
            this._loadingPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button btnHelp;
        internal System.Windows.Forms.DataGridView _dataGrid;
        private System.Windows.Forms.Button btnCheckAll;
        private System.Windows.Forms.Button btnUncheckAll;
        private System.Windows.Forms.Label divider;
        private System.Windows.Forms.CheckBox chkChangeFactType;
        private System.Windows.Forms.ComboBox cmbFactType;
        private System.Windows.Forms.ComboBox cmbMoveData;
        private System.Windows.Forms.CheckBox chkMoveData;
        private System.Windows.Forms.ComboBox cmbPrivateStatus;
        private System.Windows.Forms.CheckBox chkChangePrivateStatus;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.RadioButton radioAll;
        private System.Windows.Forms.RadioButton radioSelected;
        private System.Windows.Forms.Label radioItemsLabel;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOwner;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPlace;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPrivate;
        private System.Windows.Forms.TableLayoutPanel _loadingPanel;
    }
}
