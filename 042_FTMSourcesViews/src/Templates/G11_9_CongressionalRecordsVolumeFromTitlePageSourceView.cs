/*
 * Builds an eight-row form of labels and text boxes. InitializeComponent points the inherited
 * bindingSource at this template's data member and binds each box's Text to one property of it,
 * with formatting enabled. Here the boxes start in GrayText and leave HintText and PopupEnabled
 * unset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Sources.Models.Templates;
using FTM.Shared.Controls;
using FTM.Sources.Models;
using Microsoft.Practices.CompositeUI;

namespace FTM.Sources.Views.Templates
{
    [ToolboxItem(false)]
    internal class G11_9_CongressionalRecordsVolumeFromTitlePageSourceView : SourceView
    {
        #region Contructors

        public G11_9_CongressionalRecordsVolumeFromTitlePageSourceView()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Each box sits at x=110, equal to LabelWidth, and the rows step 26 pixels from y=3 to
		/// y=185. Each box's TabIndex is one after its label's, so the label's &amp; mnemonic moves
		/// focus to it.
		/// </summary>
		private HintTextBox titleHintTextBox;
        private HintTextBox congressHintTextBox;
        private HintTextBox sessionHintTextBox;
        private HintTextBox congressionalYearHintTextBox;
        private HintTextBox documentIDHintTextBox;
        private HintTextBox publisherHintTextBox;
        private HintTextBox publicationPlaceHintTextBox;
        private HintTextBox yearHintTextBox;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.titleHintTextBox = new HintTextBox(this.components);
            this.congressHintTextBox = new HintTextBox(this.components);
            this.sessionHintTextBox = new HintTextBox(this.components);
            this.congressionalYearHintTextBox = new HintTextBox(this.components);
            this.documentIDHintTextBox = new HintTextBox(this.components);
            this.publisherHintTextBox = new HintTextBox(this.components);
            this.publicationPlaceHintTextBox = new HintTextBox(this.components);
            this.yearHintTextBox = new HintTextBox(this.components);
            Label titleLabel = new System.Windows.Forms.Label();
            Label congressLabel = new System.Windows.Forms.Label();
            Label sessionLabel = new System.Windows.Forms.Label();
            Label congressionalYearLabel = new System.Windows.Forms.Label();
            Label documentIDLabel = new System.Windows.Forms.Label();
            Label publisherLabel = new System.Windows.Forms.Label();
            Label publicationPlaceLabel = new System.Windows.Forms.Label();
            Label yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G11_9_CongressionalRecordsVolumeFromTitlePageSource";
            // 
            // titleLabel
            // 
            titleLabel.AutoSize = true;
            titleLabel.Location = new System.Drawing.Point(3, 6);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(30, 13);
            titleLabel.TabIndex = 0;
            titleLabel.Text = "&Title:";
            // 
            // titleHintTextBox
            // 
            this.titleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Title", true));
            this.titleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.titleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.titleHintTextBox.LeaveOnEnter = true;
            this.titleHintTextBox.Location = new System.Drawing.Point(110, 3);
            this.titleHintTextBox.Name = "titleHintTextBox";
            this.titleHintTextBox.ResetTextOnEscape = true;
            this.titleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.titleHintTextBox.TabIndex = 1;
            // 
            // congressLabel
            // 
            congressLabel.AutoSize = true;
            congressLabel.Location = new System.Drawing.Point(3, 32);
            congressLabel.Name = "congressLabel";
            congressLabel.Size = new System.Drawing.Size(54, 13);
            congressLabel.TabIndex = 2;
            congressLabel.Text = "Congress:";
            // 
            // congressHintTextBox
            // 
            this.congressHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Congress", true));
            this.congressHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.congressHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.congressHintTextBox.LeaveOnEnter = true;
            this.congressHintTextBox.Location = new System.Drawing.Point(110, 29);
            this.congressHintTextBox.Name = "congressHintTextBox";
            this.congressHintTextBox.ResetTextOnEscape = true;
            this.congressHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.congressHintTextBox.TabIndex = 3;
            // 
            // sessionLabel
            // 
            sessionLabel.AutoSize = true;
            sessionLabel.Location = new System.Drawing.Point(3, 58);
            sessionLabel.Name = "sessionLabel";
            sessionLabel.Size = new System.Drawing.Size(47, 13);
            sessionLabel.TabIndex = 4;
            sessionLabel.Text = "Sess&ion:";
            // 
            // sessionHintTextBox
            // 
            this.sessionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Session", true));
            this.sessionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.sessionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.sessionHintTextBox.LeaveOnEnter = true;
            this.sessionHintTextBox.Location = new System.Drawing.Point(110, 55);
            this.sessionHintTextBox.Name = "sessionHintTextBox";
            this.sessionHintTextBox.ResetTextOnEscape = true;
            this.sessionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.sessionHintTextBox.TabIndex = 5;
            // 
            // congressionalYearLabel
            // 
            congressionalYearLabel.AutoSize = true;
            congressionalYearLabel.Location = new System.Drawing.Point(3, 84);
            congressionalYearLabel.Name = "congressionalYearLabel";
            congressionalYearLabel.Size = new System.Drawing.Size(99, 13);
            congressionalYearLabel.TabIndex = 6;
            congressionalYearLabel.Text = "Congressional ye&ar:";
            // 
            // congressionalYearHintTextBox
            // 
            this.congressionalYearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CongressionalYear", true));
            this.congressionalYearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.congressionalYearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.congressionalYearHintTextBox.LeaveOnEnter = true;
            this.congressionalYearHintTextBox.Location = new System.Drawing.Point(110, 81);
            this.congressionalYearHintTextBox.Name = "congressionalYearHintTextBox";
            this.congressionalYearHintTextBox.ResetTextOnEscape = true;
            this.congressionalYearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.congressionalYearHintTextBox.TabIndex = 7;
            // 
            // documentIDLabel
            // 
            documentIDLabel.AutoSize = true;
            documentIDLabel.Location = new System.Drawing.Point(3, 110);
            documentIDLabel.Name = "documentIDLabel";
            documentIDLabel.Size = new System.Drawing.Size(73, 13);
            documentIDLabel.TabIndex = 8;
            documentIDLabel.Text = "&Document ID:";
            // 
            // documentIDHintTextBox
            // 
            this.documentIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DocumentID", true));
            this.documentIDHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.documentIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.documentIDHintTextBox.LeaveOnEnter = true;
            this.documentIDHintTextBox.Location = new System.Drawing.Point(110, 107);
            this.documentIDHintTextBox.Name = "documentIDHintTextBox";
            this.documentIDHintTextBox.ResetTextOnEscape = true;
            this.documentIDHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.documentIDHintTextBox.TabIndex = 9;
            // 
            // publisherLabel
            // 
            publisherLabel.AutoSize = true;
            publisherLabel.Location = new System.Drawing.Point(3, 136);
            publisherLabel.Name = "publisherLabel";
            publisherLabel.Size = new System.Drawing.Size(53, 13);
            publisherLabel.TabIndex = 10;
            publisherLabel.Text = "&Publisher:";
            // 
            // publisherHintTextBox
            // 
            this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
            this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.LeaveOnEnter = true;
            this.publisherHintTextBox.Location = new System.Drawing.Point(110, 133);
            this.publisherHintTextBox.Name = "publisherHintTextBox";
            this.publisherHintTextBox.ResetTextOnEscape = true;
            this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publisherHintTextBox.TabIndex = 11;
            // 
            // publicationPlaceLabel
            // 
            publicationPlaceLabel.AutoSize = true;
            publicationPlaceLabel.Location = new System.Drawing.Point(3, 162);
            publicationPlaceLabel.Name = "publicationPlaceLabel";
            publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
            publicationPlaceLabel.TabIndex = 12;
            publicationPlaceLabel.Text = "P&ublication place:";
            // 
            // publicationPlaceHintTextBox
            // 
            this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
            this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.LeaveOnEnter = true;
            this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(110, 159);
            this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
            this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
            this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationPlaceHintTextBox.TabIndex = 13;
            // 
            // yearLabel
            // 
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 188);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 14;
            yearLabel.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(110, 185);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 15;
            // 
            // G11_9_CongressionalRecordsVolumeFromTitlePageSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(titleLabel);
            this.Controls.Add(this.titleHintTextBox);
            this.Controls.Add(congressLabel);
            this.Controls.Add(this.congressHintTextBox);
            this.Controls.Add(sessionLabel);
            this.Controls.Add(this.sessionHintTextBox);
            this.Controls.Add(congressionalYearLabel);
            this.Controls.Add(this.congressionalYearHintTextBox);
            this.Controls.Add(documentIDLabel);
            this.Controls.Add(this.documentIDHintTextBox);
            this.Controls.Add(publisherLabel);
            this.Controls.Add(this.publisherHintTextBox);
            this.Controls.Add(publicationPlaceLabel);
            this.Controls.Add(this.publicationPlaceHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 110;
            this.Name = "G11_9_CongressionalRecordsVolumeFromTitlePageSourceView";
            this.Size = new System.Drawing.Size(212, 208);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
