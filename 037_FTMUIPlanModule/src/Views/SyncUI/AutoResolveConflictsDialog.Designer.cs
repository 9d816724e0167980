namespace FTM.UI.PlanModule.Views.SyncUI
{
    partial class AutoResolveConflictsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoResolveConflictsDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.radioButtonManual = new System.Windows.Forms.RadioButton();
			this.radioButtonFTM = new System.Windows.Forms.RadioButton();
			this.radioButtonFenbera = new System.Windows.Forms.RadioButton();
			this.buttonContinue = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.listViewConflicts = new System.Windows.Forms.ListView();
			this.columnHeaderItem = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeaderDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeaderChange = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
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
			// radioButtonManual
			// 
			resources.ApplyResources(this.radioButtonManual, "radioButtonManual");
			this.radioButtonManual.Checked = true;
			this.helpProvider.SetHelpKeyword(this.radioButtonManual, resources.GetString("radioButtonManual.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.radioButtonManual, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonManual.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.radioButtonManual, resources.GetString("radioButtonManual.HelpString"));
			this.radioButtonManual.Name = "radioButtonManual";
			this.helpProvider.SetShowHelp(this.radioButtonManual, ((bool)(resources.GetObject("radioButtonManual.ShowHelp"))));
			this.radioButtonManual.TabStop = true;
			this.radioButtonManual.UseVisualStyleBackColor = true;
			// 
			// radioButtonFTM
			// 
			resources.ApplyResources(this.radioButtonFTM, "radioButtonFTM");
			this.helpProvider.SetHelpKeyword(this.radioButtonFTM, resources.GetString("radioButtonFTM.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.radioButtonFTM, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonFTM.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.radioButtonFTM, resources.GetString("radioButtonFTM.HelpString"));
			this.radioButtonFTM.Name = "radioButtonFTM";
			this.helpProvider.SetShowHelp(this.radioButtonFTM, ((bool)(resources.GetObject("radioButtonFTM.ShowHelp"))));
			this.radioButtonFTM.UseVisualStyleBackColor = true;
			// 
			// radioButtonFenbera
			// 
			resources.ApplyResources(this.radioButtonFenbera, "radioButtonFenbera");
			this.helpProvider.SetHelpKeyword(this.radioButtonFenbera, resources.GetString("radioButtonFenbera.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.radioButtonFenbera, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonFenbera.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.radioButtonFenbera, resources.GetString("radioButtonFenbera.HelpString"));
			this.radioButtonFenbera.Name = "radioButtonFenbera";
			this.helpProvider.SetShowHelp(this.radioButtonFenbera, ((bool)(resources.GetObject("radioButtonFenbera.ShowHelp"))));
			this.radioButtonFenbera.UseVisualStyleBackColor = true;
			// 
			// buttonContinue
			// 
			resources.ApplyResources(this.buttonContinue, "buttonContinue");
			this.helpProvider.SetHelpKeyword(this.buttonContinue, resources.GetString("buttonContinue.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.buttonContinue, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonContinue.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.buttonContinue, resources.GetString("buttonContinue.HelpString"));
			this.buttonContinue.Name = "buttonContinue";
			this.helpProvider.SetShowHelp(this.buttonContinue, ((bool)(resources.GetObject("buttonContinue.ShowHelp"))));
			this.buttonContinue.UseVisualStyleBackColor = true;
			this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.buttonCancel, resources.GetString("buttonCancel.HelpString"));
			this.buttonCancel.Name = "buttonCancel";
			this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.helpProvider.SetHelpKeyword(this.buttonHelp, resources.GetString("buttonHelp.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.buttonHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonHelp.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.buttonHelp, resources.GetString("buttonHelp.HelpString"));
			this.buttonHelp.Name = "buttonHelp";
			this.helpProvider.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.helpProvider.SetHelpKeyword(this.pictureBox1, resources.GetString("pictureBox1.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.pictureBox1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pictureBox1.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.pictureBox1, resources.GetString("pictureBox1.HelpString"));
			this.pictureBox1.Name = "pictureBox1";
			this.helpProvider.SetShowHelp(this.pictureBox1, ((bool)(resources.GetObject("pictureBox1.ShowHelp"))));
			this.pictureBox1.TabStop = false;
			// 
			// listViewConflicts
			// 
			this.listViewConflicts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderItem,
            this.columnHeaderDescription,
            this.columnHeaderChange});
			resources.ApplyResources(this.listViewConflicts, "listViewConflicts");
			this.listViewConflicts.FullRowSelect = true;
			this.listViewConflicts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.helpProvider.SetHelpKeyword(this.listViewConflicts, resources.GetString("listViewConflicts.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.listViewConflicts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewConflicts.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.listViewConflicts, resources.GetString("listViewConflicts.HelpString"));
			this.listViewConflicts.Name = "listViewConflicts";
			this.helpProvider.SetShowHelp(this.listViewConflicts, ((bool)(resources.GetObject("listViewConflicts.ShowHelp"))));
			this.listViewConflicts.ShowItemToolTips = true;
			this.listViewConflicts.UseCompatibleStateImageBehavior = false;
			this.listViewConflicts.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderItem
			// 
			resources.ApplyResources(this.columnHeaderItem, "columnHeaderItem");
			// 
			// columnHeaderDescription
			// 
			resources.ApplyResources(this.columnHeaderDescription, "columnHeaderDescription");
			// 
			// columnHeaderChange
			// 
			resources.ApplyResources(this.columnHeaderChange, "columnHeaderChange");
			// 
			// helpProvider
			// 
			resources.ApplyResources(this.helpProvider, "helpProvider");
			// 
			// AutoResolveConflictsDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.listViewConflicts);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonContinue);
			this.Controls.Add(this.radioButtonFenbera);
			this.Controls.Add(this.radioButtonManual);
			this.Controls.Add(this.radioButtonFTM);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoResolveConflictsDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.AutoResolveConflictsDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButtonManual;
        private System.Windows.Forms.RadioButton radioButtonFTM;
        private System.Windows.Forms.RadioButton radioButtonFenbera;
        private System.Windows.Forms.Button buttonContinue;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ListView listViewConflicts;
        private System.Windows.Forms.ColumnHeader columnHeaderItem;
        private System.Windows.Forms.ColumnHeader columnHeaderDescription;
        private System.Windows.Forms.ColumnHeader columnHeaderChange;
        private System.Windows.Forms.HelpProvider helpProvider;
    }
}
