namespace FTM.Sources.Views.Templates
{
    partial class G3_11_OnlineDatabaseSource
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.creatorSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.creatorForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.databaseTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label creatorSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label creatorForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label databaseTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label websiteTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label uRLLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G3_11_OnlineDatabaseSource";
            // 
            // creatorSurnameLabel
            // 
            creatorSurnameLabel.AutoSize = true;
            creatorSurnameLabel.Location = new System.Drawing.Point(3, 6);
            creatorSurnameLabel.Name = "creatorSurnameLabel";
            creatorSurnameLabel.Size = new System.Drawing.Size(87, 13);
            creatorSurnameLabel.TabIndex = 0;
            creatorSurnameLabel.Text = "Cre&ator surname:";
            // 
            // creatorSurnameHintTextBox
            // 
            this.creatorSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreatorSurname", true));
            this.creatorSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.creatorSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.creatorSurnameHintTextBox.LeaveOnEnter = true;
            this.creatorSurnameHintTextBox.Location = new System.Drawing.Point(108, 3);
            this.creatorSurnameHintTextBox.Name = "creatorSurnameHintTextBox";
            this.creatorSurnameHintTextBox.ResetTextOnEscape = true;
            this.creatorSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.creatorSurnameHintTextBox.TabIndex = 1;
            // 
            // creatorForenamesLabel
            // 
            creatorForenamesLabel.AutoSize = true;
            creatorForenamesLabel.Location = new System.Drawing.Point(3, 32);
            creatorForenamesLabel.Name = "creatorForenamesLabel";
            creatorForenamesLabel.Size = new System.Drawing.Size(102, 13);
            creatorForenamesLabel.TabIndex = 2;
            creatorForenamesLabel.Text = "Creator &forename(s):";
            // 
            // creatorForenamesHintTextBox
            // 
            this.creatorForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreatorForenames", true));
            this.creatorForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.creatorForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.creatorForenamesHintTextBox.LeaveOnEnter = true;
            this.creatorForenamesHintTextBox.Location = new System.Drawing.Point(108, 29);
            this.creatorForenamesHintTextBox.Name = "creatorForenamesHintTextBox";
            this.creatorForenamesHintTextBox.ResetTextOnEscape = true;
            this.creatorForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.creatorForenamesHintTextBox.TabIndex = 3;
            // 
            // databaseTitleLabel
            // 
            databaseTitleLabel.AutoSize = true;
            databaseTitleLabel.Location = new System.Drawing.Point(3, 58);
            databaseTitleLabel.Name = "databaseTitleLabel";
            databaseTitleLabel.Size = new System.Drawing.Size(75, 13);
            databaseTitleLabel.TabIndex = 4;
            databaseTitleLabel.Text = "&Database title:";
            // 
            // databaseTitleHintTextBox
            // 
            this.databaseTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatabaseTitle", true));
            this.databaseTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.databaseTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.databaseTitleHintTextBox.LeaveOnEnter = true;
            this.databaseTitleHintTextBox.Location = new System.Drawing.Point(108, 55);
            this.databaseTitleHintTextBox.Name = "databaseTitleHintTextBox";
            this.databaseTitleHintTextBox.ResetTextOnEscape = true;
            this.databaseTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.databaseTitleHintTextBox.TabIndex = 5;
            // 
            // websiteTitleLabel
            // 
            websiteTitleLabel.AutoSize = true;
            websiteTitleLabel.Location = new System.Drawing.Point(3, 84);
            websiteTitleLabel.Name = "websiteTitleLabel";
            websiteTitleLabel.Size = new System.Drawing.Size(68, 13);
            websiteTitleLabel.TabIndex = 6;
            websiteTitleLabel.Text = "&Website title:";
            // 
            // websiteTitleHintTextBox
            // 
            this.websiteTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true));
            this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.LeaveOnEnter = true;
            this.websiteTitleHintTextBox.Location = new System.Drawing.Point(108, 81);
            this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
            this.websiteTitleHintTextBox.ResetTextOnEscape = true;
            this.websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.websiteTitleHintTextBox.TabIndex = 7;
            // 
            // uRLLabel
            // 
            uRLLabel.AutoSize = true;
            uRLLabel.Location = new System.Drawing.Point(3, 110);
            uRLLabel.Name = "uRLLabel";
            uRLLabel.Size = new System.Drawing.Size(32, 13);
            uRLLabel.TabIndex = 8;
            uRLLabel.Text = "&URL:";
            // 
            // uRLHintTextBox
            // 
            this.uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
            this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.uRLHintTextBox.LeaveOnEnter = true;
            this.uRLHintTextBox.Location = new System.Drawing.Point(108, 107);
            this.uRLHintTextBox.Name = "uRLHintTextBox";
            this.uRLHintTextBox.ResetTextOnEscape = true;
            this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.uRLHintTextBox.TabIndex = 9;
            // 
            // yearLabel
            // 
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 136);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 10;
            yearLabel.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(108, 133);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 11;
            // 
            // G3_11_OnlineDatabaseSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(creatorSurnameLabel);
            this.Controls.Add(this.creatorSurnameHintTextBox);
            this.Controls.Add(creatorForenamesLabel);
            this.Controls.Add(this.creatorForenamesHintTextBox);
            this.Controls.Add(databaseTitleLabel);
            this.Controls.Add(this.databaseTitleHintTextBox);
            this.Controls.Add(websiteTitleLabel);
            this.Controls.Add(this.websiteTitleHintTextBox);
            this.Controls.Add(uRLLabel);
            this.Controls.Add(this.uRLHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 108;
            this.Name = "G3_11_OnlineDatabaseSource";
            this.Size = new System.Drawing.Size(212, 157);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FTM.Shared.Controls.HintTextBox creatorSurnameHintTextBox;
        private FTM.Shared.Controls.HintTextBox creatorForenamesHintTextBox;
        private FTM.Shared.Controls.HintTextBox databaseTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox websiteTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox uRLHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;
    }
}
