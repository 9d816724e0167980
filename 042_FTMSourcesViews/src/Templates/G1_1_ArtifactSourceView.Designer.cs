namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class G1_1_ArtifactSourceView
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
            this.creatorSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.creatorForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.creatorOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.artifactTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.artifactTypeHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.creationDateHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label creatorSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label creatorForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label creatorOtherLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label artifactTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label artifactTypeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label creationDateLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_1_ArtifactSource";
            // 
            // creatorSurnameLabel
            // 
            creatorSurnameLabel.AutoSize = true;
            creatorSurnameLabel.Location = new System.Drawing.Point(3, 6);
            creatorSurnameLabel.Name = "creatorSurnameLabel";
            creatorSurnameLabel.Size = new System.Drawing.Size(87, 13);
            creatorSurnameLabel.TabIndex = 0;
            creatorSurnameLabel.Text = "Creator s&urname:";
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
            // creatorOtherLabel
            // 
            creatorOtherLabel.AutoSize = true;
            creatorOtherLabel.Location = new System.Drawing.Point(3, 58);
            creatorOtherLabel.Name = "creatorOtherLabel";
            creatorOtherLabel.Size = new System.Drawing.Size(77, 13);
            creatorOtherLabel.TabIndex = 4;
            creatorOtherLabel.Text = "O&ther creators:";
            // 
            // artifactTitleLabel
            // 
            artifactTitleLabel.AutoSize = true;
            artifactTitleLabel.Location = new System.Drawing.Point(3, 84);
            artifactTitleLabel.Name = "artifactTitleLabel";
            artifactTitleLabel.Size = new System.Drawing.Size(62, 13);
            artifactTitleLabel.TabIndex = 6;
            artifactTitleLabel.Text = "&Artifact title:";
            // 
            // artifactTypeLabel
            // 
            artifactTypeLabel.AutoSize = true;
            artifactTypeLabel.Location = new System.Drawing.Point(3, 110);
            artifactTypeLabel.Name = "artifactTypeLabel";
            artifactTypeLabel.Size = new System.Drawing.Size(66, 13);
            artifactTypeLabel.TabIndex = 8;
            artifactTypeLabel.Text = "Artifact t&ype:";
            // 
            // creationDateLabel
            // 
            creationDateLabel.AutoSize = true;
            creationDateLabel.Location = new System.Drawing.Point(3, 136);
            creationDateLabel.Name = "creationDateLabel";
            creationDateLabel.Size = new System.Drawing.Size(73, 13);
            creationDateLabel.TabIndex = 10;
            creationDateLabel.Text = "Creation &date:";
            // 
            // collectionLabel
            // 
            collectionLabel.AutoSize = true;
            collectionLabel.Location = new System.Drawing.Point(3, 162);
            collectionLabel.Name = "collectionLabel";
            collectionLabel.Size = new System.Drawing.Size(56, 13);
            collectionLabel.TabIndex = 12;
            collectionLabel.Text = "Co&llection:";
            // 
            // creatorSurnameHintTextBox
            // 
            this.creatorSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreatorSurname", true));
            this.creatorSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.creatorSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.creatorSurnameHintTextBox.HintText = null;
            this.creatorSurnameHintTextBox.LeaveOnEnter = true;
            this.creatorSurnameHintTextBox.Location = new System.Drawing.Point(111, 3);
            this.creatorSurnameHintTextBox.Name = "creatorSurnameHintTextBox";
            this.creatorSurnameHintTextBox.PopupEnabled = true;
            this.creatorSurnameHintTextBox.ResetTextOnEscape = true;
            this.creatorSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.creatorSurnameHintTextBox.TabIndex = 1;
            // 
            // creatorForenamesHintTextBox
            // 
            this.creatorForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreatorForenames", true));
            this.creatorForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.creatorForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.creatorForenamesHintTextBox.HintText = null;
            this.creatorForenamesHintTextBox.LeaveOnEnter = true;
            this.creatorForenamesHintTextBox.Location = new System.Drawing.Point(111, 29);
            this.creatorForenamesHintTextBox.Name = "creatorForenamesHintTextBox";
            this.creatorForenamesHintTextBox.PopupEnabled = true;
            this.creatorForenamesHintTextBox.ResetTextOnEscape = true;
            this.creatorForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.creatorForenamesHintTextBox.TabIndex = 3;
            // 
            // creatorOtherHintTextBox
            // 
            this.creatorOtherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreatorOther", true));
            this.creatorOtherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.creatorOtherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.creatorOtherHintTextBox.HintText = null;
            this.creatorOtherHintTextBox.LeaveOnEnter = true;
            this.creatorOtherHintTextBox.Location = new System.Drawing.Point(111, 55);
            this.creatorOtherHintTextBox.Name = "creatorOtherHintTextBox";
            this.creatorOtherHintTextBox.PopupEnabled = true;
            this.creatorOtherHintTextBox.ResetTextOnEscape = true;
            this.creatorOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.creatorOtherHintTextBox.TabIndex = 5;
            // 
            // artifactTitleHintTextBox
            // 
            this.artifactTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ArtifactTitle", true));
            this.artifactTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.artifactTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.artifactTitleHintTextBox.HintText = null;
            this.artifactTitleHintTextBox.LeaveOnEnter = true;
            this.artifactTitleHintTextBox.Location = new System.Drawing.Point(111, 81);
            this.artifactTitleHintTextBox.Name = "artifactTitleHintTextBox";
            this.artifactTitleHintTextBox.PopupEnabled = true;
            this.artifactTitleHintTextBox.ResetTextOnEscape = true;
            this.artifactTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.artifactTitleHintTextBox.TabIndex = 7;
            // 
            // artifactTypeHintTextBox
            // 
            this.artifactTypeHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ArtifactType", true));
            this.artifactTypeHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.artifactTypeHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.artifactTypeHintTextBox.HintText = null;
            this.artifactTypeHintTextBox.LeaveOnEnter = true;
            this.artifactTypeHintTextBox.Location = new System.Drawing.Point(111, 107);
            this.artifactTypeHintTextBox.Name = "artifactTypeHintTextBox";
            this.artifactTypeHintTextBox.PopupEnabled = true;
            this.artifactTypeHintTextBox.ResetTextOnEscape = true;
            this.artifactTypeHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.artifactTypeHintTextBox.TabIndex = 9;
            // 
            // creationDateHintTextBox
            // 
            this.creationDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreationDate", true));
            this.creationDateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.creationDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.creationDateHintTextBox.HintText = null;
            this.creationDateHintTextBox.LeaveOnEnter = true;
            this.creationDateHintTextBox.Location = new System.Drawing.Point(111, 133);
            this.creationDateHintTextBox.Name = "creationDateHintTextBox";
            this.creationDateHintTextBox.PopupEnabled = true;
            this.creationDateHintTextBox.ResetTextOnEscape = true;
            this.creationDateHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.creationDateHintTextBox.TabIndex = 11;
            // 
            // collectionHintTextBox
            // 
            this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintText = null;
            this.collectionHintTextBox.LeaveOnEnter = true;
            this.collectionHintTextBox.Location = new System.Drawing.Point(111, 159);
            this.collectionHintTextBox.Name = "collectionHintTextBox";
            this.collectionHintTextBox.PopupEnabled = true;
            this.collectionHintTextBox.ResetTextOnEscape = true;
            this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.collectionHintTextBox.TabIndex = 13;
            // 
            // G1_1_ArtifactSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(creatorSurnameLabel);
            this.Controls.Add(this.creatorSurnameHintTextBox);
            this.Controls.Add(creatorForenamesLabel);
            this.Controls.Add(this.creatorForenamesHintTextBox);
            this.Controls.Add(creatorOtherLabel);
            this.Controls.Add(this.creatorOtherHintTextBox);
            this.Controls.Add(artifactTitleLabel);
            this.Controls.Add(this.artifactTitleHintTextBox);
            this.Controls.Add(artifactTypeLabel);
            this.Controls.Add(this.artifactTypeHintTextBox);
            this.Controls.Add(creationDateLabel);
            this.Controls.Add(this.creationDateHintTextBox);
            this.Controls.Add(collectionLabel);
            this.Controls.Add(this.collectionHintTextBox);
            this.LabelWidth = 111;
            this.Name = "G1_1_ArtifactSourceView";
            this.Size = new System.Drawing.Size(215, 183);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private FTM.Shared.Controls.HintTextBox creatorSurnameHintTextBox;
        private FTM.Shared.Controls.HintTextBox creatorForenamesHintTextBox;
        private FTM.Shared.Controls.HintTextBox creatorOtherHintTextBox;
        private FTM.Shared.Controls.HintTextBox artifactTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox artifactTypeHintTextBox;
        private FTM.Shared.Controls.HintTextBox creationDateHintTextBox;
        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
    }
}
