namespace FTM.UI.Common {
    partial class PersonNameInputDialog {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtGiven;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSuffix;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSurname;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox statusIcon;
        private MultiLineLabel statusText;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button btnInsertSymbol;
        private System.Windows.Forms.Button buttonAutoFix;
        private System.Windows.Forms.Button buttonIgnore;

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonNameInputDialog));
            this.txtSuffix = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSurname = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGiven = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.statusIcon = new System.Windows.Forms.PictureBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.btnInsertSymbol = new System.Windows.Forms.Button();
            this.buttonAutoFix = new System.Windows.Forms.Button();
            this.buttonIgnore = new System.Windows.Forms.Button();
            this.statusText = new MultiLineLabel();
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // txtSuffix
            // 
            resources.ApplyResources(this.txtSuffix, "txtSuffix");
            this.helpProvider.SetHelpKeyword(this.txtSuffix, resources.GetString("txtSuffix.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.txtSuffix, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtSuffix.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.txtSuffix, resources.GetString("txtSuffix.HelpString"));
            this.txtSuffix.Name = "txtSuffix";
            this.helpProvider.SetShowHelp(this.txtSuffix, ((bool)(resources.GetObject("txtSuffix.ShowHelp"))));
            this.txtSuffix.TextChanged += new System.EventHandler(this.txtSuffix_TextChanged);
            this.txtSuffix.Enter += new System.EventHandler(this.txtSuffix_Enter);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.helpProvider.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label3, resources.GetString("label3.HelpString"));
            this.label3.Name = "label3";
            this.helpProvider.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // txtSurname
            // 
            resources.ApplyResources(this.txtSurname, "txtSurname");
            this.helpProvider.SetHelpKeyword(this.txtSurname, resources.GetString("txtSurname.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.txtSurname, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtSurname.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.txtSurname, resources.GetString("txtSurname.HelpString"));
            this.txtSurname.Name = "txtSurname";
            this.helpProvider.SetShowHelp(this.txtSurname, ((bool)(resources.GetObject("txtSurname.ShowHelp"))));
            this.txtSurname.TextChanged += new System.EventHandler(this.txtSurname_TextChanged);
            this.txtSurname.Enter += new System.EventHandler(this.txtSurname_Enter);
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
            // txtGiven
            // 
            resources.ApplyResources(this.txtGiven, "txtGiven");
            this.helpProvider.SetHelpKeyword(this.txtGiven, resources.GetString("txtGiven.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.txtGiven, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtGiven.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.txtGiven, resources.GetString("txtGiven.HelpString"));
            this.txtGiven.Name = "txtGiven";
            this.helpProvider.SetShowHelp(this.txtGiven, ((bool)(resources.GetObject("txtGiven.ShowHelp"))));
            this.txtGiven.TextChanged += new System.EventHandler(this.txtGiven_TextChanged);
            this.txtGiven.Enter += new System.EventHandler(this.txtGiven_Enter);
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
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpKeyword(this.btnOk, resources.GetString("btnOk.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnOk, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnOk.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnOk, resources.GetString("btnOk.HelpString"));
            this.btnOk.Name = "btnOk";
            this.helpProvider.SetShowHelp(this.btnOk, ((bool)(resources.GetObject("btnOk.ShowHelp"))));
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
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
            // statusIcon
            // 
            resources.ApplyResources(this.statusIcon, "statusIcon");
            this.helpProvider.SetHelpKeyword(this.statusIcon, resources.GetString("statusIcon.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.statusIcon, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusIcon.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.statusIcon, resources.GetString("statusIcon.HelpString"));
            this.statusIcon.Name = "statusIcon";
            this.helpProvider.SetShowHelp(this.statusIcon, ((bool)(resources.GetObject("statusIcon.ShowHelp"))));
            this.statusIcon.TabStop = false;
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
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // btnInsertSymbol
            // 
            resources.ApplyResources(this.btnInsertSymbol, "btnInsertSymbol");
            this.helpProvider.SetHelpKeyword(this.btnInsertSymbol, resources.GetString("btnInsertSymbol.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnInsertSymbol, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnInsertSymbol.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnInsertSymbol, resources.GetString("btnInsertSymbol.HelpString"));
            this.btnInsertSymbol.Name = "btnInsertSymbol";
            this.helpProvider.SetShowHelp(this.btnInsertSymbol, ((bool)(resources.GetObject("btnInsertSymbol.ShowHelp"))));
            this.btnInsertSymbol.UseVisualStyleBackColor = true;
            this.btnInsertSymbol.Click += new System.EventHandler(this.btnInsertSymbol_Click);
            // 
            // buttonAutoFix
            // 
            resources.ApplyResources(this.buttonAutoFix, "buttonAutoFix");
            this.helpProvider.SetHelpKeyword(this.buttonAutoFix, resources.GetString("buttonAutoFix.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonAutoFix, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonAutoFix.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonAutoFix, resources.GetString("buttonAutoFix.HelpString"));
            this.buttonAutoFix.Name = "buttonAutoFix";
            this.helpProvider.SetShowHelp(this.buttonAutoFix, ((bool)(resources.GetObject("buttonAutoFix.ShowHelp"))));
            this.buttonAutoFix.UseVisualStyleBackColor = true;
            this.buttonAutoFix.Click += new System.EventHandler(this.buttonAutoFix_Click);
            // 
            // buttonIgnore
            // 
            resources.ApplyResources(this.buttonIgnore, "buttonIgnore");
            this.helpProvider.SetHelpKeyword(this.buttonIgnore, resources.GetString("buttonIgnore.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonIgnore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonIgnore.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonIgnore, resources.GetString("buttonIgnore.HelpString"));
            this.buttonIgnore.Name = "buttonIgnore";
            this.helpProvider.SetShowHelp(this.buttonIgnore, ((bool)(resources.GetObject("buttonIgnore.ShowHelp"))));
            this.buttonIgnore.UseVisualStyleBackColor = true;
            this.buttonIgnore.Click += new System.EventHandler(this.buttonIgnore_Click);
            // 
            // statusText
            // 
            resources.ApplyResources(this.statusText, "statusText");
            this.helpProvider.SetHelpKeyword(this.statusText, resources.GetString("statusText.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.statusText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusText.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.statusText, resources.GetString("statusText.HelpString"));
            this.statusText.Name = "statusText";
            this.helpProvider.SetShowHelp(this.statusText, ((bool)(resources.GetObject("statusText.ShowHelp"))));
            // 
            // PersonNameInputDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.txtSuffix);
            this.Controls.Add(this.buttonIgnore);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonAutoFix);
            this.Controls.Add(this.txtSurname);
            this.Controls.Add(this.btnInsertSymbol);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.statusIcon);
            this.Controls.Add(this.txtGiven);
            this.Controls.Add(this.statusText);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PersonNameInputDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
