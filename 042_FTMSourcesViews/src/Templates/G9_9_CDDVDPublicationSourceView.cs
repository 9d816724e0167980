/*
 * Builds a form that edits a CD/DVD publication source. Six hint text boxes are bound through the
 * inherited bindingSource to CreatorAuthor, Title, PublicationFormat, Publisher, PublicationPlace
 * and Year of the "G9_9_CDDVDPublicationSource" member. Rows sit 26 pixels apart (y = 3, 29, …
 * 133), and the LabelWidth of 106 equals the boxes' left edge.
 */
#region Using directives

using FTM.Shared.Controls;
using System.ComponentModel;

#endregion

namespace FTM.Sources.Views.Templates
{

    [ToolboxItem(false)]
    class G9_9_CDDVDPublicationSourceView : SourceView
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="G9_9_CDDVDPublicationSourceView" /> class.
        /// </summary>
        public G9_9_CDDVDPublicationSourceView()
        {
            // Each label takes the tab index just before its box, so pressing a label's Alt
            // mnemonic moves focus to that box.
            InitializeComponent();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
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
        /// Required method for Designer support - Do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.creatorAuthorHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.titleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publicationFormatHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label creatorAuthorLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publicationFormatLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publisherLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publicationPlaceLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G9_9_CDDVDPublicationSource";
            // 
            // creatorAuthorLabel
            // 
            creatorAuthorLabel.AutoSize = true;
            creatorAuthorLabel.Location = new System.Drawing.Point(3, 6);
            creatorAuthorLabel.Name = "creatorAuthorLabel";
            creatorAuthorLabel.Size = new System.Drawing.Size(79, 13);
            creatorAuthorLabel.TabIndex = 0;
            creatorAuthorLabel.Text = "Creator/&author:";
            // 
            // creatorAuthorHintTextBox
            // 
            this.creatorAuthorHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreatorAuthor", true));
            this.creatorAuthorHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.creatorAuthorHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.creatorAuthorHintTextBox.LeaveOnEnter = true;
            this.creatorAuthorHintTextBox.Location = new System.Drawing.Point(106, 3);
            this.creatorAuthorHintTextBox.Name = "creatorAuthorHintTextBox";
            this.creatorAuthorHintTextBox.ResetTextOnEscape = true;
            this.creatorAuthorHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.creatorAuthorHintTextBox.TabIndex = 1;
            // 
            // titleLabel
            // 
            titleLabel.AutoSize = true;
            titleLabel.Location = new System.Drawing.Point(3, 32);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(30, 13);
            titleLabel.TabIndex = 2;
            titleLabel.Text = "&Title:";
            // 
            // titleHintTextBox
            // 
            this.titleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Title", true));
            this.titleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.titleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.titleHintTextBox.LeaveOnEnter = true;
            this.titleHintTextBox.Location = new System.Drawing.Point(106, 29);
            this.titleHintTextBox.Name = "titleHintTextBox";
            this.titleHintTextBox.ResetTextOnEscape = true;
            this.titleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.titleHintTextBox.TabIndex = 3;
            // 
            // publicationFormatLabel
            // 
            publicationFormatLabel.AutoSize = true;
            publicationFormatLabel.Location = new System.Drawing.Point(3, 58);
            publicationFormatLabel.Name = "publicationFormatLabel";
            publicationFormatLabel.Size = new System.Drawing.Size(94, 13);
            publicationFormatLabel.TabIndex = 4;
            publicationFormatLabel.Text = "Publication &format:";
            // 
            // publicationFormatHintTextBox
            // 
            this.publicationFormatHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationFormat", true));
            this.publicationFormatHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.publicationFormatHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationFormatHintTextBox.LeaveOnEnter = true;
            this.publicationFormatHintTextBox.Location = new System.Drawing.Point(106, 55);
            this.publicationFormatHintTextBox.Name = "publicationFormatHintTextBox";
            this.publicationFormatHintTextBox.ResetTextOnEscape = true;
            this.publicationFormatHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationFormatHintTextBox.TabIndex = 5;
            // 
            // publisherLabel
            // 
            publisherLabel.AutoSize = true;
            publisherLabel.Location = new System.Drawing.Point(3, 84);
            publisherLabel.Name = "publisherLabel";
            publisherLabel.Size = new System.Drawing.Size(53, 13);
            publisherLabel.TabIndex = 6;
            publisherLabel.Text = "&Publisher:";
            // 
            // publisherHintTextBox
            // 
            this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
            this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.LeaveOnEnter = true;
            this.publisherHintTextBox.Location = new System.Drawing.Point(106, 81);
            this.publisherHintTextBox.Name = "publisherHintTextBox";
            this.publisherHintTextBox.ResetTextOnEscape = true;
            this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publisherHintTextBox.TabIndex = 7;
            // 
            // publicationPlaceLabel
            // 
            publicationPlaceLabel.AutoSize = true;
            publicationPlaceLabel.Location = new System.Drawing.Point(3, 110);
            publicationPlaceLabel.Name = "publicationPlaceLabel";
            publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
            publicationPlaceLabel.TabIndex = 8;
            publicationPlaceLabel.Text = "P&ublication place:";
            // 
            // publicationPlaceHintTextBox
            // 
            this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
            this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.LeaveOnEnter = true;
            this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(106, 107);
            this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
            this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
            this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationPlaceHintTextBox.TabIndex = 9;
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
            this.yearHintTextBox.Location = new System.Drawing.Point(106, 133);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 11;
            // 
            // G9_9_CDDVDPublicationSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(creatorAuthorLabel);
            this.Controls.Add(this.creatorAuthorHintTextBox);
            this.Controls.Add(titleLabel);
            this.Controls.Add(this.titleHintTextBox);
            this.Controls.Add(publicationFormatLabel);
            this.Controls.Add(this.publicationFormatHintTextBox);
            this.Controls.Add(publisherLabel);
            this.Controls.Add(this.publisherHintTextBox);
            this.Controls.Add(publicationPlaceLabel);
            this.Controls.Add(this.publicationPlaceHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 106;
            this.Name = "G9_9_CDDVDPublicationSourceView";
            this.Size = new System.Drawing.Size(211, 160);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Disposed in Dispose(bool); every text box below was registered with it when created.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox creatorAuthorHintTextBox;
        private FTM.Shared.Controls.HintTextBox titleHintTextBox;
        private FTM.Shared.Controls.HintTextBox publicationFormatHintTextBox;
        private FTM.Shared.Controls.HintTextBox publisherHintTextBox;
        private FTM.Shared.Controls.HintTextBox publicationPlaceHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;

    }

}
