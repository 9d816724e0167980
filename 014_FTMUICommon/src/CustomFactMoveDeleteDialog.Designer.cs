namespace FTM.UI.Common
{
    partial class CustomFactMoveDeleteDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomFactMoveDeleteDialog));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.captionIcon = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtCount = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.txtFactType = new System.Windows.Forms.Label();
            this.lblFacts = new System.Windows.Forms.Label();
            this.lblFactType = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.rbtnDelete = new System.Windows.Forms.RadioButton();
            this.rbtnChange = new System.Windows.Forms.RadioButton();
            this.lblNewFactType = new System.Windows.Forms.Label();
            this.cbxFactType = new System.Windows.Forms.ComboBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.captionIcon)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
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
            // captionIcon
            // 
            resources.ApplyResources(this.captionIcon, "captionIcon");
            this.helpProvider.SetHelpKeyword(this.captionIcon, resources.GetString("captionIcon.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.captionIcon, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("captionIcon.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.captionIcon, resources.GetString("captionIcon.HelpString"));
            this.captionIcon.Name = "captionIcon";
            this.helpProvider.SetShowHelp(this.captionIcon, ((bool)(resources.GetObject("captionIcon.ShowHelp"))));
            this.captionIcon.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.Info;
            this.panel1.Controls.Add(this.txtCount);
            this.panel1.Controls.Add(this.lblMessage);
            this.panel1.Controls.Add(this.txtFactType);
            this.panel1.Controls.Add(this.lblFacts);
            this.panel1.Controls.Add(this.lblFactType);
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Controls.Add(this.captionIcon);
            this.helpProvider.SetHelpKeyword(this.panel1, resources.GetString("panel1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.panel1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panel1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.panel1, resources.GetString("panel1.HelpString"));
            this.panel1.Name = "panel1";
            this.helpProvider.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
            // 
            // txtCount
            // 
            resources.ApplyResources(this.txtCount, "txtCount");
            this.txtCount.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.txtCount, resources.GetString("txtCount.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.txtCount, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtCount.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.txtCount, resources.GetString("txtCount.HelpString"));
            this.txtCount.Name = "txtCount";
            this.helpProvider.SetShowHelp(this.txtCount, ((bool)(resources.GetObject("txtCount.ShowHelp"))));
            this.txtCount.UseMnemonic = false;
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.lblMessage, resources.GetString("lblMessage.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblMessage, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblMessage.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblMessage, resources.GetString("lblMessage.HelpString"));
            this.lblMessage.Name = "lblMessage";
            this.helpProvider.SetShowHelp(this.lblMessage, ((bool)(resources.GetObject("lblMessage.ShowHelp"))));
            this.lblMessage.UseMnemonic = false;
            // 
            // txtFactType
            // 
            resources.ApplyResources(this.txtFactType, "txtFactType");
            this.txtFactType.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.txtFactType, resources.GetString("txtFactType.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.txtFactType, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtFactType.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.txtFactType, resources.GetString("txtFactType.HelpString"));
            this.txtFactType.Name = "txtFactType";
            this.helpProvider.SetShowHelp(this.txtFactType, ((bool)(resources.GetObject("txtFactType.ShowHelp"))));
            this.txtFactType.UseMnemonic = false;
            // 
            // lblFacts
            // 
            resources.ApplyResources(this.lblFacts, "lblFacts");
            this.lblFacts.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.lblFacts, resources.GetString("lblFacts.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblFacts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblFacts.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblFacts, resources.GetString("lblFacts.HelpString"));
            this.lblFacts.Name = "lblFacts";
            this.helpProvider.SetShowHelp(this.lblFacts, ((bool)(resources.GetObject("lblFacts.ShowHelp"))));
            this.lblFacts.UseMnemonic = false;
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
            this.lblFactType.UseMnemonic = false;
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.lblTitle, resources.GetString("lblTitle.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblTitle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblTitle.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblTitle, resources.GetString("lblTitle.HelpString"));
            this.lblTitle.Name = "lblTitle";
            this.helpProvider.SetShowHelp(this.lblTitle, ((bool)(resources.GetObject("lblTitle.ShowHelp"))));
            this.lblTitle.UseMnemonic = false;
            // 
            // rbtnDelete
            // 
            resources.ApplyResources(this.rbtnDelete, "rbtnDelete");
            this.rbtnDelete.Checked = true;
            this.helpProvider.SetHelpKeyword(this.rbtnDelete, resources.GetString("rbtnDelete.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rbtnDelete, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnDelete.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rbtnDelete, resources.GetString("rbtnDelete.HelpString"));
            this.rbtnDelete.Name = "rbtnDelete";
            this.helpProvider.SetShowHelp(this.rbtnDelete, ((bool)(resources.GetObject("rbtnDelete.ShowHelp"))));
            this.rbtnDelete.TabStop = true;
            this.rbtnDelete.UseVisualStyleBackColor = true;
            this.rbtnDelete.CheckedChanged += new System.EventHandler(this.rbtnDelete_CheckedChanged);
            // 
            // rbtnChange
            // 
            resources.ApplyResources(this.rbtnChange, "rbtnChange");
            this.helpProvider.SetHelpKeyword(this.rbtnChange, resources.GetString("rbtnChange.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rbtnChange, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnChange.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rbtnChange, resources.GetString("rbtnChange.HelpString"));
            this.rbtnChange.Name = "rbtnChange";
            this.helpProvider.SetShowHelp(this.rbtnChange, ((bool)(resources.GetObject("rbtnChange.ShowHelp"))));
            this.rbtnChange.UseVisualStyleBackColor = true;
            this.rbtnChange.CheckedChanged += new System.EventHandler(this.rbtnChange_CheckedChanged);
            // 
            // lblNewFactType
            // 
            resources.ApplyResources(this.lblNewFactType, "lblNewFactType");
            this.helpProvider.SetHelpKeyword(this.lblNewFactType, resources.GetString("lblNewFactType.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblNewFactType, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblNewFactType.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblNewFactType, resources.GetString("lblNewFactType.HelpString"));
            this.lblNewFactType.Name = "lblNewFactType";
            this.helpProvider.SetShowHelp(this.lblNewFactType, ((bool)(resources.GetObject("lblNewFactType.ShowHelp"))));
            // 
            // cbxFactType
            // 
            resources.ApplyResources(this.cbxFactType, "cbxFactType");
            this.cbxFactType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFactType.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.cbxFactType, resources.GetString("cbxFactType.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cbxFactType, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxFactType.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cbxFactType, resources.GetString("cbxFactType.HelpString"));
            this.cbxFactType.Name = "cbxFactType";
            this.helpProvider.SetShowHelp(this.cbxFactType, ((bool)(resources.GetObject("cbxFactType.ShowHelp"))));
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // CustomFactMoveDeleteDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbxFactType);
            this.Controls.Add(this.lblNewFactType);
            this.Controls.Add(this.rbtnChange);
            this.Controls.Add(this.rbtnDelete);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomFactMoveDeleteDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.captionIcon)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.PictureBox captionIcon;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblFactType;
        private System.Windows.Forms.RadioButton rbtnDelete;
        private System.Windows.Forms.RadioButton rbtnChange;
        private System.Windows.Forms.Label lblNewFactType;
        private System.Windows.Forms.ComboBox cbxFactType;
        private System.Windows.Forms.Label txtCount;
        private System.Windows.Forms.Label txtFactType;
        private System.Windows.Forms.Label lblFacts;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.HelpProvider helpProvider;

    }
}
