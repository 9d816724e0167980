/*
 * Lays out six labelled hint text boxes in a single column. Each box's Text is bound to a
 * same-named field of the G1_2_DigitalArchiveSource data member through the inherited
 * bindingSource. Layout is suspended while the controls are built and resumes once both init
 * blocks close.
 */
namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using FTM.Shared.Controls;

    [ToolboxItem(false)]
    internal class G1_2_DigitalArchiveSourceView : FTM.Sources.Views.Templates.SourceView
    {
        /// <summary>
        /// Owns every hint text box, so disposing it in Dispose releases all of them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
        private FTM.Shared.Controls.HintTextBox collectionFormatHintTextBox;
        private FTM.Shared.Controls.HintTextBox websiteCreatorOwnerHintTextBox;
        private FTM.Shared.Controls.HintTextBox websiteTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox uRLHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;

        public G1_2_DigitalArchiveSourceView()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label collectionFormatLabel = new System.Windows.Forms.Label();
            collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            collectionFormatHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label websiteCreatorOwnerLabel = new System.Windows.Forms.Label();
            websiteCreatorOwnerHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label websiteTitleLabel = new System.Windows.Forms.Label();
            websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label uRLLabel = new System.Windows.Forms.Label();
            uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
            yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_2_DigitalArchiveSource";
            // 
            // collectionLabel
            // 
            collectionLabel.AutoSize = true;
            collectionLabel.Location = new System.Drawing.Point(3, 6);
            collectionLabel.Name = "collectionLabel";
            collectionLabel.Size = new System.Drawing.Size(56, 13);
            collectionLabel.TabIndex = 0;
            collectionLabel.Text = "Co&llection:";
            // 
            // collectionHintTextBox
            // 
            collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            collectionHintTextBox.HintText = null;
            collectionHintTextBox.LeaveOnEnter = true;
            collectionHintTextBox.Location = new System.Drawing.Point(126, 3);
            collectionHintTextBox.Name = "collectionHintTextBox";
            collectionHintTextBox.ResetTextOnEscape = true;
            collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            collectionHintTextBox.TabIndex = 1;
            // 
            // collectionFormatLabel
            // 
            collectionFormatLabel.AutoSize = true;
            collectionFormatLabel.Location = new System.Drawing.Point(3, 32);
            collectionFormatLabel.Name = "collectionFormatLabel";
            collectionFormatLabel.Size = new System.Drawing.Size(88, 13);
            collectionFormatLabel.TabIndex = 2;
            collectionFormatLabel.Text = "Collection &format:";
            // 
            // collectionFormatHintTextBox
            // 
            collectionFormatHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CollectionFormat", true));
            collectionFormatHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            collectionFormatHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            collectionFormatHintTextBox.HintText = null;
            collectionFormatHintTextBox.LeaveOnEnter = true;
            collectionFormatHintTextBox.Location = new System.Drawing.Point(126, 29);
            collectionFormatHintTextBox.Name = "collectionFormatHintTextBox";
            collectionFormatHintTextBox.ResetTextOnEscape = true;
            collectionFormatHintTextBox.Size = new System.Drawing.Size(100, 20);
            collectionFormatHintTextBox.TabIndex = 3;
            // 
            // websiteCreatorOwnerLabel
            // 
            websiteCreatorOwnerLabel.AutoSize = true;
            websiteCreatorOwnerLabel.Location = new System.Drawing.Point(3, 58);
            websiteCreatorOwnerLabel.Name = "websiteCreatorOwnerLabel";
            websiteCreatorOwnerLabel.Size = new System.Drawing.Size(117, 13);
            websiteCreatorOwnerLabel.TabIndex = 4;
            websiteCreatorOwnerLabel.Text = "&Website creator/owner:";
            // 
            // websiteCreatorOwnerHintTextBox
            // 
            websiteCreatorOwnerHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteCreatorOwner", true));
            websiteCreatorOwnerHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            websiteCreatorOwnerHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            websiteCreatorOwnerHintTextBox.HintText = null;
            websiteCreatorOwnerHintTextBox.LeaveOnEnter = true;
            websiteCreatorOwnerHintTextBox.Location = new System.Drawing.Point(126, 55);
            websiteCreatorOwnerHintTextBox.Name = "websiteCreatorOwnerHintTextBox";
            websiteCreatorOwnerHintTextBox.ResetTextOnEscape = true;
            websiteCreatorOwnerHintTextBox.Size = new System.Drawing.Size(100, 20);
            websiteCreatorOwnerHintTextBox.TabIndex = 5;
            // 
            // websiteTitleLabel
            // 
            websiteTitleLabel.AutoSize = true;
            websiteTitleLabel.Location = new System.Drawing.Point(3, 84);
            websiteTitleLabel.Name = "websiteTitleLabel";
            websiteTitleLabel.Size = new System.Drawing.Size(68, 13);
            websiteTitleLabel.TabIndex = 6;
            websiteTitleLabel.Text = "Website &title:";
            // 
            // websiteTitleHintTextBox
            // 
            websiteTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true));
            websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            websiteTitleHintTextBox.HintText = null;
            websiteTitleHintTextBox.LeaveOnEnter = true;
            websiteTitleHintTextBox.Location = new System.Drawing.Point(126, 81);
            websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
            websiteTitleHintTextBox.ResetTextOnEscape = true;
            websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            websiteTitleHintTextBox.TabIndex = 7;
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
            uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
            uRLHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            uRLHintTextBox.HintText = null;
            uRLHintTextBox.LeaveOnEnter = true;
            uRLHintTextBox.Location = new System.Drawing.Point(126, 107);
            uRLHintTextBox.Name = "uRLHintTextBox";
            uRLHintTextBox.ResetTextOnEscape = true;
            uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
            uRLHintTextBox.TabIndex = 9;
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
            yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            yearHintTextBox.HintText = null;
            yearHintTextBox.LeaveOnEnter = true;
            yearHintTextBox.Location = new System.Drawing.Point(126, 133);
            yearHintTextBox.Name = "yearHintTextBox";
            yearHintTextBox.ResetTextOnEscape = true;
            yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            yearHintTextBox.TabIndex = 11;
            // 
            // G1_2_DigitalArchiveSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(collectionLabel);
            this.Controls.Add(collectionHintTextBox);
            this.Controls.Add(collectionFormatLabel);
            this.Controls.Add(collectionFormatHintTextBox);
            this.Controls.Add(websiteCreatorOwnerLabel);
            this.Controls.Add(websiteCreatorOwnerHintTextBox);
            this.Controls.Add(websiteTitleLabel);
            this.Controls.Add(websiteTitleHintTextBox);
            this.Controls.Add(uRLLabel);
            this.Controls.Add(uRLHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(yearHintTextBox);
            this.LabelWidth = 126;
            this.Name = "G1_2_DigitalArchiveSourceView";
            this.Size = new System.Drawing.Size(228, 156);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
