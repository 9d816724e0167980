namespace FTM.Sources.Views.Templates
{
    using FTM.Shared.Controls;

    [System.ComponentModel.ToolboxItem(false)]
    partial class G6_11_DatabasesOnlineSourceView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private HintTextBox databaseTitleHintTextBox;
        private HintTextBox websiteCreatorOwnerHintTextBox;
        private HintTextBox websiteTitleHintTextBox;
        private HintTextBox uRLHintTextBox;
        private HintTextBox yearHintTextBox;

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
            this.databaseTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.websiteCreatorOwnerHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G6_11_DatabasesOnlineSource";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(3, 6);
			label1.Name = "databaseTitleLabel";
			label1.Size = new System.Drawing.Size(75, 13);
			label1.TabIndex = 0;
			label1.Text = "&Database title:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(3, 32);
			label2.Name = "websiteCreatorOwnerLabel";
			label2.Size = new System.Drawing.Size(119, 13);
			label2.TabIndex = 2;
			label2.Text = "&Website creator/owner:";
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(3, 58);
			label3.Name = "websiteTitleLabel";
			label3.Size = new System.Drawing.Size(68, 13);
			label3.TabIndex = 4;
			label3.Text = "Website &title:";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(3, 84);
			label4.Name = "uRLLabel";
			label4.Size = new System.Drawing.Size(32, 13);
			label4.TabIndex = 6;
			label4.Text = "&URL:";
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(3, 110);
			label5.Name = "yearLabel";
			label5.Size = new System.Drawing.Size(32, 13);
			label5.TabIndex = 8;
			label5.Text = "&Year:";
			// 
			// databaseTitleHintTextBox
			// 
			this.databaseTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatabaseTitle", true));
			this.databaseTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.databaseTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.databaseTitleHintTextBox.HintText = null;
			this.databaseTitleHintTextBox.LeaveOnEnter = true;
			this.databaseTitleHintTextBox.Location = new System.Drawing.Point(129, 3);
			this.databaseTitleHintTextBox.Name = "databaseTitleHintTextBox";
			this.databaseTitleHintTextBox.ResetTextOnEscape = true;
			this.databaseTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.databaseTitleHintTextBox.TabIndex = 1;
			// 
			// websiteCreatorOwnerHintTextBox
			// 
			this.websiteCreatorOwnerHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteCreatorOwner", true));
			this.websiteCreatorOwnerHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.websiteCreatorOwnerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.websiteCreatorOwnerHintTextBox.HintText = null;
			this.websiteCreatorOwnerHintTextBox.LeaveOnEnter = true;
			this.websiteCreatorOwnerHintTextBox.Location = new System.Drawing.Point(129, 29);
			this.websiteCreatorOwnerHintTextBox.Name = "websiteCreatorOwnerHintTextBox";
			this.websiteCreatorOwnerHintTextBox.ResetTextOnEscape = true;
			this.websiteCreatorOwnerHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.websiteCreatorOwnerHintTextBox.TabIndex = 3;
			// 
			// websiteTitleHintTextBox
			// 
			this.websiteTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true));
			this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.websiteTitleHintTextBox.HintText = null;
			this.websiteTitleHintTextBox.LeaveOnEnter = true;
			this.websiteTitleHintTextBox.Location = new System.Drawing.Point(129, 55);
			this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
			this.websiteTitleHintTextBox.ResetTextOnEscape = true;
			this.websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.websiteTitleHintTextBox.TabIndex = 5;
			// 
			// uRLHintTextBox
			// 
			this.uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
			this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.uRLHintTextBox.HintText = null;
			this.uRLHintTextBox.LeaveOnEnter = true;
			this.uRLHintTextBox.Location = new System.Drawing.Point(129, 81);
			this.uRLHintTextBox.Name = "uRLHintTextBox";
			this.uRLHintTextBox.ResetTextOnEscape = true;
			this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.uRLHintTextBox.TabIndex = 7;
			// 
			// yearHintTextBox
			// 
			this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
			this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.yearHintTextBox.HintText = null;
			this.yearHintTextBox.LeaveOnEnter = true;
			this.yearHintTextBox.Location = new System.Drawing.Point(129, 107);
			this.yearHintTextBox.Name = "yearHintTextBox";
			this.yearHintTextBox.ResetTextOnEscape = true;
			this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.yearHintTextBox.TabIndex = 9;
			// 
			// G6_11_DatabasesOnlineSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(label1);
			this.Controls.Add(this.databaseTitleHintTextBox);
			this.Controls.Add(label2);
			this.Controls.Add(this.websiteCreatorOwnerHintTextBox);
			this.Controls.Add(label3);
			this.Controls.Add(this.websiteTitleHintTextBox);
			this.Controls.Add(label4);
			this.Controls.Add(this.uRLHintTextBox);
			this.Controls.Add(label5);
			this.Controls.Add(this.yearHintTextBox);
			this.LabelWidth = 129;
			this.Name = "G6_11_DatabasesOnlineSourceView";
			this.Size = new System.Drawing.Size(232, 131);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
    }
}
