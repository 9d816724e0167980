namespace FTM.Sources.Views.Templates
{
    [System.ComponentModel.ToolboxItem(false)]
    partial class G10_2_BookChapterSourceView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.authorCredentialsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.authorOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.editorNameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.bookTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.subtitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.chapterTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.chapterPagesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label authorSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label20 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label30 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label40 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label50 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label60 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label70 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label80 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label90 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label chapterPagesLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G10_2_BookChapterSource";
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
            this.authorSurnameHintTextBox.ResetTextOnEscape = true;
            this.authorSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorSurnameHintTextBox.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 32);
            label1.Name = "authorForenamesLabel";
            label1.Size = new System.Drawing.Size(99, 13);
            label1.TabIndex = 2;
            label1.Text = "Author &forename(s):";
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
            this.authorForenamesHintTextBox.ResetTextOnEscape = true;
            this.authorForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorForenamesHintTextBox.TabIndex = 3;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(3, 58);
            label10.Name = "authorCredentialsLabel";
            label10.Size = new System.Drawing.Size(95, 13);
            label10.TabIndex = 4;
            label10.Text = "Author cre&dentials:";
            // 
            // authorCredentialsHintTextBox
            // 
            this.authorCredentialsHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorCredentials", true));
            this.authorCredentialsHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.authorCredentialsHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorCredentialsHintTextBox.HintText = null;
            this.authorCredentialsHintTextBox.LeaveOnEnter = true;
            this.authorCredentialsHintTextBox.Location = new System.Drawing.Point(108, 55);
            this.authorCredentialsHintTextBox.Name = "authorCredentialsHintTextBox";
            this.authorCredentialsHintTextBox.ResetTextOnEscape = true;
            this.authorCredentialsHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorCredentialsHintTextBox.TabIndex = 5;
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(3, 84);
            label20.Name = "authorOtherLabel";
            label20.Size = new System.Drawing.Size(80, 13);
            label20.TabIndex = 6;
            label20.Text = "Other a&uthor(s):";
            // 
            // authorOtherHintTextBox
            // 
            this.authorOtherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "AuthorOther", true));
            this.authorOtherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.authorOtherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.authorOtherHintTextBox.HintText = null;
            this.authorOtherHintTextBox.LeaveOnEnter = true;
            this.authorOtherHintTextBox.Location = new System.Drawing.Point(108, 81);
            this.authorOtherHintTextBox.Name = "authorOtherHintTextBox";
            this.authorOtherHintTextBox.ResetTextOnEscape = true;
            this.authorOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorOtherHintTextBox.TabIndex = 7;
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new System.Drawing.Point(3, 110);
            label30.Name = "editorNameLabel";
            label30.Size = new System.Drawing.Size(66, 13);
            label30.TabIndex = 8;
            label30.Text = "Editor name:";
            // 
            // editorNameHintTextBox
            // 
            this.editorNameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "EditorName", true));
            this.editorNameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.editorNameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.editorNameHintTextBox.HintText = null;
            this.editorNameHintTextBox.LeaveOnEnter = true;
            this.editorNameHintTextBox.Location = new System.Drawing.Point(108, 107);
            this.editorNameHintTextBox.Name = "editorNameHintTextBox";
            this.editorNameHintTextBox.ResetTextOnEscape = true;
            this.editorNameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.editorNameHintTextBox.TabIndex = 9;
            // 
            // label40
            // 
            label40.AutoSize = true;
            label40.Location = new System.Drawing.Point(3, 136);
            label40.Name = "bookTitleLabel";
            label40.Size = new System.Drawing.Size(54, 13);
            label40.TabIndex = 10;
            label40.Text = "&Book title:";
            // 
            // bookTitleHintTextBox
            // 
            this.bookTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "BookTitle", true));
            this.bookTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.bookTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.bookTitleHintTextBox.HintText = null;
            this.bookTitleHintTextBox.LeaveOnEnter = true;
            this.bookTitleHintTextBox.Location = new System.Drawing.Point(108, 133);
            this.bookTitleHintTextBox.Name = "bookTitleHintTextBox";
            this.bookTitleHintTextBox.ResetTextOnEscape = true;
            this.bookTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.bookTitleHintTextBox.TabIndex = 11;
            // 
            // label50
            // 
            label50.AutoSize = true;
            label50.Location = new System.Drawing.Point(3, 162);
            label50.Name = "subtitleLabel";
            label50.Size = new System.Drawing.Size(45, 13);
            label50.TabIndex = 12;
            label50.Text = "Sub&title:";
            // 
            // subtitleHintTextBox
            // 
            this.subtitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Subtitle", true));
            this.subtitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.subtitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.subtitleHintTextBox.HintText = null;
            this.subtitleHintTextBox.LeaveOnEnter = true;
            this.subtitleHintTextBox.Location = new System.Drawing.Point(108, 159);
            this.subtitleHintTextBox.Name = "subtitleHintTextBox";
            this.subtitleHintTextBox.ResetTextOnEscape = true;
            this.subtitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.subtitleHintTextBox.TabIndex = 13;
            // 
            // label60
            // 
            label60.AutoSize = true;
            label60.Location = new System.Drawing.Point(3, 188);
            label60.Name = "chapterTitleLabel";
            label60.Size = new System.Drawing.Size(66, 13);
            label60.TabIndex = 14;
            label60.Text = "Chapter tit&le:";
            // 
            // chapterTitleHintTextBox
            // 
            this.chapterTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ChapterTitle", true));
            this.chapterTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chapterTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.chapterTitleHintTextBox.HintText = null;
            this.chapterTitleHintTextBox.LeaveOnEnter = true;
            this.chapterTitleHintTextBox.Location = new System.Drawing.Point(108, 185);
            this.chapterTitleHintTextBox.Name = "chapterTitleHintTextBox";
            this.chapterTitleHintTextBox.ResetTextOnEscape = true;
            this.chapterTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.chapterTitleHintTextBox.TabIndex = 15;
            // 
            // label70
            // 
            label70.AutoSize = true;
            label70.Location = new System.Drawing.Point(3, 214);
            label70.Name = "publisherLabel";
            label70.Size = new System.Drawing.Size(53, 13);
            label70.TabIndex = 16;
            label70.Text = "&Publisher:";
            // 
            // publisherHintTextBox
            // 
            this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
            this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintText = null;
            this.publisherHintTextBox.LeaveOnEnter = true;
            this.publisherHintTextBox.Location = new System.Drawing.Point(108, 211);
            this.publisherHintTextBox.Name = "publisherHintTextBox";
            this.publisherHintTextBox.ResetTextOnEscape = true;
            this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publisherHintTextBox.TabIndex = 17;
            // 
            // label80
            // 
            label80.AutoSize = true;
            label80.Location = new System.Drawing.Point(3, 240);
            label80.Name = "publicationPlaceLabel";
            label80.Size = new System.Drawing.Size(91, 13);
            label80.TabIndex = 18;
            label80.Text = "Publication place:";
            // 
            // publicationPlaceHintTextBox
            // 
            this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
            this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintText = null;
            this.publicationPlaceHintTextBox.LeaveOnEnter = true;
            this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(108, 237);
            this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
            this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
            this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationPlaceHintTextBox.TabIndex = 19;
            // 
            // label90
            // 
            label90.AutoSize = true;
            label90.Location = new System.Drawing.Point(3, 266);
            label90.Name = "yearLabel";
            label90.Size = new System.Drawing.Size(32, 13);
            label90.TabIndex = 20;
            label90.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(108, 263);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 21;
            // 
            // chapterPagesLabel
            // 
            chapterPagesLabel.AutoSize = true;
            chapterPagesLabel.Location = new System.Drawing.Point(3, 292);
            chapterPagesLabel.Name = "chapterPagesLabel";
            chapterPagesLabel.Size = new System.Drawing.Size(79, 13);
            chapterPagesLabel.TabIndex = 22;
            chapterPagesLabel.Text = "Chapter pages:";
            // 
            // chapterPagesHintTextBox
            // 
            this.chapterPagesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ChapterPages", true));
            this.chapterPagesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chapterPagesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.chapterPagesHintTextBox.HintText = null;
            this.chapterPagesHintTextBox.LeaveOnEnter = true;
            this.chapterPagesHintTextBox.Location = new System.Drawing.Point(108, 289);
            this.chapterPagesHintTextBox.Name = "chapterPagesHintTextBox";
            this.chapterPagesHintTextBox.ResetTextOnEscape = true;
            this.chapterPagesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.chapterPagesHintTextBox.TabIndex = 23;
            // 
            // G10_2_BookChapterSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(authorSurnameLabel);
            this.Controls.Add(this.authorSurnameHintTextBox);
            this.Controls.Add(label1);
            this.Controls.Add(this.authorForenamesHintTextBox);
            this.Controls.Add(label10);
            this.Controls.Add(this.authorCredentialsHintTextBox);
            this.Controls.Add(label20);
            this.Controls.Add(this.authorOtherHintTextBox);
            this.Controls.Add(label30);
            this.Controls.Add(this.editorNameHintTextBox);
            this.Controls.Add(label40);
            this.Controls.Add(this.bookTitleHintTextBox);
            this.Controls.Add(label50);
            this.Controls.Add(this.subtitleHintTextBox);
            this.Controls.Add(label60);
            this.Controls.Add(this.chapterTitleHintTextBox);
            this.Controls.Add(label70);
            this.Controls.Add(this.publisherHintTextBox);
            this.Controls.Add(label80);
            this.Controls.Add(this.publicationPlaceHintTextBox);
            this.Controls.Add(label90);
            this.Controls.Add(this.yearHintTextBox);
            this.Controls.Add(chapterPagesLabel);
            this.Controls.Add(this.chapterPagesHintTextBox);
            this.LabelWidth = 108;
            this.Name = "G10_2_BookChapterSourceView";
            this.Size = new System.Drawing.Size(212, 313);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Shared.Controls.HintTextBox authorSurnameHintTextBox;
        private Shared.Controls.HintTextBox authorForenamesHintTextBox;
        private Shared.Controls.HintTextBox authorCredentialsHintTextBox;
        private Shared.Controls.HintTextBox authorOtherHintTextBox;
        private Shared.Controls.HintTextBox editorNameHintTextBox;
        private Shared.Controls.HintTextBox bookTitleHintTextBox;
        private Shared.Controls.HintTextBox subtitleHintTextBox;
        private Shared.Controls.HintTextBox chapterTitleHintTextBox;
        private Shared.Controls.HintTextBox publisherHintTextBox;
        private Shared.Controls.HintTextBox publicationPlaceHintTextBox;
        private Shared.Controls.HintTextBox yearHintTextBox;
        private Shared.Controls.HintTextBox chapterPagesHintTextBox;
    }
}
