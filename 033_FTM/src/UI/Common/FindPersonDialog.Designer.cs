namespace FTM.UI.Common
{
    partial class FindPersonDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindPersonDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lstPeople = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colBirth = new System.Windows.Forms.ColumnHeader();
            this.colMarriage = new System.Windows.Forms.ColumnHeader();
            this.colDeath = new System.Windows.Forms.ColumnHeader();
            this.lblCount = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbLabel = new System.Windows.Forms.ToolStripLabel();
            this.tstFind = new System.Windows.Forms.ToolStripComboBox();
            this.tsbFindPrev = new System.Windows.Forms.ToolStripButton();
            this.tsbFindNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHome = new System.Windows.Forms.ToolStripButton();
            this.tsbBookmark = new System.Windows.Forms.ToolStripDropDownButton();
            this.contextMenuStripBookmarks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.btnHelp = new System.Windows.Forms.Button();
            this.labelAKA = new System.Windows.Forms.Label();
            this.labelRef = new System.Windows.Forms.Label();
            this.labelSpouse = new System.Windows.Forms.Label();
            this.labelLine = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.imgFamilySearchStatus = new System.Windows.Forms.ImageList(this.components);
            label1 = new System.Windows.Forms.Label();
            this.toolStrip.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            this.helpProvider.SetShowHelp(label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lstPeople
            // 
            resources.ApplyResources(this.lstPeople, "lstPeople");
            this.lstPeople.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colBirth,
            this.colMarriage,
            this.colDeath});
            this.lstPeople.FullRowSelect = true;
            this.lstPeople.HideSelection = false;
            this.lstPeople.MultiSelect = false;
            this.lstPeople.Name = "lstPeople";
            this.helpProvider.SetShowHelp(this.lstPeople, ((bool)(resources.GetObject("lstPeople.ShowHelp"))));
            this.lstPeople.ShowItemToolTips = true;
            this.lstPeople.UseCompatibleStateImageBehavior = false;
            this.lstPeople.View = System.Windows.Forms.View.Details;
            this.lstPeople.VirtualMode = true;
            this.lstPeople.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstPeople_ColumnClick);
            this.lstPeople.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lstPeople_RetrieveVirtualItem);
            this.lstPeople.SelectedIndexChanged += new System.EventHandler(this.lstPeople_SelectedIndexChanged);
            this.lstPeople.DoubleClick += new System.EventHandler(this.lstPeople_DoubleClick);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // colBirth
            // 
            resources.ApplyResources(this.colBirth, "colBirth");
            // 
            // colMarriage
            // 
            resources.ApplyResources(this.colMarriage, "colMarriage");
            // 
            // colDeath
            // 
            resources.ApplyResources(this.colDeath, "colDeath");
            // 
            // lblCount
            // 
            resources.ApplyResources(this.lblCount, "lblCount");
            this.lblCount.Name = "lblCount";
            this.helpProvider.SetShowHelp(this.lblCount, ((bool)(resources.GetObject("lblCount.ShowHelp"))));
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbLabel,
            this.tstFind,
            this.tsbFindPrev,
            this.tsbFindNext,
            this.toolStripSeparator1,
            this.tsbHome,
            this.tsbBookmark});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.helpProvider.SetShowHelp(this.toolStrip, ((bool)(resources.GetObject("toolStrip.ShowHelp"))));
            this.toolStrip.TabStop = true;
            // 
            // tsbLabel
            // 
            this.tsbLabel.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this.tsbLabel.Name = "tsbLabel";
            resources.ApplyResources(this.tsbLabel, "tsbLabel");
            // 
            // tstFind
            // 
            resources.ApplyResources(this.tstFind, "tstFind");
            this.tstFind.Name = "tstFind";
            this.tstFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tstFind_KeyDown);
            // 
            // tsbFindPrev
            // 
            this.tsbFindPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbFindPrev, "tsbFindPrev");
            this.tsbFindPrev.Name = "tsbFindPrev";
            this.tsbFindPrev.Click += new System.EventHandler(this.btnFindPrev_Click);
            // 
            // tsbFindNext
            // 
            this.tsbFindNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbFindNext, "tsbFindNext");
            this.tsbFindNext.Name = "tsbFindNext";
            this.tsbFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbHome
            // 
            this.tsbHome.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbHome, "tsbHome");
            this.tsbHome.Name = "tsbHome";
            this.tsbHome.Click += new System.EventHandler(this.tsbHome_Click);
            // 
            // tsbBookmark
            // 
            this.tsbBookmark.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbBookmark.DropDown = this.contextMenuStripBookmarks;
            resources.ApplyResources(this.tsbBookmark, "tsbBookmark");
            this.tsbBookmark.Name = "tsbBookmark";
            // 
            // contextMenuStripBookmarks
            // 
            this.contextMenuStripBookmarks.Name = "contextMenuStripBookmarks";
            this.contextMenuStripBookmarks.OwnerItem = this.tsbBookmark;
            this.helpProvider.SetShowHelp(this.contextMenuStripBookmarks, ((bool)(resources.GetObject("contextMenuStripBookmarks.ShowHelp"))));
            resources.ApplyResources(this.contextMenuStripBookmarks, "contextMenuStripBookmarks");
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // labelAKA
            // 
            resources.ApplyResources(this.labelAKA, "labelAKA");
            this.labelAKA.AutoEllipsis = true;
            this.labelAKA.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelAKA.Name = "labelAKA";
            this.helpProvider.SetShowHelp(this.labelAKA, ((bool)(resources.GetObject("labelAKA.ShowHelp"))));
            // 
            // labelRef
            // 
            resources.ApplyResources(this.labelRef, "labelRef");
            this.labelRef.AutoEllipsis = true;
            this.labelRef.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelRef.Name = "labelRef";
            this.helpProvider.SetShowHelp(this.labelRef, ((bool)(resources.GetObject("labelRef.ShowHelp"))));
            // 
            // labelSpouse
            // 
            resources.ApplyResources(this.labelSpouse, "labelSpouse");
            this.labelSpouse.AutoEllipsis = true;
            this.labelSpouse.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSpouse.Name = "labelSpouse";
            this.helpProvider.SetShowHelp(this.labelSpouse, ((bool)(resources.GetObject("labelSpouse.ShowHelp"))));
            // 
            // labelLine
            // 
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.BackColor = System.Drawing.SystemColors.ControlDark;
            this.labelLine.Name = "labelLine";
            this.helpProvider.SetShowHelp(this.labelLine, ((bool)(resources.GetObject("labelLine.ShowHelp"))));
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelRef, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelAKA, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelSpouse, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.helpProvider.SetShowHelp(this.tableLayoutPanel1, ((bool)(resources.GetObject("tableLayoutPanel1.ShowHelp"))));
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(FindPersonViewModel);
            // 
            // imgFamilySearchStatus
            // 
            this.imgFamilySearchStatus.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imgFamilySearchStatus, "imgFamilySearchStatus");
            this.imgFamilySearchStatus.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FindPersonDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(label1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.labelLine);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lstPeople);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindPersonDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.SizeChanged += new System.EventHandler(this.FindPersonDialog_SizeChanged);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ListView lstPeople;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colBirth;
        private System.Windows.Forms.ColumnHeader colDeath;
        private System.Windows.Forms.ColumnHeader colMarriage;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tsbHome;
        private System.Windows.Forms.ToolStripDropDownButton tsbBookmark;
        private System.Windows.Forms.ToolStripLabel tsbLabel;
        private System.Windows.Forms.ToolStripButton tsbFindPrev;
        private System.Windows.Forms.ToolStripButton tsbFindNext;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label labelSpouse;
        private System.Windows.Forms.Label labelLine;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelRef;
        private System.Windows.Forms.Label labelAKA;
        private System.Windows.Forms.ToolStripComboBox tstFind;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripBookmarks;
        private System.Windows.Forms.ImageList imgFamilySearchStatus;
    }
}
