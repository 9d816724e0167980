namespace FTM.UI.PublishModule.Views.Dialogs
{
    partial class PublishAddFactDialog
    {
        /// <summary>
        ///Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        ///Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishAddFactDialog));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.lstFacts = new System.Windows.Forms.ListView();
            this.colFacts = new System.Windows.Forms.ColumnHeader();
            this.colShared = new System.Windows.Forms.ColumnHeader();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.btnUnselectAll = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.OK_onClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.Cancel_onClick);
            // 
            // lstFacts
            // 
            resources.ApplyResources(this.lstFacts, "lstFacts");
            this.lstFacts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFacts,
            this.colShared});
            this.lstFacts.FullRowSelect = true;
            this.lstFacts.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstFacts.Groups"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("lstFacts.Groups1")))});
            this.lstFacts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstFacts.HideSelection = false;
            this.lstFacts.MultiSelect = false;
            this.lstFacts.Name = "lstFacts";
            this.lstFacts.ShowGroups = false;
            this.lstFacts.ShowItemToolTips = true;
            this.lstFacts.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstFacts.UseCompatibleStateImageBehavior = false;
            this.lstFacts.View = System.Windows.Forms.View.Details;
            this.lstFacts.DoubleClick += new System.EventHandler(this.lstFacts_DoubleClick);
            this.lstFacts.SelectedIndexChanged += new System.EventHandler(this.lstFacts_SelectedIndexChanged);
            this.lstFacts.SizeChanged += new System.EventHandler(this.lstFacts_SizeChanged);
            // 
            // colFacts
            // 
            resources.ApplyResources(this.colFacts, "colFacts");
            // 
            // colShared
            // 
            resources.ApplyResources(this.colShared, "colShared");
            // 
            // btnUnselectAll
            // 
            resources.ApplyResources(this.btnUnselectAll, "btnUnselectAll");
            this.btnUnselectAll.Name = "btnUnselectAll";
            this.helpProvider.SetShowHelp(this.btnUnselectAll, ((bool)(resources.GetObject("btnUnselectAll.ShowHelp"))));
            this.btnUnselectAll.UseVisualStyleBackColor = true;
            this.btnUnselectAll.Click += new System.EventHandler(this.btnUnselectAll_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // PublishAddFactDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.btnUnselectAll);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.lstFacts);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishAddFactDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ListView lstFacts;
        private System.Windows.Forms.ColumnHeader colFacts;
        private System.Windows.Forms.ColumnHeader colShared;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnUnselectAll;
    }
}
