namespace FTM.Sources.Views.Templates
{
    [System.ComponentModel.ToolboxItem(false)]
    internal class G11_1_BookBasicFormatSourceView : SourceView
    {
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox authorSurnameHintTextBox;
        private FTM.Shared.Controls.HintTextBox authorForenamesHintTextBox;
        private FTM.Shared.Controls.HintTextBox authorCredentialsHintTextBox;
        private FTM.Shared.Controls.HintTextBox authorOtherHintTextBox;
        private FTM.Shared.Controls.HintTextBox titleHintTextBox;
        private FTM.Shared.Controls.HintTextBox publisherHintTextBox;
        private FTM.Shared.Controls.HintTextBox publicationPlaceHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;

        public G11_1_BookBasicFormatSourceView()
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

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.authorSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.authorForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.authorCredentialsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.authorOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.titleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label authorSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorCredentialsLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorOtherLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publisherLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label publicationPlaceLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // bindingSource
            this.bindingSource.DataMember = "G11_1_BookBasicFormatSource";
            // authorSurnameLabel
            authorSurnameLabel.AutoSize = true;
            authorSurnameLabel.Location = new System.Drawing.Point(3, 6);
            authorSurnameLabel.Name = "authorSurnameLabel";
            authorSurnameLabel.Size = new System.Drawing.Size(84, 13);
            authorSurnameLabel.TabIndex = 0;
            authorSurnameLabel.Text = "&Author surname:";
            // authorSurnameHintTextBox
            this.authorSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorSurname", true));
            this.authorSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.authorSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorSurnameHintTextBox.HintText = null;
            this.authorSurnameHintTextBox.LeaveOnEnter = true;
            this.authorSurnameHintTextBox.Location = new System.Drawing.Point(105, 3);
            this.authorSurnameHintTextBox.Name = "authorSurnameHintTextBox";
            this.authorSurnameHintTextBox.ResetTextOnEscape = true;
            this.authorSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorSurnameHintTextBox.TabIndex = 1;
            // authorForenamesLabel
            authorForenamesLabel.AutoSize = true;
            authorForenamesLabel.Location = new System.Drawing.Point(3, 32);
            authorForenamesLabel.Name = "authorForenamesLabel";
            authorForenamesLabel.Size = new System.Drawing.Size(93, 13);
            authorForenamesLabel.TabIndex = 2;
            authorForenamesLabel.Text = "Author &forename(s):";
            // authorForenamesHintTextBox
            this.authorForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorForenames", true));
            this.authorForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.authorForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorForenamesHintTextBox.HintText = null;
            this.authorForenamesHintTextBox.LeaveOnEnter = true;
            this.authorForenamesHintTextBox.Location = new System.Drawing.Point(105, 29);
            this.authorForenamesHintTextBox.Name = "authorForenamesHintTextBox";
            this.authorForenamesHintTextBox.ResetTextOnEscape = true;
            this.authorForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorForenamesHintTextBox.TabIndex = 3;
            // authorCredentialsLabel
            authorCredentialsLabel.AutoSize = true;
            authorCredentialsLabel.Location = new System.Drawing.Point(3, 58);
            authorCredentialsLabel.Name = "authorCredentialsLabel";
            authorCredentialsLabel.Size = new System.Drawing.Size(95, 13);
            authorCredentialsLabel.TabIndex = 4;
            authorCredentialsLabel.Text = "Author cre&dentials:";
            // authorCredentialsHintTextBox
            this.authorCredentialsHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorCredentials", true));
            this.authorCredentialsHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.authorCredentialsHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorCredentialsHintTextBox.HintText = null;
            this.authorCredentialsHintTextBox.LeaveOnEnter = true;
            this.authorCredentialsHintTextBox.Location = new System.Drawing.Point(105, 55);
            this.authorCredentialsHintTextBox.Name = "authorCredentialsHintTextBox";
            this.authorCredentialsHintTextBox.ResetTextOnEscape = true;
            this.authorCredentialsHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorCredentialsHintTextBox.TabIndex = 5;
            // authorOtherLabel
            authorOtherLabel.AutoSize = true;
            authorOtherLabel.Location = new System.Drawing.Point(3, 84);
            authorOtherLabel.Name = "authorOtherLabel";
            authorOtherLabel.Size = new System.Drawing.Size(80, 13);
            authorOtherLabel.TabIndex = 6;
            authorOtherLabel.Text = "Other a&uthor(s):";
            // authorOtherHintTextBox
            this.authorOtherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorOther", true));
            this.authorOtherHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.authorOtherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorOtherHintTextBox.HintText = null;
            this.authorOtherHintTextBox.LeaveOnEnter = true;
            this.authorOtherHintTextBox.Location = new System.Drawing.Point(105, 81);
            this.authorOtherHintTextBox.Name = "authorOtherHintTextBox";
            this.authorOtherHintTextBox.ResetTextOnEscape = true;
            this.authorOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorOtherHintTextBox.TabIndex = 7;
            // titleLabel
            titleLabel.AutoSize = true;
            titleLabel.Location = new System.Drawing.Point(3, 110);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(30, 13);
            titleLabel.TabIndex = 8;
            titleLabel.Text = "&Title:";
            // titleHintTextBox
            this.titleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Title", true));
            this.titleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.titleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.titleHintTextBox.HintText = null;
            this.titleHintTextBox.LeaveOnEnter = true;
            this.titleHintTextBox.Location = new System.Drawing.Point(105, 107);
            this.titleHintTextBox.Name = "titleHintTextBox";
            this.titleHintTextBox.ResetTextOnEscape = true;
            this.titleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.titleHintTextBox.TabIndex = 9;
            // publisherLabel
            publisherLabel.AutoSize = true;
            publisherLabel.Location = new System.Drawing.Point(3, 136);
            publisherLabel.Name = "publisherLabel";
            publisherLabel.Size = new System.Drawing.Size(53, 13);
            publisherLabel.TabIndex = 10;
            publisherLabel.Text = "&Publisher:";
            // publisherHintTextBox
            this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
            this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintText = null;
            this.publisherHintTextBox.LeaveOnEnter = true;
            this.publisherHintTextBox.Location = new System.Drawing.Point(105, 133);
            this.publisherHintTextBox.Name = "publisherHintTextBox";
            this.publisherHintTextBox.ResetTextOnEscape = true;
            this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publisherHintTextBox.TabIndex = 11;
            // publicationPlaceLabel
            publicationPlaceLabel.AutoSize = true;
            publicationPlaceLabel.Location = new System.Drawing.Point(3, 162);
            publicationPlaceLabel.Name = "publicationPlaceLabel";
            publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
            publicationPlaceLabel.TabIndex = 12;
            publicationPlaceLabel.Text = "Pu&blication place:";
            // publicationPlaceHintTextBox
            this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
            this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintText = null;
            this.publicationPlaceHintTextBox.LeaveOnEnter = true;
            this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(105, 159);
            this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
            this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
            this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationPlaceHintTextBox.TabIndex = 13;
            // yearLabel
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 188);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 14;
            yearLabel.Text = "&Year:";
            // yearHintTextBox
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(105, 185);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 15;
            // G11_1_BookBasicFormatSourceView
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(authorSurnameLabel);
            this.Controls.Add(this.authorSurnameHintTextBox);
            this.Controls.Add(authorForenamesLabel);
            this.Controls.Add(this.authorForenamesHintTextBox);
            this.Controls.Add(authorCredentialsLabel);
            this.Controls.Add(this.authorCredentialsHintTextBox);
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
            this.LabelWidth = 105;
            this.Name = "G11_1_BookBasicFormatSourceView";
            this.Size = new System.Drawing.Size(207, 208);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
