namespace FTM.UI.Common
{
  partial class MediaLinkToPersonPlaceDialog
  {
    /// <summary>
    /// The required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Release subscriptions
        if (null != _presenter)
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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaLinkToPersonPlaceDialog));
      this.rbtnLinkPerson = new System.Windows.Forms.RadioButton();
      this.rbtnLinkPlace = new System.Windows.Forms.RadioButton();
      this.lstPeople = new System.Windows.Forms.ListView();
      this.colName = new System.Windows.Forms.ColumnHeader();
      this.colBirthDate = new System.Windows.Forms.ColumnHeader();
      this.btnFindPrev = new System.Windows.Forms.Button();
      this.btnFindNext = new System.Windows.Forms.Button();
      this.txtFind = new System.Windows.Forms.TextBox();
      this.lblFind = new System.Windows.Forms.Label();
      this.rbtnLinkOnly = new System.Windows.Forms.RadioButton();
      this.rbtnLinkFact = new System.Windows.Forms.RadioButton();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnHelp = new System.Windows.Forms.Button();
      this.panelPersonPlace = new System.Windows.Forms.Panel();
      this.lstPlaces = new System.Windows.Forms.ListView();
      this.colPlace = new System.Windows.Forms.ColumnHeader();
      this.panelFactSource = new System.Windows.Forms.Panel();
      this.lstFacts = new System.Windows.Forms.ListView();
      this.colFact = new System.Windows.Forms.ColumnHeader();
      this.colDate = new System.Windows.Forms.ColumnHeader();
      this.panelLinktype = new System.Windows.Forms.Panel();
      this.panelDivider = new System.Windows.Forms.Panel();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.panelPersonPlace.SuspendLayout();
      this.panelFactSource.SuspendLayout();
      this.panelLinktype.SuspendLayout();
      this.SuspendLayout();
      // 
      // rbtnLinkPerson
      // 
      resources.ApplyResources(this.rbtnLinkPerson, "rbtnLinkPerson");
      this.rbtnLinkPerson.Checked = true;
      this.helpProvider.SetHelpKeyword(this.rbtnLinkPerson, resources.GetString("rbtnLinkPerson.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.rbtnLinkPerson, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnLinkPerson.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.rbtnLinkPerson, resources.GetString("rbtnLinkPerson.HelpString"));
      this.rbtnLinkPerson.Name = "rbtnLinkPerson";
      this.helpProvider.SetShowHelp(this.rbtnLinkPerson, ((bool)(resources.GetObject("rbtnLinkPerson.ShowHelp"))));
      this.rbtnLinkPerson.TabStop = true;
      this.rbtnLinkPerson.UseVisualStyleBackColor = true;
      this.rbtnLinkPerson.CheckedChanged += new System.EventHandler(this.rbtnLinkPerson_CheckedChanged);
      // 
      // rbtnLinkPlace
      // 
      resources.ApplyResources(this.rbtnLinkPlace, "rbtnLinkPlace");
      this.helpProvider.SetHelpKeyword(this.rbtnLinkPlace, resources.GetString("rbtnLinkPlace.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.rbtnLinkPlace, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnLinkPlace.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.rbtnLinkPlace, resources.GetString("rbtnLinkPlace.HelpString"));
      this.rbtnLinkPlace.Name = "rbtnLinkPlace";
      this.helpProvider.SetShowHelp(this.rbtnLinkPlace, ((bool)(resources.GetObject("rbtnLinkPlace.ShowHelp"))));
      this.rbtnLinkPlace.UseVisualStyleBackColor = true;
      this.rbtnLinkPlace.CheckedChanged += new System.EventHandler(this.rbtnLinkPlace_CheckedChanged);
      // 
      // lstPeople
      // 
      resources.ApplyResources(this.lstPeople, "lstPeople");
      this.lstPeople.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colBirthDate});
      this.lstPeople.FullRowSelect = true;
      this.lstPeople.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.helpProvider.SetHelpKeyword(this.lstPeople, resources.GetString("lstPeople.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lstPeople, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstPeople.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lstPeople, resources.GetString("lstPeople.HelpString"));
      this.lstPeople.HideSelection = false;
      this.lstPeople.MultiSelect = false;
      this.lstPeople.Name = "lstPeople";
      this.helpProvider.SetShowHelp(this.lstPeople, ((bool)(resources.GetObject("lstPeople.ShowHelp"))));
      this.lstPeople.UseCompatibleStateImageBehavior = false;
      this.lstPeople.View = System.Windows.Forms.View.Details;
      this.lstPeople.VirtualMode = true;
      this.lstPeople.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lstPeople_RetrieveVirtualItem);
      this.lstPeople.SelectedIndexChanged += new System.EventHandler(this.lstPeople_SelectedIndexChanged);
      this.lstPeople.DoubleClick += new System.EventHandler(this.lstPeople_DoubleClick);
      // 
      // colName
      // 
      resources.ApplyResources(this.colName, "colName");
      // 
      // colBirthDate
      // 
      resources.ApplyResources(this.colBirthDate, "colBirthDate");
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
      this.btnFindNext.UseVisualStyleBackColor = true;
      this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
      // 
      // txtFind
      // 
      resources.ApplyResources(this.txtFind, "txtFind");
      this.helpProvider.SetHelpKeyword(this.txtFind, resources.GetString("txtFind.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.txtFind, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtFind.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.txtFind, resources.GetString("txtFind.HelpString"));
      this.txtFind.Name = "txtFind";
      this.helpProvider.SetShowHelp(this.txtFind, ((bool)(resources.GetObject("txtFind.ShowHelp"))));
      this.txtFind.TextChanged += new System.EventHandler(this.txtFind_TextChanged);
      this.txtFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFind_KeyDown);
      // 
      // lblFind
      // 
      resources.ApplyResources(this.lblFind, "lblFind");
      this.helpProvider.SetHelpKeyword(this.lblFind, resources.GetString("lblFind.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lblFind, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblFind.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lblFind, resources.GetString("lblFind.HelpString"));
      this.lblFind.Name = "lblFind";
      this.helpProvider.SetShowHelp(this.lblFind, ((bool)(resources.GetObject("lblFind.ShowHelp"))));
      // 
      // rbtnLinkOnly
      // 
      resources.ApplyResources(this.rbtnLinkOnly, "rbtnLinkOnly");
      this.rbtnLinkOnly.Checked = true;
      this.helpProvider.SetHelpKeyword(this.rbtnLinkOnly, resources.GetString("rbtnLinkOnly.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.rbtnLinkOnly, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnLinkOnly.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.rbtnLinkOnly, resources.GetString("rbtnLinkOnly.HelpString"));
      this.rbtnLinkOnly.Name = "rbtnLinkOnly";
      this.helpProvider.SetShowHelp(this.rbtnLinkOnly, ((bool)(resources.GetObject("rbtnLinkOnly.ShowHelp"))));
      this.rbtnLinkOnly.TabStop = true;
      this.rbtnLinkOnly.UseVisualStyleBackColor = true;
      this.rbtnLinkOnly.CheckedChanged += new System.EventHandler(this.rbtnLinkPersonOnly_CheckedChanged);
      // 
      // rbtnLinkFact
      // 
      resources.ApplyResources(this.rbtnLinkFact, "rbtnLinkFact");
      this.helpProvider.SetHelpKeyword(this.rbtnLinkFact, resources.GetString("rbtnLinkFact.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.rbtnLinkFact, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnLinkFact.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.rbtnLinkFact, resources.GetString("rbtnLinkFact.HelpString"));
      this.rbtnLinkFact.Name = "rbtnLinkFact";
      this.helpProvider.SetShowHelp(this.rbtnLinkFact, ((bool)(resources.GetObject("rbtnLinkFact.ShowHelp"))));
      this.rbtnLinkFact.UseVisualStyleBackColor = true;
      this.rbtnLinkFact.CheckedChanged += new System.EventHandler(this.rbtnLinkPersonFact_CheckedChanged);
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
      // panelPersonPlace
      // 
      resources.ApplyResources(this.panelPersonPlace, "panelPersonPlace");
      this.panelPersonPlace.Controls.Add(this.lblFind);
      this.panelPersonPlace.Controls.Add(this.txtFind);
      this.panelPersonPlace.Controls.Add(this.btnFindNext);
      this.panelPersonPlace.Controls.Add(this.btnFindPrev);
      this.panelPersonPlace.Controls.Add(this.lstPlaces);
      this.panelPersonPlace.Controls.Add(this.lstPeople);
      this.helpProvider.SetHelpKeyword(this.panelPersonPlace, resources.GetString("panelPersonPlace.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.panelPersonPlace, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelPersonPlace.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.panelPersonPlace, resources.GetString("panelPersonPlace.HelpString"));
      this.panelPersonPlace.Name = "panelPersonPlace";
      this.helpProvider.SetShowHelp(this.panelPersonPlace, ((bool)(resources.GetObject("panelPersonPlace.ShowHelp"))));
      // 
      // lstPlaces
      // 
      resources.ApplyResources(this.lstPlaces, "lstPlaces");
      this.lstPlaces.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPlace});
      this.lstPlaces.FullRowSelect = true;
      this.lstPlaces.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.helpProvider.SetHelpKeyword(this.lstPlaces, resources.GetString("lstPlaces.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lstPlaces, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstPlaces.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lstPlaces, resources.GetString("lstPlaces.HelpString"));
      this.lstPlaces.HideSelection = false;
      this.lstPlaces.MultiSelect = false;
      this.lstPlaces.Name = "lstPlaces";
      this.helpProvider.SetShowHelp(this.lstPlaces, ((bool)(resources.GetObject("lstPlaces.ShowHelp"))));
      this.lstPlaces.ShowItemToolTips = true;
      this.lstPlaces.UseCompatibleStateImageBehavior = false;
      this.lstPlaces.View = System.Windows.Forms.View.Details;
      this.lstPlaces.VirtualMode = true;
      // 
      // colPlace
      // 
      resources.ApplyResources(this.colPlace, "colPlace");
      // 
      // panelFactSource
      // 
      resources.ApplyResources(this.panelFactSource, "panelFactSource");
      this.panelFactSource.Controls.Add(this.lstFacts);
      this.panelFactSource.Controls.Add(this.rbtnLinkOnly);
      this.panelFactSource.Controls.Add(this.rbtnLinkFact);
      this.helpProvider.SetHelpKeyword(this.panelFactSource, resources.GetString("panelFactSource.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.panelFactSource, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelFactSource.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.panelFactSource, resources.GetString("panelFactSource.HelpString"));
      this.panelFactSource.Name = "panelFactSource";
      this.helpProvider.SetShowHelp(this.panelFactSource, ((bool)(resources.GetObject("panelFactSource.ShowHelp"))));
      // 
      // lstFacts
      // 
      resources.ApplyResources(this.lstFacts, "lstFacts");
      this.lstFacts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFact,
            this.colDate});
      this.lstFacts.FullRowSelect = true;
      this.lstFacts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.helpProvider.SetHelpKeyword(this.lstFacts, resources.GetString("lstFacts.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.lstFacts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstFacts.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.lstFacts, resources.GetString("lstFacts.HelpString"));
      this.lstFacts.HideSelection = false;
      this.lstFacts.MultiSelect = false;
      this.lstFacts.Name = "lstFacts";
      this.helpProvider.SetShowHelp(this.lstFacts, ((bool)(resources.GetObject("lstFacts.ShowHelp"))));
      this.lstFacts.ShowItemToolTips = true;
      this.lstFacts.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.lstFacts.UseCompatibleStateImageBehavior = false;
      this.lstFacts.View = System.Windows.Forms.View.Details;
      this.lstFacts.SelectedIndexChanged += new System.EventHandler(this.lstFacts_SelectedIndexChanged);
      this.lstFacts.SizeChanged += new System.EventHandler(this.lstFacts_SizeChanged);
      this.lstFacts.DoubleClick += new System.EventHandler(this.lstFacts_DoubleClick);
      // 
      // colFact
      // 
      resources.ApplyResources(this.colFact, "colFact");
      // 
      // colDate
      // 
      resources.ApplyResources(this.colDate, "colDate");
      // 
      // panelLinktype
      // 
      resources.ApplyResources(this.panelLinktype, "panelLinktype");
      this.panelLinktype.Controls.Add(this.rbtnLinkPerson);
      this.panelLinktype.Controls.Add(this.rbtnLinkPlace);
      this.helpProvider.SetHelpKeyword(this.panelLinktype, resources.GetString("panelLinktype.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.panelLinktype, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelLinktype.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.panelLinktype, resources.GetString("panelLinktype.HelpString"));
      this.panelLinktype.Name = "panelLinktype";
      this.helpProvider.SetShowHelp(this.panelLinktype, ((bool)(resources.GetObject("panelLinktype.ShowHelp"))));
      // 
      // panelDivider
      // 
      resources.ApplyResources(this.panelDivider, "panelDivider");
      this.panelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.helpProvider.SetHelpKeyword(this.panelDivider, resources.GetString("panelDivider.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.panelDivider, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelDivider.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.panelDivider, resources.GetString("panelDivider.HelpString"));
      this.panelDivider.Name = "panelDivider";
      this.helpProvider.SetShowHelp(this.panelDivider, ((bool)(resources.GetObject("panelDivider.ShowHelp"))));
      // 
      // helpProvider
      // 
      resources.ApplyResources(this.helpProvider, "helpProvider");
      // 
      // MediaLinkToPersonPlaceDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelDivider);
      this.Controls.Add(this.panelLinktype);
      this.Controls.Add(this.panelFactSource);
      this.Controls.Add(this.panelPersonPlace);
      this.Controls.Add(this.btnHelp);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
      this.MinimumSize = new System.Drawing.Size(240, 160);
      this.Name = "MediaLinkToPersonPlaceDialog";
      this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.Load += new System.EventHandler(this.MediaLinkToPersonPlaceDialog_Load);
      this.SizeChanged += new System.EventHandler(this.MediaLinkToPersonPlaceDialog_SizeChanged);
      this.panelPersonPlace.ResumeLayout(false);
      this.panelPersonPlace.PerformLayout();
      this.panelFactSource.ResumeLayout(false);
      this.panelFactSource.PerformLayout();
      this.panelLinktype.ResumeLayout(false);
      this.panelLinktype.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.RadioButton rbtnLinkPerson;
    private System.Windows.Forms.RadioButton rbtnLinkPlace;
    private System.Windows.Forms.ListView lstPeople;
    private System.Windows.Forms.ColumnHeader colName;
    private System.Windows.Forms.ColumnHeader colBirthDate;
    private System.Windows.Forms.Button btnFindPrev;
    private System.Windows.Forms.Button btnFindNext;
    private System.Windows.Forms.TextBox txtFind;
    private System.Windows.Forms.Label lblFind;
    private System.Windows.Forms.RadioButton rbtnLinkOnly;
    private System.Windows.Forms.RadioButton rbtnLinkFact;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnHelp;
    private System.Windows.Forms.Panel panelPersonPlace;
    private System.Windows.Forms.Panel panelFactSource;
    private System.Windows.Forms.ListView lstPlaces;
    private System.Windows.Forms.ColumnHeader colPlace;
    private System.Windows.Forms.ListView lstFacts;
    private System.Windows.Forms.ColumnHeader colFact;
    private System.Windows.Forms.ColumnHeader colDate;
    private System.Windows.Forms.Panel panelLinktype;
    private System.Windows.Forms.Panel panelDivider;
    private System.Windows.Forms.HelpProvider helpProvider;
  }
}
