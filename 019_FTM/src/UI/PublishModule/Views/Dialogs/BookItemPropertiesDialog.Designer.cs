namespace FTM.UI.PublishModule.Views.Dialogs
{
    partial class BookItemPropertiesDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookItemPropertiesDialog));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.labelItemName = new System.Windows.Forms.Label();
            this.checkBoxBeginsChapter = new System.Windows.Forms.CheckBox();
            this.checkBoxStartOddNumberPage = new System.Windows.Forms.CheckBox();
            this.checkBoxNoPageNumberFirstPage = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeHeader = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeFooter = new System.Windows.Forms.CheckBox();
            this.textBoxBookTitle = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelItemName
            // 
            resources.ApplyResources(this.labelItemName, "labelItemName");
            this.labelItemName.Name = "labelItemName";
            this.helpProvider.SetShowHelp(this.labelItemName, ((bool)(resources.GetObject("labelItemName.ShowHelp"))));
            // 
            // checkBoxBeginsChapter
            // 
            resources.ApplyResources(this.checkBoxBeginsChapter, "checkBoxBeginsChapter");
            this.checkBoxBeginsChapter.Name = "checkBoxBeginsChapter";
            this.helpProvider.SetShowHelp(this.checkBoxBeginsChapter, ((bool)(resources.GetObject("checkBoxBeginsChapter.ShowHelp"))));
            this.checkBoxBeginsChapter.UseVisualStyleBackColor = true;
            this.checkBoxBeginsChapter.CheckedChanged += new System.EventHandler(this.checkBoxBeginsChapter_CheckedChanged);
            // 
            // checkBoxStartOddNumberPage
            // 
            resources.ApplyResources(this.checkBoxStartOddNumberPage, "checkBoxStartOddNumberPage");
            this.checkBoxStartOddNumberPage.Name = "checkBoxStartOddNumberPage";
            this.helpProvider.SetShowHelp(this.checkBoxStartOddNumberPage, ((bool)(resources.GetObject("checkBoxStartOddNumberPage.ShowHelp"))));
            this.checkBoxStartOddNumberPage.UseVisualStyleBackColor = true;
            this.checkBoxStartOddNumberPage.CheckedChanged += new System.EventHandler(this.checkBoxStartOddNumberPage_CheckedChanged);
            // 
            // checkBoxNoPageNumberFirstPage
            // 
            resources.ApplyResources(this.checkBoxNoPageNumberFirstPage, "checkBoxNoPageNumberFirstPage");
            this.checkBoxNoPageNumberFirstPage.Name = "checkBoxNoPageNumberFirstPage";
            this.helpProvider.SetShowHelp(this.checkBoxNoPageNumberFirstPage, ((bool)(resources.GetObject("checkBoxNoPageNumberFirstPage.ShowHelp"))));
            this.checkBoxNoPageNumberFirstPage.UseVisualStyleBackColor = true;
            this.checkBoxNoPageNumberFirstPage.CheckedChanged += new System.EventHandler(this.checkBoxNoPageNumberFirstPage_CheckedChanged);
            // 
            // checkBoxIncludeHeader
            // 
            resources.ApplyResources(this.checkBoxIncludeHeader, "checkBoxIncludeHeader");
            this.checkBoxIncludeHeader.Name = "checkBoxIncludeHeader";
            this.helpProvider.SetShowHelp(this.checkBoxIncludeHeader, ((bool)(resources.GetObject("checkBoxIncludeHeader.ShowHelp"))));
            this.checkBoxIncludeHeader.UseVisualStyleBackColor = true;
            this.checkBoxIncludeHeader.CheckedChanged += new System.EventHandler(this.checkBoxIncludeHeader_CheckedChanged);
            // 
            // checkBoxIncludeFooter
            // 
            resources.ApplyResources(this.checkBoxIncludeFooter, "checkBoxIncludeFooter");
            this.checkBoxIncludeFooter.Name = "checkBoxIncludeFooter";
            this.helpProvider.SetShowHelp(this.checkBoxIncludeFooter, ((bool)(resources.GetObject("checkBoxIncludeFooter.ShowHelp"))));
            this.checkBoxIncludeFooter.UseVisualStyleBackColor = true;
            this.checkBoxIncludeFooter.CheckedChanged += new System.EventHandler(this.checkBoxIncludeFooter_CheckedChanged);
            // 
            // textBoxBookTitle
            // 
            resources.ApplyResources(this.textBoxBookTitle, "textBoxBookTitle");
            this.textBoxBookTitle.Name = "textBoxBookTitle";
            this.textBoxBookTitle.TextChanged += new System.EventHandler(this.textBoxBookTitle_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxIncludeFooter);
            this.groupBox1.Controls.Add(this.checkBoxIncludeHeader);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // BookItemPropertiesDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkBoxNoPageNumberFirstPage);
            this.Controls.Add(this.checkBoxStartOddNumberPage);
            this.Controls.Add(this.checkBoxBeginsChapter);
            this.Controls.Add(this.textBoxBookTitle);
            this.Controls.Add(this.labelItemName);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BookItemPropertiesDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.BookItemPropertiesDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Label labelItemName;
        private System.Windows.Forms.TextBox textBoxBookTitle;
        private System.Windows.Forms.CheckBox checkBoxBeginsChapter;
        private System.Windows.Forms.CheckBox checkBoxStartOddNumberPage;
        private System.Windows.Forms.CheckBox checkBoxNoPageNumberFirstPage;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxIncludeFooter;
        private System.Windows.Forms.CheckBox checkBoxIncludeHeader;
    }
}
