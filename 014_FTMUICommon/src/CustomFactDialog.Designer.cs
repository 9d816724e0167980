namespace FTM.UI.Common
{
    partial class CustomFactDialog
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomFactDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblLabel = new System.Windows.Forms.Label();
            this.lblShortLabel = new System.Windows.Forms.Label();
            this.lblAbbreviation = new System.Windows.Forms.Label();
            this.txtLabel = new System.Windows.Forms.TextBox();
            this.txtShortLabel = new System.Windows.Forms.TextBox();
            this.txtAbbreviation = new System.Windows.Forms.TextBox();
            this.grpFactAttrributes = new System.Windows.Forms.GroupBox();
            this.chkBoxPrivate = new System.Windows.Forms.CheckBox();
            this.rbtnDesc = new System.Windows.Forms.RadioButton();
            this.rbtnDatePlaceDesc = new System.Windows.Forms.RadioButton();
            this.rbtnDatePlace = new System.Windows.Forms.RadioButton();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.checkBoxPlace = new System.Windows.Forms.CheckBox();
            this.checkBoxDescription = new System.Windows.Forms.CheckBox();
            this.labelFactSentence = new System.Windows.Forms.Label();
            this.labelExample = new System.Windows.Forms.Label();
            this.labelExampleOutput = new System.Windows.Forms.Label();
            this.checkBoxDate = new System.Windows.Forms.CheckBox();
            this.labelIncludeInExample = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.rbtnPersonFact = new System.Windows.Forms.RadioButton();
            this.rbtnSharedFact = new System.Windows.Forms.RadioButton();
            this.grpFactType = new System.Windows.Forms.GroupBox();
            this.panelFactSentence = new System.Windows.Forms.Panel();
            this.buttonInsertToken = new SplitButton();
            this.lblInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxInput = new FTM.UI.Common.CustomFactSentenceTextEditor.SuggestionTextBox();
            this.grpFactAttrributes.SuspendLayout();
            this.grpFactType.SuspendLayout();
            this.panelFactSentence.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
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
            // lblLabel
            // 
            resources.ApplyResources(this.lblLabel, "lblLabel");
            this.lblLabel.Name = "lblLabel";
            this.helpProvider.SetShowHelp(this.lblLabel, ((bool)(resources.GetObject("lblLabel.ShowHelp"))));
            // 
            // lblShortLabel
            // 
            resources.ApplyResources(this.lblShortLabel, "lblShortLabel");
            this.lblShortLabel.Name = "lblShortLabel";
            this.helpProvider.SetShowHelp(this.lblShortLabel, ((bool)(resources.GetObject("lblShortLabel.ShowHelp"))));
            // 
            // lblAbbreviation
            // 
            resources.ApplyResources(this.lblAbbreviation, "lblAbbreviation");
            this.lblAbbreviation.Name = "lblAbbreviation";
            this.helpProvider.SetShowHelp(this.lblAbbreviation, ((bool)(resources.GetObject("lblAbbreviation.ShowHelp"))));
            // 
            // txtLabel
            // 
            resources.ApplyResources(this.txtLabel, "txtLabel");
            this.txtLabel.Name = "txtLabel";
            this.helpProvider.SetShowHelp(this.txtLabel, ((bool)(resources.GetObject("txtLabel.ShowHelp"))));
            this.txtLabel.TextChanged += new System.EventHandler(this.txtLabel_TextChanged);
            this.txtLabel.Leave += new System.EventHandler(this.txtLabel_Leave);
            // 
            // txtShortLabel
            // 
            resources.ApplyResources(this.txtShortLabel, "txtShortLabel");
            this.txtShortLabel.Name = "txtShortLabel";
            this.helpProvider.SetShowHelp(this.txtShortLabel, ((bool)(resources.GetObject("txtShortLabel.ShowHelp"))));
            this.txtShortLabel.TextChanged += new System.EventHandler(this.txtShortLabel_TextChanged);
            // 
            // txtAbbreviation
            // 
            resources.ApplyResources(this.txtAbbreviation, "txtAbbreviation");
            this.txtAbbreviation.Name = "txtAbbreviation";
            this.helpProvider.SetShowHelp(this.txtAbbreviation, ((bool)(resources.GetObject("txtAbbreviation.ShowHelp"))));
            this.txtAbbreviation.TextChanged += new System.EventHandler(this.txtAbbreviation_TextChanged);
            // 
            // grpFactAttrributes
            // 
            this.grpFactAttrributes.Controls.Add(this.chkBoxPrivate);
            this.grpFactAttrributes.Controls.Add(this.rbtnDesc);
            this.grpFactAttrributes.Controls.Add(this.rbtnDatePlaceDesc);
            this.grpFactAttrributes.Controls.Add(this.rbtnDatePlace);
            this.grpFactAttrributes.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.grpFactAttrributes, "grpFactAttrributes");
            this.grpFactAttrributes.Name = "grpFactAttrributes";
            this.helpProvider.SetShowHelp(this.grpFactAttrributes, ((bool)(resources.GetObject("grpFactAttrributes.ShowHelp"))));
            this.grpFactAttrributes.TabStop = false;
            // 
            // chkBoxPrivate
            // 
            resources.ApplyResources(this.chkBoxPrivate, "chkBoxPrivate");
            this.chkBoxPrivate.Name = "chkBoxPrivate";
            this.helpProvider.SetShowHelp(this.chkBoxPrivate, ((bool)(resources.GetObject("chkBoxPrivate.ShowHelp"))));
            this.chkBoxPrivate.UseVisualStyleBackColor = true;
            this.chkBoxPrivate.CheckedChanged += new System.EventHandler(this.chkBoxPrivate_CheckedChanged);
            // 
            // rbtnDesc
            // 
            resources.ApplyResources(this.rbtnDesc, "rbtnDesc");
            this.rbtnDesc.Name = "rbtnDesc";
            this.helpProvider.SetShowHelp(this.rbtnDesc, ((bool)(resources.GetObject("rbtnDesc.ShowHelp"))));
            this.rbtnDesc.UseVisualStyleBackColor = true;
            this.rbtnDesc.CheckedChanged += new System.EventHandler(this.rbtnDesc_CheckedChanged);
            // 
            // rbtnDatePlaceDesc
            // 
            resources.ApplyResources(this.rbtnDatePlaceDesc, "rbtnDatePlaceDesc");
            this.rbtnDatePlaceDesc.Name = "rbtnDatePlaceDesc";
            this.helpProvider.SetShowHelp(this.rbtnDatePlaceDesc, ((bool)(resources.GetObject("rbtnDatePlaceDesc.ShowHelp"))));
            this.rbtnDatePlaceDesc.UseVisualStyleBackColor = true;
            this.rbtnDatePlaceDesc.CheckedChanged += new System.EventHandler(this.rbtnDatePlaceDesc_CheckedChanged);
            // 
            // rbtnDatePlace
            // 
            resources.ApplyResources(this.rbtnDatePlace, "rbtnDatePlace");
            this.rbtnDatePlace.Checked = true;
            this.rbtnDatePlace.Name = "rbtnDatePlace";
            this.helpProvider.SetShowHelp(this.rbtnDatePlace, ((bool)(resources.GetObject("rbtnDatePlace.ShowHelp"))));
            this.rbtnDatePlace.TabStop = true;
            this.rbtnDatePlace.UseVisualStyleBackColor = true;
            this.rbtnDatePlace.CheckedChanged += new System.EventHandler(this.rbtnDatePlace_CheckedChanged);
            // 
            // checkBoxPlace
            // 
            resources.ApplyResources(this.checkBoxPlace, "checkBoxPlace");
            this.checkBoxPlace.Checked = true;
            this.checkBoxPlace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPlace.Name = "checkBoxPlace";
            this.helpProvider.SetShowHelp(this.checkBoxPlace, ((bool)(resources.GetObject("checkBoxPlace.ShowHelp"))));
            this.checkBoxPlace.UseVisualStyleBackColor = true;
            this.checkBoxPlace.CheckedChanged += new System.EventHandler(this.checkBoxPlace_CheckedChanged);
            // 
            // checkBoxDescription
            // 
            resources.ApplyResources(this.checkBoxDescription, "checkBoxDescription");
            this.checkBoxDescription.Checked = true;
            this.checkBoxDescription.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDescription.Name = "checkBoxDescription";
            this.helpProvider.SetShowHelp(this.checkBoxDescription, ((bool)(resources.GetObject("checkBoxDescription.ShowHelp"))));
            this.checkBoxDescription.UseVisualStyleBackColor = true;
            this.checkBoxDescription.CheckedChanged += new System.EventHandler(this.checkBoxDescription_CheckedChanged);
            // 
            // labelFactSentence
            // 
            resources.ApplyResources(this.labelFactSentence, "labelFactSentence");
            this.labelFactSentence.Name = "labelFactSentence";
            this.helpProvider.SetShowHelp(this.labelFactSentence, ((bool)(resources.GetObject("labelFactSentence.ShowHelp"))));
            // 
            // labelExample
            // 
            resources.ApplyResources(this.labelExample, "labelExample");
            this.labelExample.Name = "labelExample";
            this.helpProvider.SetShowHelp(this.labelExample, ((bool)(resources.GetObject("labelExample.ShowHelp"))));
            // 
            // labelExampleOutput
            // 
            resources.ApplyResources(this.labelExampleOutput, "labelExampleOutput");
            this.labelExampleOutput.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelExampleOutput.Name = "labelExampleOutput";
            this.helpProvider.SetShowHelp(this.labelExampleOutput, ((bool)(resources.GetObject("labelExampleOutput.ShowHelp"))));
            // 
            // checkBoxDate
            // 
            resources.ApplyResources(this.checkBoxDate, "checkBoxDate");
            this.checkBoxDate.Checked = true;
            this.checkBoxDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDate.Name = "checkBoxDate";
            this.helpProvider.SetShowHelp(this.checkBoxDate, ((bool)(resources.GetObject("checkBoxDate.ShowHelp"))));
            this.checkBoxDate.UseVisualStyleBackColor = true;
            this.checkBoxDate.CheckedChanged += new System.EventHandler(this.checkBoxDate_CheckedChanged);
            // 
            // labelIncludeInExample
            // 
            resources.ApplyResources(this.labelIncludeInExample, "labelIncludeInExample");
            this.labelIncludeInExample.Name = "labelIncludeInExample";
            this.helpProvider.SetShowHelp(this.labelIncludeInExample, ((bool)(resources.GetObject("labelIncludeInExample.ShowHelp"))));
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.helpProvider.SetShowHelp(this.contextMenuStrip1, ((bool)(resources.GetObject("contextMenuStrip1.ShowHelp"))));
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // rbtnPersonFact
            // 
            resources.ApplyResources(this.rbtnPersonFact, "rbtnPersonFact");
            this.rbtnPersonFact.Checked = true;
            this.rbtnPersonFact.Name = "rbtnPersonFact";
            this.helpProvider.SetShowHelp(this.rbtnPersonFact, ((bool)(resources.GetObject("rbtnPersonFact.ShowHelp"))));
            this.rbtnPersonFact.TabStop = true;
            this.rbtnPersonFact.UseVisualStyleBackColor = true;
            this.rbtnPersonFact.CheckedChanged += new System.EventHandler(this.rbtnPersonFact_CheckedChanged);
            // 
            // rbtnSharedFact
            // 
            resources.ApplyResources(this.rbtnSharedFact, "rbtnSharedFact");
            this.rbtnSharedFact.Name = "rbtnSharedFact";
            this.helpProvider.SetShowHelp(this.rbtnSharedFact, ((bool)(resources.GetObject("rbtnSharedFact.ShowHelp"))));
            this.rbtnSharedFact.UseVisualStyleBackColor = true;
            this.rbtnSharedFact.CheckedChanged += new System.EventHandler(this.rbtnSharedFact_CheckedChanged);
            // 
            // grpFactType
            // 
            this.grpFactType.Controls.Add(this.rbtnSharedFact);
            this.grpFactType.Controls.Add(this.rbtnPersonFact);
            this.grpFactType.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.grpFactType, "grpFactType");
            this.grpFactType.Name = "grpFactType";
            this.helpProvider.SetShowHelp(this.grpFactType, ((bool)(resources.GetObject("grpFactType.ShowHelp"))));
            this.grpFactType.TabStop = false;
            // 
            // panelFactSentence
            // 
            resources.ApplyResources(this.panelFactSentence, "panelFactSentence");
            this.panelFactSentence.Controls.Add(this.labelExampleOutput);
            this.panelFactSentence.Controls.Add(this.labelFactSentence);
            this.panelFactSentence.Controls.Add(this.buttonInsertToken);
            this.panelFactSentence.Controls.Add(this.textBoxInput);
            this.panelFactSentence.Controls.Add(this.labelIncludeInExample);
            this.panelFactSentence.Controls.Add(this.labelExample);
            this.panelFactSentence.Controls.Add(this.checkBoxDescription);
            this.panelFactSentence.Controls.Add(this.checkBoxPlace);
            this.panelFactSentence.Controls.Add(this.checkBoxDate);
            this.panelFactSentence.Name = "panelFactSentence";
            this.helpProvider.SetShowHelp(this.panelFactSentence, ((bool)(resources.GetObject("panelFactSentence.ShowHelp"))));
            // 
            // buttonInsertToken
            // 
            resources.ApplyResources(this.buttonInsertToken, "buttonInsertToken");
            this.buttonInsertToken.ContextMenuStrip = this.contextMenuStrip1;
            this.buttonInsertToken.Name = "buttonInsertToken";
            this.helpProvider.SetShowHelp(this.buttonInsertToken, ((bool)(resources.GetObject("buttonInsertToken.ShowHelp"))));
            this.buttonInsertToken.ShowSplitLine = false;
            this.buttonInsertToken.UseVisualStyleBackColor = true;
            this.buttonInsertToken.Click += new System.EventHandler(this.buttonInsertToken_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            this.helpProvider.SetShowHelp(this.lblInfo, ((bool)(resources.GetObject("lblInfo.ShowHelp"))));
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.helpProvider.SetShowHelp(this.pictureBox1, ((bool)(resources.GetObject("pictureBox1.ShowHelp"))));
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtLabel);
            this.panel1.Controls.Add(this.grpFactType);
            this.panel1.Controls.Add(this.grpFactAttrributes);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.panelFactSentence);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.txtAbbreviation);
            this.panel1.Controls.Add(this.btnHelp);
            this.panel1.Controls.Add(this.txtShortLabel);
            this.panel1.Controls.Add(this.lblLabel);
            this.panel1.Controls.Add(this.lblShortLabel);
            this.panel1.Controls.Add(this.lblAbbreviation);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.helpProvider.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
            // 
            // textBoxInput
            // 
            this.textBoxInput.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxInput, "textBoxInput");
            this.textBoxInput.Name = "textBoxInput";
            this.helpProvider.SetShowHelp(this.textBoxInput, ((bool)(resources.GetObject("textBoxInput.ShowHelp"))));
            this.textBoxInput.TextChanged += new System.EventHandler(this.textBoxInput_TextChanged);
            // 
            // CustomFactDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomFactDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grpFactAttrributes.ResumeLayout(false);
            this.grpFactAttrributes.PerformLayout();
            this.grpFactType.ResumeLayout(false);
            this.grpFactType.PerformLayout();
            this.panelFactSentence.ResumeLayout(false);
            this.panelFactSentence.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lblLabel;
        private System.Windows.Forms.Label lblShortLabel;
        private System.Windows.Forms.Label lblAbbreviation;
        private System.Windows.Forms.GroupBox grpFactAttrributes;
        private System.Windows.Forms.TextBox txtLabel;
        private System.Windows.Forms.TextBox txtShortLabel;
        private System.Windows.Forms.TextBox txtAbbreviation;
        private System.Windows.Forms.RadioButton rbtnDesc;
        private System.Windows.Forms.RadioButton rbtnDatePlaceDesc;
        private System.Windows.Forms.RadioButton rbtnDatePlace;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Label labelFactSentence;
        private FTM.UI.Common.CustomFactSentenceTextEditor.SuggestionTextBox textBoxInput;
        private System.Windows.Forms.Label labelExample;
        private System.Windows.Forms.Label labelExampleOutput;
        private System.Windows.Forms.CheckBox checkBoxDate;
        private System.Windows.Forms.CheckBox checkBoxPlace;
        private System.Windows.Forms.CheckBox checkBoxDescription;
        private System.Windows.Forms.Label labelIncludeInExample;
        private SplitButton buttonInsertToken;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.CheckBox chkBoxPrivate;
        private System.Windows.Forms.RadioButton rbtnPersonFact;
        private System.Windows.Forms.RadioButton rbtnSharedFact;
        private System.Windows.Forms.GroupBox grpFactType;
        private System.Windows.Forms.Panel panelFactSentence;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
    }
}
