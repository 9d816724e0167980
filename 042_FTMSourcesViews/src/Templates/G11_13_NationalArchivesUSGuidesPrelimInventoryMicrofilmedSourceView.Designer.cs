namespace FTM.Sources.Views.Templates
{
    [System.ComponentModel.ToolboxItem(false)]
    internal class G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSourceView : SourceView
    {
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox authorSurnameHintTextBox;
        private FTM.Shared.Controls.HintTextBox authorForenamesHintTextBox;
        private FTM.Shared.Controls.HintTextBox authorOtherHintTextBox;
        private FTM.Shared.Controls.HintTextBox bookTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox seriesIDHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;

        public G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSourceView()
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
            this.authorOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.bookTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.seriesIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label authorSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorOtherLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label bookTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label seriesIDLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // bindingSource
            this.bindingSource.DataMember = "G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSource";
            // authorSurnameLabel
            authorSurnameLabel.AutoSize = true;
            authorSurnameLabel.Location = new System.Drawing.Point(3, 6);
            authorSurnameLabel.Name = "authorSurnameLabel";
            authorSurnameLabel.Size = new System.Drawing.Size(84, 13);
            authorSurnameLabel.TabIndex = 0;
            authorSurnameLabel.Text = "&Author surname:";
            // authorSurnameHintTextBox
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
            // authorForenamesLabel
            authorForenamesLabel.AutoSize = true;
            authorForenamesLabel.Location = new System.Drawing.Point(3, 32);
            authorForenamesLabel.Name = "authorForenamesLabel";
            authorForenamesLabel.Size = new System.Drawing.Size(99, 13);
            authorForenamesLabel.TabIndex = 2;
            authorForenamesLabel.Text = "Author &forename(s):";
            // authorForenamesHintTextBox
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
            // authorOtherLabel
            authorOtherLabel.AutoSize = true;
            authorOtherLabel.Location = new System.Drawing.Point(3, 58);
            authorOtherLabel.Name = "authorOtherLabel";
            authorOtherLabel.Size = new System.Drawing.Size(80, 13);
            authorOtherLabel.TabIndex = 4;
            authorOtherLabel.Text = "Other a&uthor(s):";
            // authorOtherHintTextBox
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
            // bookTitleLabel
            bookTitleLabel.AutoSize = true;
            bookTitleLabel.Location = new System.Drawing.Point(3, 84);
            bookTitleLabel.Name = "bookTitleLabel";
            bookTitleLabel.Size = new System.Drawing.Size(54, 13);
            bookTitleLabel.TabIndex = 6;
            bookTitleLabel.Text = "&Book title:";
            // bookTitleHintTextBox
            this.bookTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "BookTitle", true));
            this.bookTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.bookTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.bookTitleHintTextBox.HintText = null;
            this.bookTitleHintTextBox.LeaveOnEnter = true;
            this.bookTitleHintTextBox.Location = new System.Drawing.Point(108, 81);
            this.bookTitleHintTextBox.Name = "bookTitleHintTextBox";
            this.bookTitleHintTextBox.PopupEnabled = true;
            this.bookTitleHintTextBox.ResetTextOnEscape = true;
            this.bookTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.bookTitleHintTextBox.TabIndex = 7;
            // seriesIDLabel
            seriesIDLabel.AutoSize = true;
            seriesIDLabel.Location = new System.Drawing.Point(3, 110);
            seriesIDLabel.Name = "seriesIDLabel";
            seriesIDLabel.Size = new System.Drawing.Size(53, 13);
            seriesIDLabel.TabIndex = 8;
            seriesIDLabel.Text = "Series &ID:";
            // seriesIDHintTextBox
            this.seriesIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesID", true));
            this.seriesIDHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.seriesIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.seriesIDHintTextBox.HintText = null;
            this.seriesIDHintTextBox.LeaveOnEnter = true;
            this.seriesIDHintTextBox.Location = new System.Drawing.Point(108, 107);
            this.seriesIDHintTextBox.Name = "seriesIDHintTextBox";
            this.seriesIDHintTextBox.PopupEnabled = true;
            this.seriesIDHintTextBox.ResetTextOnEscape = true;
            this.seriesIDHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.seriesIDHintTextBox.TabIndex = 9;
            // yearLabel
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 136);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 10;
            yearLabel.Text = "&Year:";
            // yearHintTextBox
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(108, 133);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.PopupEnabled = true;
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 11;
            // G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSourceView
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(authorSurnameLabel);
            this.Controls.Add(this.authorSurnameHintTextBox);
            this.Controls.Add(authorForenamesLabel);
            this.Controls.Add(this.authorForenamesHintTextBox);
            this.Controls.Add(authorOtherLabel);
            this.Controls.Add(this.authorOtherHintTextBox);
            this.Controls.Add(bookTitleLabel);
            this.Controls.Add(this.bookTitleHintTextBox);
            this.Controls.Add(seriesIDLabel);
            this.Controls.Add(this.seriesIDHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 108;
            this.Name = "G11_13_NationalArchivesUSGuidesPrelimInventoryMicrofilmedSourceView";
            this.Size = new System.Drawing.Size(212, 157);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
