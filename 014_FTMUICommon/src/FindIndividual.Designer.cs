namespace FTM.UI.Common
{
  partial class FindIndividual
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

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindIndividual));
      this.comboBoxFactTypes = new System.Windows.Forms.ComboBox();
      this.textBoxFindText = new System.Windows.Forms.TextBox();
      this.buttonFind = new System.Windows.Forms.Button();
      this.dataGridView1 = new System.Windows.Forms.DataGridView();
      this.PersonName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Birth = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Death = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.FindFactType = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.buttonClose = new System.Windows.Forms.Button();
      this.buttonGoTo = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.labelFoundCount = new System.Windows.Forms.Label();
      this.helpBtn = new System.Windows.Forms.Button();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.SuspendLayout();
      // 
      // comboBoxFactTypes
      // 
      resources.ApplyResources(this.comboBoxFactTypes, "comboBoxFactTypes");
      this.comboBoxFactTypes.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.comboBoxFactTypes.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.comboBoxFactTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxFactTypes.FormattingEnabled = true;
      this.helpProvider.SetHelpKeyword(this.comboBoxFactTypes, resources.GetString("comboBoxFactTypes.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.comboBoxFactTypes, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("comboBoxFactTypes.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.comboBoxFactTypes, resources.GetString("comboBoxFactTypes.HelpString"));
      this.comboBoxFactTypes.Name = "comboBoxFactTypes";
      this.helpProvider.SetShowHelp(this.comboBoxFactTypes, ((bool)(resources.GetObject("comboBoxFactTypes.ShowHelp"))));
      // 
      // textBoxFindText
      // 
      resources.ApplyResources(this.textBoxFindText, "textBoxFindText");
      this.helpProvider.SetHelpKeyword(this.textBoxFindText, resources.GetString("textBoxFindText.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.textBoxFindText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxFindText.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.textBoxFindText, resources.GetString("textBoxFindText.HelpString"));
      this.textBoxFindText.Name = "textBoxFindText";
      this.helpProvider.SetShowHelp(this.textBoxFindText, ((bool)(resources.GetObject("textBoxFindText.ShowHelp"))));
      this.textBoxFindText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFindText_KeyPress);
      // 
      // buttonFind
      // 
      resources.ApplyResources(this.buttonFind, "buttonFind");
      this.helpProvider.SetHelpKeyword(this.buttonFind, resources.GetString("buttonFind.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.buttonFind, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonFind.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.buttonFind, resources.GetString("buttonFind.HelpString"));
      this.buttonFind.Name = "buttonFind";
      this.helpProvider.SetShowHelp(this.buttonFind, ((bool)(resources.GetObject("buttonFind.ShowHelp"))));
      this.buttonFind.UseVisualStyleBackColor = true;
      this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
      // 
      // dataGridView1
      // 
      resources.ApplyResources(this.dataGridView1, "dataGridView1");
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PersonName,
            this.Birth,
            this.Death,
            this.FindFactType});
      this.dataGridView1.Cursor = System.Windows.Forms.Cursors.Default;
      this.helpProvider.SetHelpKeyword(this.dataGridView1, resources.GetString("dataGridView1.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.dataGridView1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("dataGridView1.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.dataGridView1, resources.GetString("dataGridView1.HelpString"));
      this.dataGridView1.MultiSelect = false;
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      this.dataGridView1.RowHeadersVisible = false;
      this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridView1.ShowEditingIcon = false;
      this.helpProvider.SetShowHelp(this.dataGridView1, ((bool)(resources.GetObject("dataGridView1.ShowHelp"))));
      this.dataGridView1.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentDoubleClick);
      this.dataGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
      // 
      // PersonName
      // 
      resources.ApplyResources(this.PersonName, "PersonName");
      this.PersonName.Name = "PersonName";
      this.PersonName.ReadOnly = true;
      // 
      // Birth
      // 
      resources.ApplyResources(this.Birth, "Birth");
      this.Birth.Name = "Birth";
      this.Birth.ReadOnly = true;
      // 
      // Death
      // 
      resources.ApplyResources(this.Death, "Death");
      this.Death.Name = "Death";
      this.Death.ReadOnly = true;
      // 
      // FindFactType
      // 
      resources.ApplyResources(this.FindFactType, "FindFactType");
      this.FindFactType.Name = "FindFactType";
      this.FindFactType.ReadOnly = true;
      // 
      // buttonClose
      // 
      resources.ApplyResources(this.buttonClose, "buttonClose");
      this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.helpProvider.SetHelpKeyword(this.buttonClose, resources.GetString("buttonClose.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.buttonClose, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonClose.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.buttonClose, resources.GetString("buttonClose.HelpString"));
      this.buttonClose.Name = "buttonClose";
      this.helpProvider.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
      this.buttonClose.UseVisualStyleBackColor = true;
      this.buttonClose.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonGoTo
      // 
      resources.ApplyResources(this.buttonGoTo, "buttonGoTo");
      this.helpProvider.SetHelpKeyword(this.buttonGoTo, resources.GetString("buttonGoTo.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.buttonGoTo, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonGoTo.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.buttonGoTo, resources.GetString("buttonGoTo.HelpString"));
      this.buttonGoTo.Name = "buttonGoTo";
      this.helpProvider.SetShowHelp(this.buttonGoTo, ((bool)(resources.GetObject("buttonGoTo.ShowHelp"))));
      this.buttonGoTo.UseVisualStyleBackColor = true;
      this.buttonGoTo.Click += new System.EventHandler(this.buttonGoTo_Click);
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
      // labelFoundCount
      // 
      resources.ApplyResources(this.labelFoundCount, "labelFoundCount");
      this.helpProvider.SetHelpKeyword(this.labelFoundCount, resources.GetString("labelFoundCount.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.labelFoundCount, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFoundCount.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.labelFoundCount, resources.GetString("labelFoundCount.HelpString"));
      this.labelFoundCount.Name = "labelFoundCount";
      this.helpProvider.SetShowHelp(this.labelFoundCount, ((bool)(resources.GetObject("labelFoundCount.ShowHelp"))));
      // 
      // helpBtn
      // 
      resources.ApplyResources(this.helpBtn, "helpBtn");
      this.helpProvider.SetHelpKeyword(this.helpBtn, resources.GetString("helpBtn.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.helpBtn, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("helpBtn.HelpNavigator"))));
      this.helpProvider.SetHelpString(this.helpBtn, resources.GetString("helpBtn.HelpString"));
      this.helpBtn.Name = "helpBtn";
      this.helpProvider.SetShowHelp(this.helpBtn, ((bool)(resources.GetObject("helpBtn.ShowHelp"))));
      this.helpBtn.UseVisualStyleBackColor = true;
      this.helpBtn.Click += new System.EventHandler(this.helpBtn_Click);
      // 
      // helpProvider
      // 
      resources.ApplyResources(this.helpProvider, "helpProvider");
      // 
      // FindIndividual
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonClose;
      this.Controls.Add(this.helpBtn);
      this.Controls.Add(this.labelFoundCount);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.buttonGoTo);
      this.Controls.Add(this.buttonClose);
      this.Controls.Add(this.dataGridView1);
      this.Controls.Add(this.buttonFind);
      this.Controls.Add(this.textBoxFindText);
      this.Controls.Add(this.comboBoxFactTypes);
      this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FindIndividual";
      this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FindIndividual_FormClosing);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.ComboBox comboBoxFactTypes;
    private System.Windows.Forms.TextBox textBoxFindText;
    private System.Windows.Forms.Button buttonFind;
    private System.Windows.Forms.DataGridView dataGridView1;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Button buttonGoTo;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label labelFoundCount;
    private System.Windows.Forms.DataGridViewTextBoxColumn PersonName;
    private System.Windows.Forms.DataGridViewTextBoxColumn Birth;
    private System.Windows.Forms.DataGridViewTextBoxColumn Death;
    private System.Windows.Forms.DataGridViewTextBoxColumn FindFactType;
    private System.Windows.Forms.Button helpBtn;
    private System.Windows.Forms.HelpProvider helpProvider;
  }
}
