/*
 * Lays out a fixed column of seven caption labels and text boxes, and binds each box two-way
 * through the inherited bindingSource to one property of this template's data member. The
 * constructor runs InitializeComponent, which sets up the bindings between BeginInit and EndInit.
 * Dispose releases the boxes through the components container they were created in.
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
    internal class G11_8_StatutesStateSourceView : SourceView
    {
        #region Contructors

        public G11_8_StatutesStateSourceView()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes every HintTextBox, since each was constructed
            // with it. The labels are owned by Controls and are released by base.Dispose.
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

		private HintTextBox authorSurnameHintTextBox;
        private HintTextBox authorForenamesHintTextBox;
        private HintTextBox authorOtherHintTextBox;
        private HintTextBox titleHintTextBox;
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
            this.authorSurnameHintTextBox = new HintTextBox(this.components);
            this.authorForenamesHintTextBox = new HintTextBox(this.components);
            this.authorOtherHintTextBox = new HintTextBox(this.components);
            this.titleHintTextBox = new HintTextBox(this.components);
            this.publisherHintTextBox = new HintTextBox(this.components);
            this.publicationPlaceHintTextBox = new HintTextBox(this.components);
            this.yearHintTextBox = new HintTextBox(this.components);
            Label authorSurnameLabel = new System.Windows.Forms.Label();
            Label authorForenamesLabel = new System.Windows.Forms.Label();
            Label authorOtherLabel = new System.Windows.Forms.Label();
            Label titleLabel = new System.Windows.Forms.Label();
            Label publisherLabel = new System.Windows.Forms.Label();
            Label publicationPlaceLabel = new System.Windows.Forms.Label();
            Label yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G11_8_StatutesStateSource";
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
            // authorOtherLabel
            // 
            authorOtherLabel.AutoSize = true;
            authorOtherLabel.Location = new System.Drawing.Point(3, 58);
            authorOtherLabel.Name = "authorOtherLabel";
            authorOtherLabel.Size = new System.Drawing.Size(80, 13);
            authorOtherLabel.TabIndex = 4;
            authorOtherLabel.Text = "Other a&uthor(s):";
            // 
            // authorOtherHintTextBox
            // 
            this.authorOtherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorOther", true));
            this.authorOtherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.authorOtherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorOtherHintTextBox.HintText = null;
            this.authorOtherHintTextBox.LeaveOnEnter = true;
            this.authorOtherHintTextBox.Location = new System.Drawing.Point(108, 55);
            this.authorOtherHintTextBox.Name = "authorOtherHintTextBox";
            this.authorOtherHintTextBox.PopupEnabled = true;
            this.authorOtherHintTextBox.ResetTextOnEscape = true;
            this.authorOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorOtherHintTextBox.TabIndex = 5;
            // 
            // titleLabel
            // 
            titleLabel.AutoSize = true;
            titleLabel.Location = new System.Drawing.Point(3, 84);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(30, 13);
            titleLabel.TabIndex = 6;
            titleLabel.Text = "&Title:";
            // 
            // titleHintTextBox
            // 
            this.titleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Title", true));
            this.titleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.titleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.titleHintTextBox.HintText = null;
            this.titleHintTextBox.LeaveOnEnter = true;
            this.titleHintTextBox.Location = new System.Drawing.Point(108, 81);
            this.titleHintTextBox.Name = "titleHintTextBox";
            this.titleHintTextBox.PopupEnabled = true;
            this.titleHintTextBox.ResetTextOnEscape = true;
            this.titleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.titleHintTextBox.TabIndex = 7;
            // 
            // publisherLabel
            // 
            publisherLabel.AutoSize = true;
            publisherLabel.Location = new System.Drawing.Point(3, 110);
            publisherLabel.Name = "publisherLabel";
            publisherLabel.Size = new System.Drawing.Size(53, 13);
            publisherLabel.TabIndex = 8;
            publisherLabel.Text = "&Publisher:";
            // 
            // publisherHintTextBox
            // 
            this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
            this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintText = null;
            this.publisherHintTextBox.LeaveOnEnter = true;
            this.publisherHintTextBox.Location = new System.Drawing.Point(108, 107);
            this.publisherHintTextBox.Name = "publisherHintTextBox";
            this.publisherHintTextBox.PopupEnabled = true;
            this.publisherHintTextBox.ResetTextOnEscape = true;
            this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publisherHintTextBox.TabIndex = 9;
            // 
            // publicationPlaceLabel
            // 
            publicationPlaceLabel.AutoSize = true;
            publicationPlaceLabel.Location = new System.Drawing.Point(3, 136);
            publicationPlaceLabel.Name = "publicationPlaceLabel";
            publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
            publicationPlaceLabel.TabIndex = 10;
            publicationPlaceLabel.Text = "Pu&blication place:";
            // 
            // publicationPlaceHintTextBox
            // 
            this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
            this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintText = null;
            this.publicationPlaceHintTextBox.LeaveOnEnter = true;
            this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(108, 133);
            this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
            this.publicationPlaceHintTextBox.PopupEnabled = true;
            this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
            this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationPlaceHintTextBox.TabIndex = 11;
            // 
            // yearLabel
            // 
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 162);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 12;
            yearLabel.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(108, 159);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.PopupEnabled = true;
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 13;
            // 
            // G11_8_StatutesStateSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(authorSurnameLabel);
            this.Controls.Add(this.authorSurnameHintTextBox);
            this.Controls.Add(authorForenamesLabel);
            this.Controls.Add(this.authorForenamesHintTextBox);
            this.Controls.Add(authorOtherLabel);
            this.Controls.Add(this.authorOtherHintTextBox);
            this.Controls.Add(titleLabel);
            this.Controls.Add(this.titleHintTextBox);
            this.Controls.Add(publisherLabel);
            this.Controls.Add(this.publisherHintTextBox);
            this.Controls.Add(publicationPlaceLabel);
            this.Controls.Add(this.publicationPlaceHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 108;
            this.Name = "G11_8_StatutesStateSourceView";
            this.Size = new System.Drawing.Size(211, 182);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
