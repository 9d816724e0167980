namespace FTM.UI.PublishModule.Views.TextItemView
{
    partial class SaveSmartStoryDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveSmartStoryDialog));
            this.rbTextItem = new System.Windows.Forms.RadioButton();
            this.rbMediaItem = new System.Windows.Forms.RadioButton();
            this.labelListTitle = new System.Windows.Forms.Label();
            this.listBoxItems = new System.Windows.Forms.ListBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.labelNameTitle = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // rbTextItem
            // 
            resources.ApplyResources(this.rbTextItem, "rbTextItem");
            this.helpProvider.SetHelpKeyword(this.rbTextItem, resources.GetString("rbTextItem.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rbTextItem, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbTextItem.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rbTextItem, resources.GetString("rbTextItem.HelpString"));
            this.rbTextItem.Name = "rbTextItem";
            this.helpProvider.SetShowHelp(this.rbTextItem, ((bool)(resources.GetObject("rbTextItem.ShowHelp"))));
            this.rbTextItem.TabStop = true;
            this.rbTextItem.UseVisualStyleBackColor = true;
            this.rbTextItem.CheckedChanged += new System.EventHandler(this.rbCheckedChanged);
            // 
            // rbMediaItem
            // 
            resources.ApplyResources(this.rbMediaItem, "rbMediaItem");
            this.helpProvider.SetHelpKeyword(this.rbMediaItem, resources.GetString("rbMediaItem.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rbMediaItem, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbMediaItem.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rbMediaItem, resources.GetString("rbMediaItem.HelpString"));
            this.rbMediaItem.Name = "rbMediaItem";
            this.helpProvider.SetShowHelp(this.rbMediaItem, ((bool)(resources.GetObject("rbMediaItem.ShowHelp"))));
            this.rbMediaItem.TabStop = true;
            this.rbMediaItem.UseVisualStyleBackColor = true;
            this.rbMediaItem.CheckedChanged += new System.EventHandler(this.rbCheckedChanged);
            // 
            // labelListTitle
            // 
            resources.ApplyResources(this.labelListTitle, "labelListTitle");
            this.helpProvider.SetHelpKeyword(this.labelListTitle, resources.GetString("labelListTitle.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelListTitle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelListTitle.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelListTitle, resources.GetString("labelListTitle.HelpString"));
            this.labelListTitle.Name = "labelListTitle";
            this.helpProvider.SetShowHelp(this.labelListTitle, ((bool)(resources.GetObject("labelListTitle.ShowHelp"))));
            // 
            // listBoxItems
            // 
            resources.ApplyResources(this.listBoxItems, "listBoxItems");
            this.listBoxItems.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.listBoxItems, resources.GetString("listBoxItems.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.listBoxItems, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listBoxItems.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.listBoxItems, resources.GetString("listBoxItems.HelpString"));
            this.listBoxItems.Name = "listBoxItems";
            this.helpProvider.SetShowHelp(this.listBoxItems, ((bool)(resources.GetObject("listBoxItems.ShowHelp"))));
            this.listBoxItems.SelectedIndexChanged += new System.EventHandler(this.listBoxItems_SelectedIndexChanged);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.helpProvider.SetHelpKeyword(this.buttonSave, resources.GetString("buttonSave.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonSave, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonSave.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonSave, resources.GetString("buttonSave.HelpString"));
            this.buttonSave.Name = "buttonSave";
            this.helpProvider.SetShowHelp(this.buttonSave, ((bool)(resources.GetObject("buttonSave.ShowHelp"))));
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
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
            // labelNameTitle
            // 
            resources.ApplyResources(this.labelNameTitle, "labelNameTitle");
            this.helpProvider.SetHelpKeyword(this.labelNameTitle, resources.GetString("labelNameTitle.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelNameTitle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNameTitle.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelNameTitle, resources.GetString("labelNameTitle.HelpString"));
            this.labelNameTitle.Name = "labelNameTitle";
            this.helpProvider.SetShowHelp(this.labelNameTitle, ((bool)(resources.GetObject("labelNameTitle.ShowHelp"))));
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.helpProvider.SetHelpKeyword(this.textBoxName, resources.GetString("textBoxName.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.textBoxName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxName.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.textBoxName, resources.GetString("textBoxName.HelpString"));
            this.textBoxName.Name = "textBoxName";
            this.helpProvider.SetShowHelp(this.textBoxName, ((bool)(resources.GetObject("textBoxName.ShowHelp"))));
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // SaveSmartStoryDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.buttonSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelNameTitle);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.listBoxItems);
            this.Controls.Add(this.labelListTitle);
            this.Controls.Add(this.rbMediaItem);
            this.Controls.Add(this.rbTextItem);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveSmartStoryDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SaveSmartStoryDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbTextItem;
        private System.Windows.Forms.RadioButton rbMediaItem;
        private System.Windows.Forms.Label labelListTitle;
        private System.Windows.Forms.ListBox listBoxItems;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label labelNameTitle;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.HelpProvider helpProvider;

    }
}
