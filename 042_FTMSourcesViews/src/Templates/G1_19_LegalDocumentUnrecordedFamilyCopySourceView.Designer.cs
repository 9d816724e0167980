namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class G1_19_LegalDocumentUnrecordedFamilyCopySourceView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerAddressHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearOwnedHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordDateHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerAddressLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerLocationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearOwnedLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recordIDLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recordDateLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_19_LegalDocumentUnrecordedFamilyCopySource";
            // 
            // collectionLabel
            // 
            collectionLabel.AutoSize = true;
            collectionLabel.Location = new System.Drawing.Point(3, 6);
            collectionLabel.Name = "collectionLabel";
            collectionLabel.Size = new System.Drawing.Size(56, 13);
            collectionLabel.TabIndex = 0;
            collectionLabel.Text = "Collec&tion:";
            // 
            // ownerLabel
            // 
            ownerLabel.AutoSize = true;
            ownerLabel.Location = new System.Drawing.Point(3, 32);
            ownerLabel.Name = "ownerLabel";
            ownerLabel.Size = new System.Drawing.Size(41, 13);
            ownerLabel.TabIndex = 2;
            ownerLabel.Text = "O&wner:";
            // 
            // ownerAddressLabel
            // 
            ownerAddressLabel.AutoSize = true;
            ownerAddressLabel.Location = new System.Drawing.Point(3, 58);
            ownerAddressLabel.Name = "ownerAddressLabel";
            ownerAddressLabel.Size = new System.Drawing.Size(81, 13);
            ownerAddressLabel.TabIndex = 4;
            ownerAddressLabel.Text = "Owner &address:";
            // 
            // ownerLocationLabel
            // 
            ownerLocationLabel.AutoSize = true;
            ownerLocationLabel.Location = new System.Drawing.Point(3, 84);
            ownerLocationLabel.Name = "ownerLocationLabel";
            ownerLocationLabel.Size = new System.Drawing.Size(81, 13);
            ownerLocationLabel.TabIndex = 6;
            ownerLocationLabel.Text = "Owner &location:";
            // 
            // yearOwnedLabel
            // 
            yearOwnedLabel.AutoSize = true;
            yearOwnedLabel.Location = new System.Drawing.Point(3, 110);
            yearOwnedLabel.Name = "yearOwnedLabel";
            yearOwnedLabel.Size = new System.Drawing.Size(67, 13);
            yearOwnedLabel.TabIndex = 8;
            yearOwnedLabel.Text = "&Year owned:";
            // 
            // recordIDLabel
            // 
            recordIDLabel.AutoSize = true;
            recordIDLabel.Location = new System.Drawing.Point(3, 136);
            recordIDLabel.Name = "recordIDLabel";
            recordIDLabel.Size = new System.Drawing.Size(59, 13);
            recordIDLabel.TabIndex = 10;
            recordIDLabel.Text = "Record &ID:";
            // 
            // recordDateLabel
            // 
            recordDateLabel.AutoSize = true;
            recordDateLabel.Location = new System.Drawing.Point(3, 162);
            recordDateLabel.Name = "recordDateLabel";
            recordDateLabel.Size = new System.Drawing.Size(69, 13);
            recordDateLabel.TabIndex = 12;
            recordDateLabel.Text = "Record &date:";
            // 
            // collectionHintTextBox
            // 
            this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintText = null;
            this.collectionHintTextBox.LeaveOnEnter = true;
            this.collectionHintTextBox.Location = new System.Drawing.Point(90, 3);
            this.collectionHintTextBox.Name = "collectionHintTextBox";
            this.collectionHintTextBox.PopupEnabled = true;
            this.collectionHintTextBox.ResetTextOnEscape = true;
            this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.collectionHintTextBox.TabIndex = 1;
            // 
            // ownerHintTextBox
            // 
            this.ownerHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Owner", true));
            this.ownerHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerHintTextBox.HintText = null;
            this.ownerHintTextBox.LeaveOnEnter = true;
            this.ownerHintTextBox.Location = new System.Drawing.Point(90, 29);
            this.ownerHintTextBox.Name = "ownerHintTextBox";
            this.ownerHintTextBox.PopupEnabled = true;
            this.ownerHintTextBox.ResetTextOnEscape = true;
            this.ownerHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerHintTextBox.TabIndex = 3;
            // 
            // ownerAddressHintTextBox
            // 
            this.ownerAddressHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerAddress", true));
            this.ownerAddressHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerAddressHintTextBox.HintText = null;
            this.ownerAddressHintTextBox.LeaveOnEnter = true;
            this.ownerAddressHintTextBox.Location = new System.Drawing.Point(90, 55);
            this.ownerAddressHintTextBox.Name = "ownerAddressHintTextBox";
            this.ownerAddressHintTextBox.PopupEnabled = true;
            this.ownerAddressHintTextBox.ResetTextOnEscape = true;
            this.ownerAddressHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerAddressHintTextBox.TabIndex = 5;
            // 
            // ownerLocationHintTextBox
            // 
            this.ownerLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerLocation", true));
            this.ownerLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerLocationHintTextBox.HintText = null;
            this.ownerLocationHintTextBox.LeaveOnEnter = true;
            this.ownerLocationHintTextBox.Location = new System.Drawing.Point(90, 81);
            this.ownerLocationHintTextBox.Name = "ownerLocationHintTextBox";
            this.ownerLocationHintTextBox.PopupEnabled = true;
            this.ownerLocationHintTextBox.ResetTextOnEscape = true;
            this.ownerLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerLocationHintTextBox.TabIndex = 7;
            // 
            // yearOwnedHintTextBox
            // 
            this.yearOwnedHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "YearOwned", true));
            this.yearOwnedHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearOwnedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearOwnedHintTextBox.HintText = null;
            this.yearOwnedHintTextBox.LeaveOnEnter = true;
            this.yearOwnedHintTextBox.Location = new System.Drawing.Point(90, 107);
            this.yearOwnedHintTextBox.Name = "yearOwnedHintTextBox";
            this.yearOwnedHintTextBox.PopupEnabled = true;
            this.yearOwnedHintTextBox.ResetTextOnEscape = true;
            this.yearOwnedHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearOwnedHintTextBox.TabIndex = 9;
            // 
            // recordIDHintTextBox
            // 
            this.recordIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordID", true));
            this.recordIDHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordIDHintTextBox.HintText = null;
            this.recordIDHintTextBox.LeaveOnEnter = true;
            this.recordIDHintTextBox.Location = new System.Drawing.Point(90, 133);
            this.recordIDHintTextBox.Name = "recordIDHintTextBox";
            this.recordIDHintTextBox.PopupEnabled = true;
            this.recordIDHintTextBox.ResetTextOnEscape = true;
            this.recordIDHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordIDHintTextBox.TabIndex = 11;
            // 
            // recordDateHintTextBox
            // 
            this.recordDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordDate", true));
            this.recordDateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordDateHintTextBox.HintText = null;
            this.recordDateHintTextBox.LeaveOnEnter = true;
            this.recordDateHintTextBox.Location = new System.Drawing.Point(90, 159);
            this.recordDateHintTextBox.Name = "recordDateHintTextBox";
            this.recordDateHintTextBox.PopupEnabled = true;
            this.recordDateHintTextBox.ResetTextOnEscape = true;
            this.recordDateHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordDateHintTextBox.TabIndex = 13;
            // 
            // G1_19_LegalDocumentUnrecordedFamilyCopySourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(collectionLabel);
            this.Controls.Add(this.collectionHintTextBox);
            this.Controls.Add(ownerLabel);
            this.Controls.Add(this.ownerHintTextBox);
            this.Controls.Add(ownerAddressLabel);
            this.Controls.Add(this.ownerAddressHintTextBox);
            this.Controls.Add(ownerLocationLabel);
            this.Controls.Add(this.ownerLocationHintTextBox);
            this.Controls.Add(yearOwnedLabel);
            this.Controls.Add(this.yearOwnedHintTextBox);
            this.Controls.Add(recordIDLabel);
            this.Controls.Add(this.recordIDHintTextBox);
            this.Controls.Add(recordDateLabel);
            this.Controls.Add(this.recordDateHintTextBox);
            this.LabelWidth = 90;
            this.Name = "G1_19_LegalDocumentUnrecordedFamilyCopySourceView";
            this.Size = new System.Drawing.Size(192, 181);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
        private FTM.Shared.Controls.HintTextBox ownerHintTextBox;
        private FTM.Shared.Controls.HintTextBox ownerAddressHintTextBox;
        private FTM.Shared.Controls.HintTextBox ownerLocationHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearOwnedHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordIDHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordDateHintTextBox;
    }
}
