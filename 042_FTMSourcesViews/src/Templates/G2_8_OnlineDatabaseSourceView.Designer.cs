namespace FTM.Sources.Views.Templates
{
    partial class G2_8_OnlineDatabaseSourceView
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
            this.organizationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label organizationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label websiteTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label uRLLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G2_8_OnlineDatabaseSource";
            // 
            // organizationLabel
            // 
            organizationLabel.AutoSize = true;
            organizationLabel.Location = new System.Drawing.Point(3, 6);
            organizationLabel.Name = "organizationLabel";
            organizationLabel.Size = new System.Drawing.Size(69, 13);
            organizationLabel.TabIndex = 0;
            organizationLabel.Text = "Org&anization:";
            // 
            // websiteTitleLabel
            // 
            websiteTitleLabel.AutoSize = true;
            websiteTitleLabel.Location = new System.Drawing.Point(3, 32);
            websiteTitleLabel.Name = "websiteTitleLabel";
            websiteTitleLabel.Size = new System.Drawing.Size(68, 13);
            websiteTitleLabel.TabIndex = 2;
            websiteTitleLabel.Text = "&Website title:";
            // 
            // uRLLabel
            // 
            uRLLabel.AutoSize = true;
            uRLLabel.Location = new System.Drawing.Point(3, 58);
            uRLLabel.Name = "uRLLabel";
            uRLLabel.Size = new System.Drawing.Size(32, 13);
            uRLLabel.TabIndex = 4;
            uRLLabel.Text = "&URL:";
            // 
            // yearLabel
            // 
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 84);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 6;
            yearLabel.Text = "&Year:";
            // 
            // organizationHintTextBox
            // 
            this.organizationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Organization", true));
            this.organizationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.organizationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.organizationHintTextBox.LeaveOnEnter = true;
            this.organizationHintTextBox.Location = new System.Drawing.Point(81, 3);
            this.organizationHintTextBox.Name = "organizationHintTextBox";
            this.organizationHintTextBox.ResetTextOnEscape = true;
            this.organizationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.organizationHintTextBox.TabIndex = 1;
            // 
            // websiteTitleHintTextBox
            // 
            this.websiteTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true));
            this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.LeaveOnEnter = true;
            this.websiteTitleHintTextBox.Location = new System.Drawing.Point(81, 29);
            this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
            this.websiteTitleHintTextBox.ResetTextOnEscape = true;
            this.websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.websiteTitleHintTextBox.TabIndex = 3;
            // 
            // uRLHintTextBox
            // 
            this.uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
            this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.uRLHintTextBox.LeaveOnEnter = true;
            this.uRLHintTextBox.Location = new System.Drawing.Point(81, 55);
            this.uRLHintTextBox.Name = "uRLHintTextBox";
            this.uRLHintTextBox.ResetTextOnEscape = true;
            this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.uRLHintTextBox.TabIndex = 5;
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(81, 81);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 7;
            // 
            // G2_8_OnlineDatabaseSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(organizationLabel);
            this.Controls.Add(this.organizationHintTextBox);
            this.Controls.Add(websiteTitleLabel);
            this.Controls.Add(this.websiteTitleHintTextBox);
            this.Controls.Add(uRLLabel);
            this.Controls.Add(this.uRLHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 81;
            this.Name = "G2_8_OnlineDatabaseSourceView";
            this.Size = new System.Drawing.Size(185, 105);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FTM.Shared.Controls.HintTextBox organizationHintTextBox;
        private FTM.Shared.Controls.HintTextBox websiteTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox uRLHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;
    }
}
