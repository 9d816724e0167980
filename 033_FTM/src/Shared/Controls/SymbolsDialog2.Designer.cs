namespace FTM.Shared.Controls
{
    partial class SymbolsDialog2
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolsDialog2));
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblCharacter = new System.Windows.Forms.Label();
            this.tableUpper = new System.Windows.Forms.TableLayoutPanel();
            this.lblAsciiShortcut = new System.Windows.Forms.Label();
            this.lblShortcut = new System.Windows.Forms.Label();
            this.lblCharName = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnHelp = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // btnInsert
            // 
            resources.ApplyResources(this.btnInsert, "btnInsert");
            this.helpProvider.SetHelpKeyword(this.btnInsert, resources.GetString("btnInsert.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnInsert, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnInsert.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnInsert, resources.GetString("btnInsert.HelpString"));
            this.btnInsert.Name = "btnInsert";
            this.helpProvider.SetShowHelp(this.btnInsert, ((bool)(resources.GetObject("btnInsert.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnInsert, resources.GetString("btnInsert.ToolTip"));
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            this.btnInsert.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SymbolsDialog_KeyPress);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.btnClose, resources.GetString("btnClose.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnClose, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnClose.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnClose, resources.GetString("btnClose.HelpString"));
            this.btnClose.Name = "btnClose";
            this.helpProvider.SetShowHelp(this.btnClose, ((bool)(resources.GetObject("btnClose.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip"));
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // lblCharacter
            // 
            resources.ApplyResources(this.lblCharacter, "lblCharacter");
            this.helpProvider.SetHelpKeyword(this.lblCharacter, resources.GetString("lblCharacter.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblCharacter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblCharacter.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblCharacter, resources.GetString("lblCharacter.HelpString"));
            this.lblCharacter.Name = "lblCharacter";
            this.helpProvider.SetShowHelp(this.lblCharacter, ((bool)(resources.GetObject("lblCharacter.ShowHelp"))));
            this.toolTip.SetToolTip(this.lblCharacter, resources.GetString("lblCharacter.ToolTip"));
            // 
            // tableUpper
            // 
            resources.ApplyResources(this.tableUpper, "tableUpper");
            this.tableUpper.BackColor = System.Drawing.Color.White;
            this.helpProvider.SetHelpKeyword(this.tableUpper, resources.GetString("tableUpper.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.tableUpper, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tableUpper.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.tableUpper, resources.GetString("tableUpper.HelpString"));
            this.tableUpper.Name = "tableUpper";
            this.helpProvider.SetShowHelp(this.tableUpper, ((bool)(resources.GetObject("tableUpper.ShowHelp"))));
            this.tableUpper.TabStop = true;
            this.toolTip.SetToolTip(this.tableUpper, resources.GetString("tableUpper.ToolTip"));
            // 
            // lblAsciiShortcut
            // 
            resources.ApplyResources(this.lblAsciiShortcut, "lblAsciiShortcut");
            this.lblAsciiShortcut.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.lblAsciiShortcut, resources.GetString("lblAsciiShortcut.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblAsciiShortcut, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblAsciiShortcut.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblAsciiShortcut, resources.GetString("lblAsciiShortcut.HelpString"));
            this.lblAsciiShortcut.Name = "lblAsciiShortcut";
            this.helpProvider.SetShowHelp(this.lblAsciiShortcut, ((bool)(resources.GetObject("lblAsciiShortcut.ShowHelp"))));
            this.toolTip.SetToolTip(this.lblAsciiShortcut, resources.GetString("lblAsciiShortcut.ToolTip"));
            // 
            // lblShortcut
            // 
            resources.ApplyResources(this.lblShortcut, "lblShortcut");
            this.helpProvider.SetHelpKeyword(this.lblShortcut, resources.GetString("lblShortcut.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblShortcut, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblShortcut.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblShortcut, resources.GetString("lblShortcut.HelpString"));
            this.lblShortcut.Name = "lblShortcut";
            this.helpProvider.SetShowHelp(this.lblShortcut, ((bool)(resources.GetObject("lblShortcut.ShowHelp"))));
            this.toolTip.SetToolTip(this.lblShortcut, resources.GetString("lblShortcut.ToolTip"));
            // 
            // lblCharName
            // 
            resources.ApplyResources(this.lblCharName, "lblCharName");
            this.lblCharName.AutoEllipsis = true;
            this.helpProvider.SetHelpKeyword(this.lblCharName, resources.GetString("lblCharName.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblCharName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblCharName.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblCharName, resources.GetString("lblCharName.HelpString"));
            this.lblCharName.Name = "lblCharName";
            this.helpProvider.SetShowHelp(this.lblCharName, ((bool)(resources.GetObject("lblCharName.ShowHelp"))));
            this.toolTip.SetToolTip(this.lblCharName, resources.GetString("lblCharName.ToolTip"));
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnHelp, resources.GetString("btnHelp.ToolTip"));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // SymbolsDialog2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.tableUpper);
            this.Controls.Add(this.lblCharName);
            this.Controls.Add(this.lblAsciiShortcut);
            this.Controls.Add(this.lblShortcut);
            this.Controls.Add(this.lblCharacter);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnInsert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolsDialog2";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SymbolsDialog_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblCharacter;
        private System.Windows.Forms.TableLayoutPanel tableUpper;
        private System.Windows.Forms.Label lblAsciiShortcut;
        private System.Windows.Forms.Label lblShortcut;
        private System.Windows.Forms.Label lblCharName;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button btnHelp;
    }
}
