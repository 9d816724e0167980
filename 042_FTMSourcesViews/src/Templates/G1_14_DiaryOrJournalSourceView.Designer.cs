using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Controls;
namespace FTM.Sources.Views.Templates
{
    [ToolboxItem(false)]
    partial class G1_14_DiaryOrJournalSourceView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private HintTextBox authorSurnameHintTextBox;
        private HintTextBox authorForenamesHintTextBox;
        private HintTextBox manuscriptTitleHintTextBox;
        private HintTextBox recordTypeHintTextBox;
        private HintTextBox placeCreatedHintTextBox;
        private HintTextBox recordDatesHintTextBox;
        private HintTextBox ownerHintTextBox;
        private HintTextBox ownerAddressHintTextBox;
        private HintTextBox ownerLocationHintTextBox;
        private HintTextBox yearOwnedHintTextBox;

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
            this.authorSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.authorForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.manuscriptTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordTypeHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.placeCreatedHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordDatesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerAddressHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.ownerLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearOwnedHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label authorSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label manuscriptTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recordTypeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label placeCreatedLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recordDatesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerAddressLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ownerLocationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearOwnedLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_14_DiaryOrJournalSource";
            // 
            // authorSurnameLabel
            // 
            authorSurnameLabel.AutoSize = true;
            authorSurnameLabel.Location = new System.Drawing.Point(3, 6);
            authorSurnameLabel.Name = "authorSurnameLabel";
            authorSurnameLabel.Size = new System.Drawing.Size(84, 13);
            authorSurnameLabel.TabIndex = 0;
            authorSurnameLabel.Text = "&Author surname:";
            // 
            // authorSurnameHintTextBox
            // 
            this.authorSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorSurname", true));
            this.authorSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.authorSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorSurnameHintTextBox.HintText = null;
            this.authorSurnameHintTextBox.LeaveOnEnter = true;
            this.authorSurnameHintTextBox.Location = new System.Drawing.Point(108, 3);
            this.authorSurnameHintTextBox.Name = "authorSurnameHintTextBox";
            this.authorSurnameHintTextBox.PopupEnabled = true;
            this.authorSurnameHintTextBox.ResetTextOnEscape = true;
            this.authorSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorSurnameHintTextBox.TabIndex = 1;
            // 
            // authorForenamesLabel
            // 
            authorForenamesLabel.AutoSize = true;
            authorForenamesLabel.Location = new System.Drawing.Point(3, 32);
            authorForenamesLabel.Name = "authorForenamesLabel";
            authorForenamesLabel.Size = new System.Drawing.Size(99, 13);
            authorForenamesLabel.TabIndex = 2;
            authorForenamesLabel.Text = "Author &forename(s):";
            // 
            // authorForenamesHintTextBox
            // 
            this.authorForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorForenames", true));
            this.authorForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.authorForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorForenamesHintTextBox.HintText = null;
            this.authorForenamesHintTextBox.LeaveOnEnter = true;
            this.authorForenamesHintTextBox.Location = new System.Drawing.Point(108, 29);
            this.authorForenamesHintTextBox.Name = "authorForenamesHintTextBox";
            this.authorForenamesHintTextBox.PopupEnabled = true;
            this.authorForenamesHintTextBox.ResetTextOnEscape = true;
            this.authorForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorForenamesHintTextBox.TabIndex = 3;
            // 
            // manuscriptTitleLabel
            // 
            manuscriptTitleLabel.AutoSize = true;
            manuscriptTitleLabel.Location = new System.Drawing.Point(3, 58);
            manuscriptTitleLabel.Name = "manuscriptTitleLabel";
            manuscriptTitleLabel.Size = new System.Drawing.Size(81, 13);
            manuscriptTitleLabel.TabIndex = 4;
            manuscriptTitleLabel.Text = "Manuscr&ipt title:";
            // 
            // manuscriptTitleHintTextBox
            // 
            this.manuscriptTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ManuscriptTitle", true));
            this.manuscriptTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.manuscriptTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.manuscriptTitleHintTextBox.HintText = null;
            this.manuscriptTitleHintTextBox.LeaveOnEnter = true;
            this.manuscriptTitleHintTextBox.Location = new System.Drawing.Point(108, 55);
            this.manuscriptTitleHintTextBox.Name = "manuscriptTitleHintTextBox";
            this.manuscriptTitleHintTextBox.PopupEnabled = true;
            this.manuscriptTitleHintTextBox.ResetTextOnEscape = true;
            this.manuscriptTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.manuscriptTitleHintTextBox.TabIndex = 5;
            // 
            // recordTypeLabel
            // 
            recordTypeLabel.AutoSize = true;
            recordTypeLabel.Location = new System.Drawing.Point(3, 84);
            recordTypeLabel.Name = "recordTypeLabel";
            recordTypeLabel.Size = new System.Drawing.Size(68, 13);
            recordTypeLabel.TabIndex = 6;
            recordTypeLabel.Text = "Record &type:";
            // 
            // recordTypeHintTextBox
            // 
            this.recordTypeHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordType", true));
            this.recordTypeHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordTypeHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordTypeHintTextBox.HintText = null;
            this.recordTypeHintTextBox.LeaveOnEnter = true;
            this.recordTypeHintTextBox.Location = new System.Drawing.Point(108, 81);
            this.recordTypeHintTextBox.Name = "recordTypeHintTextBox";
            this.recordTypeHintTextBox.PopupEnabled = true;
            this.recordTypeHintTextBox.ResetTextOnEscape = true;
            this.recordTypeHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordTypeHintTextBox.TabIndex = 7;
            // 
            // placeCreatedLabel
            // 
            placeCreatedLabel.AutoSize = true;
            placeCreatedLabel.Location = new System.Drawing.Point(3, 110);
            placeCreatedLabel.Name = "placeCreatedLabel";
            placeCreatedLabel.Size = new System.Drawing.Size(76, 13);
            placeCreatedLabel.TabIndex = 8;
            placeCreatedLabel.Text = "&Place created:";
            // 
            // placeCreatedHintTextBox
            // 
            this.placeCreatedHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PlaceCreated", true));
            this.placeCreatedHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.placeCreatedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.placeCreatedHintTextBox.HintText = null;
            this.placeCreatedHintTextBox.LeaveOnEnter = true;
            this.placeCreatedHintTextBox.Location = new System.Drawing.Point(108, 107);
            this.placeCreatedHintTextBox.Name = "placeCreatedHintTextBox";
            this.placeCreatedHintTextBox.PopupEnabled = true;
            this.placeCreatedHintTextBox.ResetTextOnEscape = true;
            this.placeCreatedHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.placeCreatedHintTextBox.TabIndex = 9;
            // 
            // recordDatesLabel
            // 
            recordDatesLabel.AutoSize = true;
            recordDatesLabel.Location = new System.Drawing.Point(3, 136);
            recordDatesLabel.Name = "recordDatesLabel";
            recordDatesLabel.Size = new System.Drawing.Size(74, 13);
            recordDatesLabel.TabIndex = 10;
            recordDatesLabel.Text = "Record &dates:";
            // 
            // recordDatesHintTextBox
            // 
            this.recordDatesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordDates", true));
            this.recordDatesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordDatesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordDatesHintTextBox.HintText = null;
            this.recordDatesHintTextBox.LeaveOnEnter = true;
            this.recordDatesHintTextBox.Location = new System.Drawing.Point(108, 133);
            this.recordDatesHintTextBox.Name = "recordDatesHintTextBox";
            this.recordDatesHintTextBox.PopupEnabled = true;
            this.recordDatesHintTextBox.ResetTextOnEscape = true;
            this.recordDatesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordDatesHintTextBox.TabIndex = 11;
            // 
            // ownerLabel
            // 
            ownerLabel.AutoSize = true;
            ownerLabel.Location = new System.Drawing.Point(3, 162);
            ownerLabel.Name = "ownerLabel";
            ownerLabel.Size = new System.Drawing.Size(41, 13);
            ownerLabel.TabIndex = 12;
            ownerLabel.Text = "O&wner:";
            // 
            // ownerHintTextBox
            // 
            this.ownerHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Owner", true));
            this.ownerHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerHintTextBox.HintText = null;
            this.ownerHintTextBox.LeaveOnEnter = true;
            this.ownerHintTextBox.Location = new System.Drawing.Point(108, 159);
            this.ownerHintTextBox.Name = "ownerHintTextBox";
            this.ownerHintTextBox.PopupEnabled = true;
            this.ownerHintTextBox.ResetTextOnEscape = true;
            this.ownerHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerHintTextBox.TabIndex = 13;
            // 
            // ownerAddressLabel
            // 
            ownerAddressLabel.AutoSize = true;
            ownerAddressLabel.Location = new System.Drawing.Point(3, 188);
            ownerAddressLabel.Name = "ownerAddressLabel";
            ownerAddressLabel.Size = new System.Drawing.Size(81, 13);
            ownerAddressLabel.TabIndex = 14;
            ownerAddressLabel.Text = "Owner address:";
            // 
            // ownerAddressHintTextBox
            // 
            this.ownerAddressHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerAddress", true));
            this.ownerAddressHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerAddressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerAddressHintTextBox.HintText = null;
            this.ownerAddressHintTextBox.LeaveOnEnter = true;
            this.ownerAddressHintTextBox.Location = new System.Drawing.Point(108, 185);
            this.ownerAddressHintTextBox.Name = "ownerAddressHintTextBox";
            this.ownerAddressHintTextBox.PopupEnabled = true;
            this.ownerAddressHintTextBox.ResetTextOnEscape = true;
            this.ownerAddressHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerAddressHintTextBox.TabIndex = 15;
            // 
            // ownerLocationLabel
            // 
            ownerLocationLabel.AutoSize = true;
            ownerLocationLabel.Location = new System.Drawing.Point(3, 214);
            ownerLocationLabel.Name = "ownerLocationLabel";
            ownerLocationLabel.Size = new System.Drawing.Size(81, 13);
            ownerLocationLabel.TabIndex = 16;
            ownerLocationLabel.Text = "Owner &location:";
            // 
            // ownerLocationHintTextBox
            // 
            this.ownerLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerLocation", true));
            this.ownerLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ownerLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.ownerLocationHintTextBox.HintText = null;
            this.ownerLocationHintTextBox.LeaveOnEnter = true;
            this.ownerLocationHintTextBox.Location = new System.Drawing.Point(108, 211);
            this.ownerLocationHintTextBox.Name = "ownerLocationHintTextBox";
            this.ownerLocationHintTextBox.PopupEnabled = true;
            this.ownerLocationHintTextBox.ResetTextOnEscape = true;
            this.ownerLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.ownerLocationHintTextBox.TabIndex = 17;
            // 
            // yearOwnedLabel
            // 
            yearOwnedLabel.AutoSize = true;
            yearOwnedLabel.Location = new System.Drawing.Point(3, 240);
            yearOwnedLabel.Name = "yearOwnedLabel";
            yearOwnedLabel.Size = new System.Drawing.Size(67, 13);
            yearOwnedLabel.TabIndex = 18;
            yearOwnedLabel.Text = "&Year owned:";
            // 
            // yearOwnedHintTextBox
            // 
            this.yearOwnedHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "YearOwned", true));
            this.yearOwnedHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearOwnedHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearOwnedHintTextBox.HintText = null;
            this.yearOwnedHintTextBox.LeaveOnEnter = true;
            this.yearOwnedHintTextBox.Location = new System.Drawing.Point(108, 237);
            this.yearOwnedHintTextBox.Name = "yearOwnedHintTextBox";
            this.yearOwnedHintTextBox.PopupEnabled = true;
            this.yearOwnedHintTextBox.ResetTextOnEscape = true;
            this.yearOwnedHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearOwnedHintTextBox.TabIndex = 19;
            // 
            // G1_14_DiaryOrJournalSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(authorSurnameLabel);
            this.Controls.Add(this.authorSurnameHintTextBox);
            this.Controls.Add(authorForenamesLabel);
            this.Controls.Add(this.authorForenamesHintTextBox);
            this.Controls.Add(manuscriptTitleLabel);
            this.Controls.Add(this.manuscriptTitleHintTextBox);
            this.Controls.Add(recordTypeLabel);
            this.Controls.Add(this.recordTypeHintTextBox);
            this.Controls.Add(placeCreatedLabel);
            this.Controls.Add(this.placeCreatedHintTextBox);
            this.Controls.Add(recordDatesLabel);
            this.Controls.Add(this.recordDatesHintTextBox);
            this.Controls.Add(ownerLabel);
            this.Controls.Add(this.ownerHintTextBox);
            this.Controls.Add(ownerAddressLabel);
            this.Controls.Add(this.ownerAddressHintTextBox);
            this.Controls.Add(ownerLocationLabel);
            this.Controls.Add(this.ownerLocationHintTextBox);
            this.Controls.Add(yearOwnedLabel);
            this.Controls.Add(this.yearOwnedHintTextBox);
            this.LabelWidth = 108;
            this.Name = "G1_14_DiaryOrJournalSourceView";
            this.Size = new System.Drawing.Size(212, 261);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
