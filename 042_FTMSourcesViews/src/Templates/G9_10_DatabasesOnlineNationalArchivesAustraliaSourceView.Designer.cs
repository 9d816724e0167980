namespace FTM.Sources.Views.Templates
{
    internal partial class G9_10_DatabasesOnlineNationalArchivesAustraliaSourceView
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.databaseCreatorOwnerHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.databaseTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.creatorOwnerHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label databaseCreatorOwnerLabel;
            System.Windows.Forms.Label databaseTitleLabel;
            System.Windows.Forms.Label websiteTitleLabel;
            System.Windows.Forms.Label creatorOwnerLabel;
            System.Windows.Forms.Label uRLLabel;
            System.Windows.Forms.Label yearLabel;
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G9_10_DatabasesOnlineNationalArchivesAustraliaSource";
            // 
            // databaseCreatorOwnerLabel
            // 
            databaseCreatorOwnerLabel = new System.Windows.Forms.Label();
            databaseCreatorOwnerLabel.AutoSize = true;
            databaseCreatorOwnerLabel.Location = new System.Drawing.Point(3, 6);
            databaseCreatorOwnerLabel.Name = "databaseCreatorOwnerLabel";
            databaseCreatorOwnerLabel.Size = new System.Drawing.Size(126, 13);
            databaseCreatorOwnerLabel.TabIndex = 0;
            databaseCreatorOwnerLabel.Text = "&Database creator/owner:";
            // 
            // databaseCreatorOwnerHintTextBox
            // 
            this.databaseCreatorOwnerHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatabaseCreatorOwner", true));
            this.databaseCreatorOwnerHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.databaseCreatorOwnerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.databaseCreatorOwnerHintTextBox.HintText = null;
            this.databaseCreatorOwnerHintTextBox.LeaveOnEnter = true;
            this.databaseCreatorOwnerHintTextBox.Location = new System.Drawing.Point(136, 3);
            this.databaseCreatorOwnerHintTextBox.Name = "databaseCreatorOwnerHintTextBox";
            this.databaseCreatorOwnerHintTextBox.ResetTextOnEscape = true;
            this.databaseCreatorOwnerHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.databaseCreatorOwnerHintTextBox.TabIndex = 1;
            // 
            // databaseTitleLabel
            // 
            databaseTitleLabel = new System.Windows.Forms.Label();
            databaseTitleLabel.AutoSize = true;
            databaseTitleLabel.Location = new System.Drawing.Point(3, 32);
            databaseTitleLabel.Name = "databaseTitleLabel";
            databaseTitleLabel.Size = new System.Drawing.Size(75, 13);
            databaseTitleLabel.TabIndex = 2;
            databaseTitleLabel.Text = "D&atabase title:";
            // 
            // databaseTitleHintTextBox
            // 
            this.databaseTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatabaseTitle", true));
            this.databaseTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.databaseTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.databaseTitleHintTextBox.HintText = null;
            this.databaseTitleHintTextBox.LeaveOnEnter = true;
            this.databaseTitleHintTextBox.Location = new System.Drawing.Point(136, 29);
            this.databaseTitleHintTextBox.Name = "databaseTitleHintTextBox";
            this.databaseTitleHintTextBox.ResetTextOnEscape = true;
            this.databaseTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.databaseTitleHintTextBox.TabIndex = 3;
            // 
            // websiteTitleLabel
            // 
            websiteTitleLabel = new System.Windows.Forms.Label();
            websiteTitleLabel.AutoSize = true;
            websiteTitleLabel.Location = new System.Drawing.Point(3, 58);
            websiteTitleLabel.Name = "websiteTitleLabel";
            websiteTitleLabel.Size = new System.Drawing.Size(68, 13);
            websiteTitleLabel.TabIndex = 4;
            websiteTitleLabel.Text = "&Website title:";
            // 
            // websiteTitleHintTextBox
            // 
            this.websiteTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true));
            this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintText = null;
            this.websiteTitleHintTextBox.LeaveOnEnter = true;
            this.websiteTitleHintTextBox.Location = new System.Drawing.Point(136, 55);
            this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
            this.websiteTitleHintTextBox.ResetTextOnEscape = true;
            this.websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.websiteTitleHintTextBox.TabIndex = 5;
            // 
            // creatorOwnerLabel
            // 
            creatorOwnerLabel = new System.Windows.Forms.Label();
            creatorOwnerLabel.AutoSize = true;
            creatorOwnerLabel.Location = new System.Drawing.Point(3, 84);
            creatorOwnerLabel.Name = "creatorOwnerLabel";
            creatorOwnerLabel.Size = new System.Drawing.Size(78, 13);
            creatorOwnerLabel.TabIndex = 6;
            creatorOwnerLabel.Text = "Crea&tor/owner:";
            // 
            // creatorOwnerHintTextBox
            // 
            this.creatorOwnerHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreatorOwner", true));
            this.creatorOwnerHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.creatorOwnerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.creatorOwnerHintTextBox.HintText = null;
            this.creatorOwnerHintTextBox.LeaveOnEnter = true;
            this.creatorOwnerHintTextBox.Location = new System.Drawing.Point(136, 81);
            this.creatorOwnerHintTextBox.Name = "creatorOwnerHintTextBox";
            this.creatorOwnerHintTextBox.ResetTextOnEscape = true;
            this.creatorOwnerHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.creatorOwnerHintTextBox.TabIndex = 7;
            // 
            // uRLLabel
            // 
            uRLLabel = new System.Windows.Forms.Label();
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
            this.uRLHintTextBox.HintText = null;
            this.uRLHintTextBox.LeaveOnEnter = true;
            this.uRLHintTextBox.Location = new System.Drawing.Point(136, 107);
            this.uRLHintTextBox.Name = "uRLHintTextBox";
            this.uRLHintTextBox.ResetTextOnEscape = true;
            this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.uRLHintTextBox.TabIndex = 9;
            // 
            // yearLabel
            // 
            yearLabel = new System.Windows.Forms.Label();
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
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(136, 133);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 11;
            // 
            // G9_10_DatabasesOnlineNationalArchivesAustraliaSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(databaseCreatorOwnerLabel);
            this.Controls.Add(this.databaseCreatorOwnerHintTextBox);
            this.Controls.Add(databaseTitleLabel);
            this.Controls.Add(this.databaseTitleHintTextBox);
            this.Controls.Add(websiteTitleLabel);
            this.Controls.Add(this.websiteTitleHintTextBox);
            this.Controls.Add(creatorOwnerLabel);
            this.Controls.Add(this.creatorOwnerHintTextBox);
            this.Controls.Add(uRLLabel);
            this.Controls.Add(this.uRLHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 136;
            this.Name = "G9_10_DatabasesOnlineNationalArchivesAustraliaSourceView";
            this.Size = new System.Drawing.Size(241, 158);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Shared.Controls.HintTextBox databaseCreatorOwnerHintTextBox;
        private Shared.Controls.HintTextBox databaseTitleHintTextBox;
        private Shared.Controls.HintTextBox websiteTitleHintTextBox;
        private Shared.Controls.HintTextBox creatorOwnerHintTextBox;
        private Shared.Controls.HintTextBox uRLHintTextBox;
        private Shared.Controls.HintTextBox yearHintTextBox;
    }
}
