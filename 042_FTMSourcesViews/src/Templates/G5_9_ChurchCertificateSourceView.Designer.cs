namespace FTM.Sources.Views.Templates
{
    partial class G5_9_ChurchCertificateSourceView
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.churchAuthorLabel = new System.Windows.Forms.Label();
            this.churchAuthorHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.churchLocationLabel = new System.Windows.Forms.Label();
            this.churchLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.collectionLabel = new System.Windows.Forms.Label();
            this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerLabel = new System.Windows.Forms.Label();
            this.ownerHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerAddressLabel = new System.Windows.Forms.Label();
            this.ownerAddressHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerLocationLabel = new System.Windows.Forms.Label();
            this.ownerLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearOwnedLabel = new System.Windows.Forms.Label();
            this.yearOwnedHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G5_9_ChurchCertificateSource";
            // 
            // churchAuthorLabel
            // 
            this.churchAuthorLabel.AutoSize = true;
            this.churchAuthorLabel.Location = new System.Drawing.Point(3, 6);
            this.churchAuthorLabel.Name = "churchAuthorLabel";
            this.churchAuthorLabel.Size = new System.Drawing.Size(79, 13);
            this.churchAuthorLabel.TabIndex = 0;
            this.churchAuthorLabel.Text = "Church/a&uthor:";
            // 
            // churchAuthorHintTextBox
            // 
            this.churchAuthorHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchAuthor", true));
            this.churchAuthorHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.churchAuthorHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.churchAuthorHintTextBox.HintText = null;
            this.churchAuthorHintTextBox.LeaveOnEnter = true;
            this.churchAuthorHintTextBox.Location = new System.Drawing.Point(97, 3);
            this.churchAuthorHintTextBox.Name = "churchAuthorHintTextBox";
            this.churchAuthorHintTextBox.ResetTextOnEscape = true;
            this.churchAuthorHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.churchAuthorHintTextBox.TabIndex = 1;
            // 
            // churchLocationLabel
            // 
            this.churchLocationLabel.AutoSize = true;
            this.churchLocationLabel.Location = new System.Drawing.Point(3, 32);
            this.churchLocationLabel.Name = "churchLocationLabel";
            this.churchLocationLabel.Size = new System.Drawing.Size(84, 13);
            this.churchLocationLabel.TabIndex = 2;
            this.churchLocationLabel.Text = "Church &location:";
            // 
            // churchLocationHintTextBox
            // 
            this.churchLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchLocation", true));
            this.churchLocationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.churchLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.churchLocationHintTextBox.HintText = null;
            this.churchLocationHintTextBox.LeaveOnEnter = true;
            this.churchLocationHintTextBox.Location = new System.Drawing.Point(97, 29);
            this.churchLocationHintTextBox.Name = "churchLocationHintTextBox";
            this.churchLocationHintTextBox.ResetTextOnEscape = true;
            this.churchLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.churchLocationHintTextBox.TabIndex = 3;
            // 
            // collectionLabel
            // 
            this.collectionLabel.AutoSize = true;
            this.collectionLabel.Location = new System.Drawing.Point(3, 58);
            this.collectionLabel.Name = "collectionLabel";
            this.collectionLabel.Size = new System.Drawing.Size(56, 13);
            this.collectionLabel.TabIndex = 4;
            this.collectionLabel.Text = "Collec&tion:";
            // 
            // collectionHintTextBox
            // 
            this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintText = null;
            this.collectionHintTextBox.LeaveOnEnter = true;
            this.collectionHintTextBox.Location = new System.Drawing.Point(97, 55);
            this.collectionHintTextBox.Name = "collectionHintTextBox";
            this.collectionHintTextBox.ResetTextOnEscape = true;
            this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.collectionHintTextBox.TabIndex = 5;
            // 
            // ownerLabel
            // 
            this.ownerLabel.AutoSize = true;
            this.ownerLabel.Location = new System.Drawing.Point(3, 84);
            this.ownerLabel.Name = "ownerLabel";
            this.ownerLabel.Size = new System.Drawing.Size(41, 13);
            this.ownerLabel.TabIndex = 6;
            this.ownerLabel.Text = "O&wner:";
            // 
            // ownerHintTextBox
            // 
            this.ownerHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Owner", true));
            this.ownerHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ownerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerHintTextBox.HintText = null;
            this.ownerHintTextBox.LeaveOnEnter = true;
            this.ownerHintTextBox.Location = new System.Drawing.Point(97, 81);
            this.ownerHintTextBox.Name = "ownerHintTextBox";
            this.ownerHintTextBox.ResetTextOnEscape = true;
            this.ownerHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerHintTextBox.TabIndex = 7;
            // 
            // ownerAddressLabel
            // 
            this.ownerAddressLabel.AutoSize = true;
            this.ownerAddressLabel.Location = new System.Drawing.Point(3, 110);
            this.ownerAddressLabel.Name = "ownerAddressLabel";
            this.ownerAddressLabel.Size = new System.Drawing.Size(81, 13);
            this.ownerAddressLabel.TabIndex = 8;
            this.ownerAddressLabel.Text = "Owner a&ddress:";
            // 
            // ownerAddressHintTextBox
            // 
            this.ownerAddressHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerAddress", true));
            this.ownerAddressHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ownerAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerAddressHintTextBox.HintText = null;
            this.ownerAddressHintTextBox.LeaveOnEnter = true;
            this.ownerAddressHintTextBox.Location = new System.Drawing.Point(97, 107);
            this.ownerAddressHintTextBox.Name = "ownerAddressHintTextBox";
            this.ownerAddressHintTextBox.ResetTextOnEscape = true;
            this.ownerAddressHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerAddressHintTextBox.TabIndex = 9;
            // 
            // ownerLocationLabel
            // 
            this.ownerLocationLabel.AutoSize = true;
            this.ownerLocationLabel.Location = new System.Drawing.Point(3, 136);
            this.ownerLocationLabel.Name = "ownerLocationLabel";
            this.ownerLocationLabel.Size = new System.Drawing.Size(81, 13);
            this.ownerLocationLabel.TabIndex = 10;
            this.ownerLocationLabel.Text = "Owner loc&ation:";
            // 
            // ownerLocationHintTextBox
            // 
            this.ownerLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerLocation", true));
            this.ownerLocationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ownerLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerLocationHintTextBox.HintText = null;
            this.ownerLocationHintTextBox.LeaveOnEnter = true;
            this.ownerLocationHintTextBox.Location = new System.Drawing.Point(97, 133);
            this.ownerLocationHintTextBox.Name = "ownerLocationHintTextBox";
            this.ownerLocationHintTextBox.ResetTextOnEscape = true;
            this.ownerLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerLocationHintTextBox.TabIndex = 11;
            // 
            // yearOwnedLabel
            // 
            this.yearOwnedLabel.AutoSize = true;
            this.yearOwnedLabel.Location = new System.Drawing.Point(3, 162);
            this.yearOwnedLabel.Name = "yearOwnedLabel";
            this.yearOwnedLabel.Size = new System.Drawing.Size(67, 13);
            this.yearOwnedLabel.TabIndex = 12;
            this.yearOwnedLabel.Text = "&Year owned:";
            // 
            // yearOwnedHintTextBox
            // 
            this.yearOwnedHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "YearOwned", true));
            this.yearOwnedHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.yearOwnedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearOwnedHintTextBox.HintText = null;
            this.yearOwnedHintTextBox.LeaveOnEnter = true;
            this.yearOwnedHintTextBox.Location = new System.Drawing.Point(97, 159);
            this.yearOwnedHintTextBox.Name = "yearOwnedHintTextBox";
            this.yearOwnedHintTextBox.ResetTextOnEscape = true;
            this.yearOwnedHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearOwnedHintTextBox.TabIndex = 13;
            // 
            // G5_9_ChurchCertificateSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.churchAuthorLabel);
            this.Controls.Add(this.churchAuthorHintTextBox);
            this.Controls.Add(this.churchLocationLabel);
            this.Controls.Add(this.churchLocationHintTextBox);
            this.Controls.Add(this.collectionLabel);
            this.Controls.Add(this.collectionHintTextBox);
            this.Controls.Add(this.ownerLabel);
            this.Controls.Add(this.ownerHintTextBox);
            this.Controls.Add(this.ownerAddressLabel);
            this.Controls.Add(this.ownerAddressHintTextBox);
            this.Controls.Add(this.ownerLocationLabel);
            this.Controls.Add(this.ownerLocationHintTextBox);
            this.Controls.Add(this.yearOwnedLabel);
            this.Controls.Add(this.yearOwnedHintTextBox);
            this.LabelWidth = 97;
            this.Name = "G5_9_ChurchCertificateSourceView";
            this.Size = new System.Drawing.Size(200, 183);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label churchAuthorLabel;
        private FTM.Shared.Controls.HintTextBox churchAuthorHintTextBox;
        private System.Windows.Forms.Label churchLocationLabel;
        private FTM.Shared.Controls.HintTextBox churchLocationHintTextBox;
        private System.Windows.Forms.Label collectionLabel;
        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
        private System.Windows.Forms.Label ownerLabel;
        private FTM.Shared.Controls.HintTextBox ownerHintTextBox;
        private System.Windows.Forms.Label ownerAddressLabel;
        private FTM.Shared.Controls.HintTextBox ownerAddressHintTextBox;
        private System.Windows.Forms.Label ownerLocationLabel;
        private FTM.Shared.Controls.HintTextBox ownerLocationHintTextBox;
        private System.Windows.Forms.Label yearOwnedLabel;
        private FTM.Shared.Controls.HintTextBox yearOwnedHintTextBox;
    }
}
