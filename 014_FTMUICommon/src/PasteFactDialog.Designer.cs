namespace FTM.UI.Common
{
  partial class PasteFactDialog
  {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasteFactDialog));
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnHelp = new System.Windows.Forms.Button();
      this.lstPeople = new System.Windows.Forms.ListView();
      this.colName = new System.Windows.Forms.ColumnHeader();
      this.colBirth = new System.Windows.Forms.ColumnHeader();
      this.colDeath = new System.Windows.Forms.ColumnHeader();
      this.colRelationship = new System.Windows.Forms.ColumnHeader();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.pbMedia = new System.Windows.Forms.PictureBox();
      this.pbSource = new System.Windows.Forms.PictureBox();
      this.lblFactPlace = new System.Windows.Forms.Label();
      this.lblFactDate = new System.Windows.Forms.Label();
      this.lblSource = new System.Windows.Forms.Label();
      this.lblMedia = new System.Windows.Forms.Label();
      this.lblNote = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label0 = new System.Windows.Forms.Label();
      this.lblFactType = new System.Windows.Forms.Label();
      this.btnSelectNone = new System.Windows.Forms.Button();
      this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.tableLayoutPanelFact = new System.Windows.Forms.TableLayoutPanel();
      this.lblDivider = new System.Windows.Forms.Label();
      this.pbNote = new System.Windows.Forms.PictureBox();
      this.lblCopyFrom = new System.Windows.Forms.Label();
      this.btnSelectAll = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.pbMedia)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbSource)).BeginInit();
      this.tableLayoutPanel.SuspendLayout();
      this.tableLayoutPanelFact.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbNote)).BeginInit();
      this.SuspendLayout();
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
      // lstPeople
      // 
      resources.ApplyResources(this.lstPeople, "lstPeople");
      this.lstPeople.CheckBoxes = true;
      this.lstPeople.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colBirth,
            this.colDeath,
            this.colRelationship});
      this.lstPeople.FullRowSelect = true;
      this.lstPeople.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstPeople.Groups"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstPeople.Groups1"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstPeople.Groups2"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstPeople.Groups3"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstPeople.Groups4"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstPeople.Groups5")))});
      this.lstPeople.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.helpProvider.SetHelpKeyword(this.lstPeople, resources.GetString("lstPeople.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lstPeople, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstPeople.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lstPeople, resources.GetString("lstPeople.HelpString"));
      this.lstPeople.HideSelection = false;
      this.lstPeople.MultiSelect = false;
      this.lstPeople.Name = "lstPeople";
      this.helpProvider.SetShowHelp(this.lstPeople, ((bool)(resources.GetObject("lstPeople.ShowHelp"))));
      this.lstPeople.ShowItemToolTips = true;
      this.lstPeople.UseCompatibleStateImageBehavior = false;
      this.lstPeople.View = System.Windows.Forms.View.Details;
      this.lstPeople.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstPeople_ItemChecked);
      this.lstPeople.SizeChanged += new System.EventHandler(this.lstPeople_SizeChanged);
      // 
      // colName
      // 
      resources.ApplyResources(this.colName, "colName");
      // 
      // colBirth
      // 
      resources.ApplyResources(this.colBirth, "colBirth");
      // 
      // colDeath
      // 
      resources.ApplyResources(this.colDeath, "colDeath");
      // 
      // colRelationship
      // 
      resources.ApplyResources(this.colRelationship, "colRelationship");
      // 
      // helpProvider
      // 
      resources.ApplyResources(this.helpProvider, "helpProvider");
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
      this.label1.Name = "label1";
      this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.helpProvider.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.label2, resources.GetString("label2.HelpString"));
      this.label2.Name = "label2";
      this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
      // 
      // pbMedia
      // 
      resources.ApplyResources(this.pbMedia, "pbMedia");
      this.helpProvider.SetHelpKeyword(this.pbMedia, resources.GetString("pbMedia.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.pbMedia, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pbMedia.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.pbMedia, resources.GetString("pbMedia.HelpString"));
      this.pbMedia.Name = "pbMedia";
      this.helpProvider.SetShowHelp(this.pbMedia, ((bool)(resources.GetObject("pbMedia.ShowHelp"))));
      this.pbMedia.TabStop = false;
      // 
      // pbSource
      // 
      resources.ApplyResources(this.pbSource, "pbSource");
      this.helpProvider.SetHelpKeyword(this.pbSource, resources.GetString("pbSource.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.pbSource, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pbSource.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.pbSource, resources.GetString("pbSource.HelpString"));
      this.pbSource.Name = "pbSource";
      this.helpProvider.SetShowHelp(this.pbSource, ((bool)(resources.GetObject("pbSource.ShowHelp"))));
      this.pbSource.TabStop = false;
      // 
      // lblFactPlace
      // 
      resources.ApplyResources(this.lblFactPlace, "lblFactPlace");
      this.lblFactPlace.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.lblFactPlace, resources.GetString("lblFactPlace.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lblFactPlace, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblFactPlace.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lblFactPlace, resources.GetString("lblFactPlace.HelpString"));
      this.lblFactPlace.Name = "lblFactPlace";
      this.helpProvider.SetShowHelp(this.lblFactPlace, ((bool)(resources.GetObject("lblFactPlace.ShowHelp"))));
      this.lblFactPlace.UseMnemonic = false;
      // 
      // lblFactDate
      // 
      resources.ApplyResources(this.lblFactDate, "lblFactDate");
      this.lblFactDate.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.lblFactDate, resources.GetString("lblFactDate.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lblFactDate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblFactDate.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lblFactDate, resources.GetString("lblFactDate.HelpString"));
      this.lblFactDate.Name = "lblFactDate";
      this.helpProvider.SetShowHelp(this.lblFactDate, ((bool)(resources.GetObject("lblFactDate.ShowHelp"))));
      // 
      // lblSource
      // 
      resources.ApplyResources(this.lblSource, "lblSource");
      this.lblSource.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.lblSource, resources.GetString("lblSource.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lblSource, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblSource.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lblSource, resources.GetString("lblSource.HelpString"));
      this.lblSource.Name = "lblSource";
      this.helpProvider.SetShowHelp(this.lblSource, ((bool)(resources.GetObject("lblSource.ShowHelp"))));
      // 
      // lblMedia
      // 
      resources.ApplyResources(this.lblMedia, "lblMedia");
      this.lblMedia.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.lblMedia, resources.GetString("lblMedia.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lblMedia, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblMedia.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lblMedia, resources.GetString("lblMedia.HelpString"));
      this.lblMedia.Name = "lblMedia";
      this.helpProvider.SetShowHelp(this.lblMedia, ((bool)(resources.GetObject("lblMedia.ShowHelp"))));
      // 
      // lblNote
      // 
      resources.ApplyResources(this.lblNote, "lblNote");
      this.lblNote.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.lblNote, resources.GetString("lblNote.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lblNote, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblNote.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lblNote, resources.GetString("lblNote.HelpString"));
      this.lblNote.Name = "lblNote";
      this.helpProvider.SetShowHelp(this.lblNote, ((bool)(resources.GetObject("lblNote.ShowHelp"))));
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.label3, resources.GetString("label3.HelpString"));
      this.label3.Name = "label3";
      this.helpProvider.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
      // 
      // label0
      // 
      resources.ApplyResources(this.label0, "label0");
      this.label0.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.label0, resources.GetString("label0.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.label0, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label0.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.label0, resources.GetString("label0.HelpString"));
      this.label0.Name = "label0";
      this.helpProvider.SetShowHelp(this.label0, ((bool)(resources.GetObject("label0.ShowHelp"))));
      // 
      // lblFactType
      // 
      resources.ApplyResources(this.lblFactType, "lblFactType");
      this.lblFactType.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.lblFactType, resources.GetString("lblFactType.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lblFactType, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblFactType.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lblFactType, resources.GetString("lblFactType.HelpString"));
      this.lblFactType.Name = "lblFactType";
      this.helpProvider.SetShowHelp(this.lblFactType, ((bool)(resources.GetObject("lblFactType.ShowHelp"))));
      // 
      // btnSelectNone
      // 
      resources.ApplyResources(this.btnSelectNone, "btnSelectNone");
      this.helpProvider.SetHelpKeyword(this.btnSelectNone, resources.GetString("btnSelectNone.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.btnSelectNone, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnSelectNone.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.btnSelectNone, resources.GetString("btnSelectNone.HelpString"));
      this.btnSelectNone.Name = "btnSelectNone";
      this.helpProvider.SetShowHelp(this.btnSelectNone, ((bool)(resources.GetObject("btnSelectNone.ShowHelp"))));
      this.btnSelectNone.UseVisualStyleBackColor = true;
      this.btnSelectNone.Click += new System.EventHandler(this.btnSelectAll_Click);
      // 
      // tableLayoutPanel
      // 
      resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
      this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelFact, 0, 1);
      this.tableLayoutPanel.Controls.Add(this.label3, 0, 2);
      this.tableLayoutPanel.Controls.Add(this.lstPeople, 0, 3);
      this.tableLayoutPanel.Controls.Add(this.lblCopyFrom, 0, 0);
      this.helpProvider.SetHelpKeyword(this.tableLayoutPanel, resources.GetString("tableLayoutPanel.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.tableLayoutPanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tableLayoutPanel.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.tableLayoutPanel, resources.GetString("tableLayoutPanel.HelpString"));
      this.tableLayoutPanel.Name = "tableLayoutPanel";
      this.helpProvider.SetShowHelp(this.tableLayoutPanel, ((bool)(resources.GetObject("tableLayoutPanel.ShowHelp"))));
      // 
      // tableLayoutPanelFact
      // 
      resources.ApplyResources(this.tableLayoutPanelFact, "tableLayoutPanelFact");
      this.tableLayoutPanelFact.Controls.Add(this.lblFactType, 0, 2);
      this.tableLayoutPanelFact.Controls.Add(this.label0, 0, 0);
      this.tableLayoutPanelFact.Controls.Add(this.lblNote, 5, 2);
      this.tableLayoutPanelFact.Controls.Add(this.lblDivider, 0, 1);
      this.tableLayoutPanelFact.Controls.Add(this.lblMedia, 4, 2);
      this.tableLayoutPanelFact.Controls.Add(this.label1, 1, 0);
      this.tableLayoutPanelFact.Controls.Add(this.lblSource, 3, 2);
      this.tableLayoutPanelFact.Controls.Add(this.label2, 2, 0);
      this.tableLayoutPanelFact.Controls.Add(this.pbNote, 5, 0);
      this.tableLayoutPanelFact.Controls.Add(this.pbMedia, 4, 0);
      this.tableLayoutPanelFact.Controls.Add(this.pbSource, 3, 0);
      this.tableLayoutPanelFact.Controls.Add(this.lblFactDate, 1, 2);
      this.tableLayoutPanelFact.Controls.Add(this.lblFactPlace, 2, 2);
      this.helpProvider.SetHelpKeyword(this.tableLayoutPanelFact, resources.GetString("tableLayoutPanelFact.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.tableLayoutPanelFact, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tableLayoutPanelFact.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.tableLayoutPanelFact, resources.GetString("tableLayoutPanelFact.HelpString"));
      this.tableLayoutPanelFact.Name = "tableLayoutPanelFact";
      this.helpProvider.SetShowHelp(this.tableLayoutPanelFact, ((bool)(resources.GetObject("tableLayoutPanelFact.ShowHelp"))));
      // 
      // lblDivider
      // 
      resources.ApplyResources(this.lblDivider, "lblDivider");
      this.helpProvider.SetHelpKeyword(this.lblDivider, resources.GetString("lblDivider.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lblDivider, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblDivider.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lblDivider, resources.GetString("lblDivider.HelpString"));
      this.lblDivider.Name = "lblDivider";
      this.helpProvider.SetShowHelp(this.lblDivider, ((bool)(resources.GetObject("lblDivider.ShowHelp"))));
      // 
      // pbNote
      // 
      resources.ApplyResources(this.pbNote, "pbNote");
      this.helpProvider.SetHelpKeyword(this.pbNote, resources.GetString("pbNote.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.pbNote, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pbNote.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.pbNote, resources.GetString("pbNote.HelpString"));
      this.pbNote.Name = "pbNote";
      this.helpProvider.SetShowHelp(this.pbNote, ((bool)(resources.GetObject("pbNote.ShowHelp"))));
      this.pbNote.TabStop = false;
      // 
      // lblCopyFrom
      // 
      resources.ApplyResources(this.lblCopyFrom, "lblCopyFrom");
      this.lblCopyFrom.AutoEllipsis = true;
      this.helpProvider.SetHelpKeyword(this.lblCopyFrom, resources.GetString("lblCopyFrom.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lblCopyFrom, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblCopyFrom.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lblCopyFrom, resources.GetString("lblCopyFrom.HelpString"));
      this.lblCopyFrom.Name = "lblCopyFrom";
      this.helpProvider.SetShowHelp(this.lblCopyFrom, ((bool)(resources.GetObject("lblCopyFrom.ShowHelp"))));
      // 
      // btnSelectAll
      // 
      resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
      this.helpProvider.SetHelpKeyword(this.btnSelectAll, resources.GetString("btnSelectAll.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.btnSelectAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnSelectAll.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.btnSelectAll, resources.GetString("btnSelectAll.HelpString"));
      this.btnSelectAll.Name = "btnSelectAll";
      this.helpProvider.SetShowHelp(this.btnSelectAll, ((bool)(resources.GetObject("btnSelectAll.ShowHelp"))));
      this.btnSelectAll.UseVisualStyleBackColor = true;
      this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
      // 
      // PasteFactDialog
      // 
      this.AcceptButton = this.btnOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.btnSelectNone);
      this.Controls.Add(this.btnSelectAll);
      this.Controls.Add(this.tableLayoutPanel);
      this.Controls.Add(this.btnHelp);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PasteFactDialog";
      this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      ((System.ComponentModel.ISupportInitialize)(this.pbMedia)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbSource)).EndInit();
      this.tableLayoutPanel.ResumeLayout(false);
      this.tableLayoutPanel.PerformLayout();
      this.tableLayoutPanelFact.ResumeLayout(false);
      this.tableLayoutPanelFact.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbNote)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnHelp;
    private System.Windows.Forms.ListView lstPeople;
    private System.Windows.Forms.ColumnHeader colName;
    private System.Windows.Forms.ColumnHeader colBirth;
    private System.Windows.Forms.HelpProvider helpProvider;
    private System.Windows.Forms.ColumnHeader colDeath;
    private System.Windows.Forms.ColumnHeader colRelationship;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
    private System.Windows.Forms.Label lblNote;
    private System.Windows.Forms.Label lblMedia;
    private System.Windows.Forms.Label lblSource;
    private System.Windows.Forms.Label lblFactPlace;
    private System.Windows.Forms.Label lblFactDate;
    private System.Windows.Forms.PictureBox pbSource;
    private System.Windows.Forms.PictureBox pbMedia;
    private System.Windows.Forms.PictureBox pbNote;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lblCopyFrom;
    private System.Windows.Forms.Label lblDivider;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelFact;
    private System.Windows.Forms.Label lblFactType;
    private System.Windows.Forms.Label label0;
    private System.Windows.Forms.Button btnSelectAll;
    private System.Windows.Forms.Button btnSelectNone;
  }
}
