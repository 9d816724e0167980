namespace FTM.UI.PublishModule.Views.Dialogs
{
    partial class HeaderFooterDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeaderFooterDialog));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelStartingNumber = new System.Windows.Forms.Label();
            this.textBoxStartingNumber = new System.Windows.Forms.TextBox();
            this.checkBoxDrawBox = new System.Windows.Forms.CheckBox();
            this.textBoxNote = new System.Windows.Forms.TextBox();
            this.labelChartNote = new System.Windows.Forms.Label();
            this.checkBoxPrintStatement = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeDate = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeTime = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludePageNumbers = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxContinuationNumber = new System.Windows.Forms.TextBox();
            this.comboBoxIncludeNumbers = new System.Windows.Forms.ComboBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.checkBoxIncludeSubmitterInfo = new System.Windows.Forms.CheckBox();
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
            // labelStartingNumber
            // 
            resources.ApplyResources(this.labelStartingNumber, "labelStartingNumber");
            this.labelStartingNumber.Name = "labelStartingNumber";
            // 
            // textBoxStartingNumber
            // 
            resources.ApplyResources(this.textBoxStartingNumber, "textBoxStartingNumber");
            this.textBoxStartingNumber.Name = "textBoxStartingNumber";
            this.textBoxStartingNumber.TextChanged += new System.EventHandler(this.textBoxStartingNumber_TextChanged);
            // 
            // checkBoxDrawBox
            // 
            resources.ApplyResources(this.checkBoxDrawBox, "checkBoxDrawBox");
            this.checkBoxDrawBox.Name = "checkBoxDrawBox";
            this.checkBoxDrawBox.UseVisualStyleBackColor = true;
            this.checkBoxDrawBox.CheckedChanged += new System.EventHandler(this.checkBoxDrawBox_CheckedChanged);
            // 
            // textBoxNote
            // 
            this.textBoxNote.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxNote, "textBoxNote");
            this.textBoxNote.Name = "textBoxNote";
            this.textBoxNote.TextChanged += new System.EventHandler(this.textBoxNote_TextChanged);
            // 
            // labelChartNote
            // 
            resources.ApplyResources(this.labelChartNote, "labelChartNote");
            this.labelChartNote.Name = "labelChartNote";
            // 
            // checkBoxPrintStatement
            // 
            resources.ApplyResources(this.checkBoxPrintStatement, "checkBoxPrintStatement");
            this.checkBoxPrintStatement.Name = "checkBoxPrintStatement";
            this.checkBoxPrintStatement.UseVisualStyleBackColor = true;
            this.checkBoxPrintStatement.CheckedChanged += new System.EventHandler(this.checkBoxPrintStatement_CheckedChanged);
            // 
            // checkBoxIncludeDate
            // 
            resources.ApplyResources(this.checkBoxIncludeDate, "checkBoxIncludeDate");
            this.checkBoxIncludeDate.Name = "checkBoxIncludeDate";
            this.checkBoxIncludeDate.UseVisualStyleBackColor = true;
            this.checkBoxIncludeDate.CheckedChanged += new System.EventHandler(this.checkBoxIncludeDate_CheckedChanged);
            // 
            // checkBoxIncludeTime
            // 
            resources.ApplyResources(this.checkBoxIncludeTime, "checkBoxIncludeTime");
            this.checkBoxIncludeTime.Name = "checkBoxIncludeTime";
            this.checkBoxIncludeTime.UseVisualStyleBackColor = true;
            this.checkBoxIncludeTime.CheckedChanged += new System.EventHandler(this.checkBoxIncludeTime_CheckedChanged);
            // 
            // checkBoxIncludePageNumbers
            // 
            resources.ApplyResources(this.checkBoxIncludePageNumbers, "checkBoxIncludePageNumbers");
            this.checkBoxIncludePageNumbers.Name = "checkBoxIncludePageNumbers";
            this.checkBoxIncludePageNumbers.UseVisualStyleBackColor = true;
            this.checkBoxIncludePageNumbers.CheckedChanged += new System.EventHandler(this.checkBoxIncludePageNumbers_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxContinuationNumber
            // 
            resources.ApplyResources(this.textBoxContinuationNumber, "textBoxContinuationNumber");
            this.textBoxContinuationNumber.Name = "textBoxContinuationNumber";
            this.textBoxContinuationNumber.TextChanged += new System.EventHandler(this.textBoxContinuationNumber_TextChanged);
            // 
            // comboBoxIncludeNumbers
            // 
            this.comboBoxIncludeNumbers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIncludeNumbers.FormattingEnabled = true;
            this.comboBoxIncludeNumbers.Items.AddRange(new object[] {
            resources.GetString("comboBoxIncludeNumbers.Items"),
            resources.GetString("comboBoxIncludeNumbers.Items1")});
            resources.ApplyResources(this.comboBoxIncludeNumbers, "comboBoxIncludeNumbers");
            this.comboBoxIncludeNumbers.Name = "comboBoxIncludeNumbers";
            this.comboBoxIncludeNumbers.SelectedIndexChanged += new System.EventHandler(this.comboBoxIncludeNumbers_SelectedIndexChanged);
            // 
            // checkBoxIncludeSubmitterInfo
            // 
            resources.ApplyResources(this.checkBoxIncludeSubmitterInfo, "checkBoxIncludeSubmitterInfo");
            this.checkBoxIncludeSubmitterInfo.Name = "checkBoxIncludeSubmitterInfo";
            this.checkBoxIncludeSubmitterInfo.UseVisualStyleBackColor = true;
            this.checkBoxIncludeSubmitterInfo.CheckedChanged += new System.EventHandler(this.checkBoxIncludeSubmitterInfo_CheckedChanged);
            // 
            // HeaderFooterDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkBoxIncludeSubmitterInfo);
            this.Controls.Add(this.comboBoxIncludeNumbers);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxContinuationNumber);
            this.Controls.Add(this.checkBoxIncludePageNumbers);
            this.Controls.Add(this.checkBoxIncludeTime);
            this.Controls.Add(this.checkBoxIncludeDate);
            this.Controls.Add(this.checkBoxPrintStatement);
            this.Controls.Add(this.labelChartNote);
            this.Controls.Add(this.textBoxNote);
            this.Controls.Add(this.labelStartingNumber);
            this.Controls.Add(this.textBoxStartingNumber);
            this.Controls.Add(this.checkBoxDrawBox);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HeaderFooterDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.HeaderFooterDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelStartingNumber;
        private System.Windows.Forms.TextBox textBoxStartingNumber;
        private System.Windows.Forms.CheckBox checkBoxDrawBox;
        private System.Windows.Forms.TextBox textBoxNote;
        private System.Windows.Forms.Label labelChartNote;
        private System.Windows.Forms.CheckBox checkBoxPrintStatement;
        private System.Windows.Forms.CheckBox checkBoxIncludeDate;
        private System.Windows.Forms.CheckBox checkBoxIncludeTime;
        private System.Windows.Forms.CheckBox checkBoxIncludePageNumbers;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxContinuationNumber;
        private System.Windows.Forms.ComboBox comboBoxIncludeNumbers;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.CheckBox checkBoxIncludeSubmitterInfo;
    }
}
