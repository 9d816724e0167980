/*
 * A WinForms editor panel for a video source record: InitializeComponent lays out ten labelled
 * hint text boxes in rows 26 pixels apart, each bound through the inherited bindingSource to a
 * property of the G10_11_VideoSource data member.
 */
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
    [System.ComponentModel.ToolboxItem(false)]
    internal class G10_11_VideoSourceView : SourceView
    {
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox presenterSurnameHintTextBox;
        private FTM.Shared.Controls.HintTextBox presenterForenamesHintTextBox;
        private FTM.Shared.Controls.HintTextBox presenterCredentialsHintTextBox;
        private FTM.Shared.Controls.HintTextBox presenterOtherHintTextBox;
        private FTM.Shared.Controls.HintTextBox titleHintTextBox;
        private FTM.Shared.Controls.HintTextBox seriesHintTextBox;
        private FTM.Shared.Controls.HintTextBox formatHintTextBox;
        private FTM.Shared.Controls.HintTextBox publisherHintTextBox;
        private FTM.Shared.Controls.HintTextBox publicationPlaceHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;

        public G10_11_VideoSourceView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit on bindingSource and sources, plus SuspendLayout, hold off initialization and
        /// layout while DataMember and the bindings are set; the closing EndInit and ResumeLayout
        /// calls then apply them as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.presenterSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.presenterForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.presenterCredentialsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.presenterOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.titleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.seriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.formatHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label presenterSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label presenterForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label presenterCredentialsLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label presenterOtherLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label seriesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label formatLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publisherLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publicationPlaceLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G10_11_VideoSource";
            // 
            // presenterSurnameLabel
            // 
            presenterSurnameLabel.AutoSize = true;
            presenterSurnameLabel.Location = new System.Drawing.Point(3, 6);
            presenterSurnameLabel.Name = "presenterSurnameLabel";
            presenterSurnameLabel.Size = new System.Drawing.Size(98, 13);
            presenterSurnameLabel.TabIndex = 0;
            presenterSurnameLabel.Text = "Presenter surn&ame:";
            // 
            // presenterSurnameHintTextBox
            // 
            this.presenterSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PresenterSurname", true));
            this.presenterSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.presenterSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.presenterSurnameHintTextBox.HintText = null;
            this.presenterSurnameHintTextBox.LeaveOnEnter = true;
            this.presenterSurnameHintTextBox.Location = new System.Drawing.Point(122, 3);
            this.presenterSurnameHintTextBox.Name = "presenterSurnameHintTextBox";
            this.presenterSurnameHintTextBox.ResetTextOnEscape = true;
            this.presenterSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.presenterSurnameHintTextBox.TabIndex = 1;
            // 
            // presenterForenamesLabel
            // 
            presenterForenamesLabel.AutoSize = true;
            presenterForenamesLabel.Location = new System.Drawing.Point(3, 32);
            presenterForenamesLabel.Name = "presenterForenamesLabel";
            presenterForenamesLabel.Size = new System.Drawing.Size(113, 13);
            presenterForenamesLabel.TabIndex = 2;
            presenterForenamesLabel.Text = "Presenter &forename(s):";
            // 
            // presenterForenamesHintTextBox
            // 
            this.presenterForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PresenterForenames", true));
            this.presenterForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.presenterForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.presenterForenamesHintTextBox.HintText = null;
            this.presenterForenamesHintTextBox.LeaveOnEnter = true;
            this.presenterForenamesHintTextBox.Location = new System.Drawing.Point(122, 29);
            this.presenterForenamesHintTextBox.Name = "presenterForenamesHintTextBox";
            this.presenterForenamesHintTextBox.ResetTextOnEscape = true;
            this.presenterForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.presenterForenamesHintTextBox.TabIndex = 3;
            // 
            // presenterCredentialsLabel
            // 
            presenterCredentialsLabel.AutoSize = true;
            presenterCredentialsLabel.Location = new System.Drawing.Point(3, 58);
            presenterCredentialsLabel.Name = "presenterCredentialsLabel";
            presenterCredentialsLabel.Size = new System.Drawing.Size(109, 13);
            presenterCredentialsLabel.TabIndex = 4;
            presenterCredentialsLabel.Text = "Presenter cre&dentials:";
            // 
            // presenterCredentialsHintTextBox
            // 
            this.presenterCredentialsHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PresenterCredentials", true));
            this.presenterCredentialsHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.presenterCredentialsHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.presenterCredentialsHintTextBox.HintText = null;
            this.presenterCredentialsHintTextBox.LeaveOnEnter = true;
            this.presenterCredentialsHintTextBox.Location = new System.Drawing.Point(122, 55);
            this.presenterCredentialsHintTextBox.Name = "presenterCredentialsHintTextBox";
            this.presenterCredentialsHintTextBox.ResetTextOnEscape = true;
            this.presenterCredentialsHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.presenterCredentialsHintTextBox.TabIndex = 5;
            // 
            // presenterOtherLabel
            // 
            presenterOtherLabel.AutoSize = true;
            presenterOtherLabel.Location = new System.Drawing.Point(3, 84);
            presenterOtherLabel.Name = "presenterOtherLabel";
            presenterOtherLabel.Size = new System.Drawing.Size(94, 13);
            presenterOtherLabel.TabIndex = 6;
            presenterOtherLabel.Text = "Other presenter(s):";
            // 
            // presenterOtherHintTextBox
            // 
            this.presenterOtherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PresenterOther", true));
            this.presenterOtherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.presenterOtherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.presenterOtherHintTextBox.HintText = null;
            this.presenterOtherHintTextBox.LeaveOnEnter = true;
            this.presenterOtherHintTextBox.Location = new System.Drawing.Point(122, 81);
            this.presenterOtherHintTextBox.Name = "presenterOtherHintTextBox";
            this.presenterOtherHintTextBox.ResetTextOnEscape = true;
            this.presenterOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.presenterOtherHintTextBox.TabIndex = 7;
            // 
            // titleLabel
            // 
            titleLabel.AutoSize = true;
            titleLabel.Location = new System.Drawing.Point(3, 110);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(30, 13);
            titleLabel.TabIndex = 8;
            titleLabel.Text = "Tit&le:";
            // 
            // titleHintTextBox
            // 
            this.titleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Title", true));
            this.titleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.titleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.titleHintTextBox.HintText = null;
            this.titleHintTextBox.LeaveOnEnter = true;
            this.titleHintTextBox.Location = new System.Drawing.Point(122, 107);
            this.titleHintTextBox.Name = "titleHintTextBox";
            this.titleHintTextBox.ResetTextOnEscape = true;
            this.titleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.titleHintTextBox.TabIndex = 9;
            // 
            // seriesLabel
            // 
            seriesLabel.AutoSize = true;
            seriesLabel.Location = new System.Drawing.Point(3, 136);
            seriesLabel.Name = "seriesLabel";
            seriesLabel.Size = new System.Drawing.Size(39, 13);
            seriesLabel.TabIndex = 10;
            seriesLabel.Text = "Ser&ies:";
            // 
            // seriesHintTextBox
            // 
            this.seriesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Series", true));
            this.seriesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.seriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.seriesHintTextBox.HintText = null;
            this.seriesHintTextBox.LeaveOnEnter = true;
            this.seriesHintTextBox.Location = new System.Drawing.Point(122, 133);
            this.seriesHintTextBox.Name = "seriesHintTextBox";
            this.seriesHintTextBox.ResetTextOnEscape = true;
            this.seriesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.seriesHintTextBox.TabIndex = 11;
            // 
            // formatLabel
            // 
            formatLabel.AutoSize = true;
            formatLabel.Location = new System.Drawing.Point(3, 162);
            formatLabel.Name = "formatLabel";
            formatLabel.Size = new System.Drawing.Size(42, 13);
            formatLabel.TabIndex = 12;
            formatLabel.Text = "Forma&t:";
            // 
            // formatHintTextBox
            // 
            this.formatHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Format", true));
            this.formatHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.formatHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.formatHintTextBox.HintText = null;
            this.formatHintTextBox.LeaveOnEnter = true;
            this.formatHintTextBox.Location = new System.Drawing.Point(122, 159);
            this.formatHintTextBox.Name = "formatHintTextBox";
            this.formatHintTextBox.ResetTextOnEscape = true;
            this.formatHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.formatHintTextBox.TabIndex = 13;
            // 
            // publisherLabel
            // 
            publisherLabel.AutoSize = true;
            publisherLabel.Location = new System.Drawing.Point(3, 188);
            publisherLabel.Name = "publisherLabel";
            publisherLabel.Size = new System.Drawing.Size(53, 13);
            publisherLabel.TabIndex = 14;
            publisherLabel.Text = "&Publisher:";
            // 
            // publisherHintTextBox
            // 
            this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
            this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintText = null;
            this.publisherHintTextBox.LeaveOnEnter = true;
            this.publisherHintTextBox.Location = new System.Drawing.Point(122, 185);
            this.publisherHintTextBox.Name = "publisherHintTextBox";
            this.publisherHintTextBox.ResetTextOnEscape = true;
            this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publisherHintTextBox.TabIndex = 15;
            // 
            // publicationPlaceLabel
            // 
            publicationPlaceLabel.AutoSize = true;
            publicationPlaceLabel.Location = new System.Drawing.Point(3, 214);
            publicationPlaceLabel.Name = "publicationPlaceLabel";
            publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
            publicationPlaceLabel.TabIndex = 16;
            publicationPlaceLabel.Text = "Pu&blication place:";
            // 
            // publicationPlaceHintTextBox
            // 
            this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
            this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintText = null;
            this.publicationPlaceHintTextBox.LeaveOnEnter = true;
            this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(122, 211);
            this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
            this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
            this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationPlaceHintTextBox.TabIndex = 17;
            // 
            // yearLabel
            // 
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 240);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 18;
            yearLabel.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(122, 237);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 19;
            // 
            // G10_11_VideoSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(presenterSurnameLabel);
            this.Controls.Add(this.presenterSurnameHintTextBox);
            this.Controls.Add(presenterForenamesLabel);
            this.Controls.Add(this.presenterForenamesHintTextBox);
            this.Controls.Add(presenterCredentialsLabel);
            this.Controls.Add(this.presenterCredentialsHintTextBox);
            this.Controls.Add(presenterOtherLabel);
            this.Controls.Add(this.presenterOtherHintTextBox);
            this.Controls.Add(titleLabel);
            this.Controls.Add(this.titleHintTextBox);
            this.Controls.Add(seriesLabel);
            this.Controls.Add(this.seriesHintTextBox);
            this.Controls.Add(formatLabel);
            this.Controls.Add(this.formatHintTextBox);
            this.Controls.Add(publisherLabel);
            this.Controls.Add(this.publisherHintTextBox);
            this.Controls.Add(publicationPlaceLabel);
            this.Controls.Add(this.publicationPlaceHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 122;
            this.Name = "G10_11_VideoSourceView";
            this.Size = new System.Drawing.Size(226, 261);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
