using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates;

[System.ComponentModel.ToolboxItem(false)]
partial class G10_9_AudioBookSourceView
{
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	private HintTextBox authorSurnameHintTextBox;
	private HintTextBox authorForenamesHintTextBox;
	private HintTextBox authorCredentialsHintTextBox;
	private HintTextBox authorOtherHintTextBox;
	private HintTextBox mainTitleHintTextBox;
	private HintTextBox subtitleHintTextBox;
	private HintTextBox formatHintTextBox;
	private HintTextBox publisherHintTextBox;
	private HintTextBox publicationPlaceHintTextBox;
	private HintTextBox yearHintTextBox;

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
            this.authorSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.authorForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.authorCredentialsHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.authorOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.mainTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.subtitleHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.formatHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            System.Windows.Forms.Label authorSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorCredentialsLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label authorOtherLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label mainTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label subtitleLabel = new System.Windows.Forms.Label();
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
            this.bindingSource.DataMember = "G10_9_AudioBookSource";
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
            this.authorForenamesHintTextBox.ResetTextOnEscape = true;
            this.authorForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.authorForenamesHintTextBox.TabIndex = 3;
            // 
            // authorCredentialsLabel
            // 
            authorCredentialsLabel.AutoSize = true;
            authorCredentialsLabel.Location = new System.Drawing.Point(3, 58);
            authorCredentialsLabel.Name = "authorCredentialsLabel";
            authorCredentialsLabel.Size = new System.Drawing.Size(95, 13);
            authorCredentialsLabel.TabIndex = 4;
            authorCredentialsLabel.Text = "Author cre&dentials:";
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
            // authorOtherLabel
            // 
            authorOtherLabel.AutoSize = true;
            authorOtherLabel.Location = new System.Drawing.Point(3, 84);
            authorOtherLabel.Name = "authorOtherLabel";
            authorOtherLabel.Size = new System.Drawing.Size(80, 13);
            authorOtherLabel.TabIndex = 6;
            authorOtherLabel.Text = "Other a&uthor(s):";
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
            // mainTitleLabel
            // 
            mainTitleLabel.AutoSize = true;
            mainTitleLabel.Location = new System.Drawing.Point(3, 110);
            mainTitleLabel.Name = "mainTitleLabel";
            mainTitleLabel.Size = new System.Drawing.Size(52, 13);
            mainTitleLabel.TabIndex = 8;
            mainTitleLabel.Text = "Main tit&le:";
            // 
            // mainTitleHintTextBox
            // 
            this.mainTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "MainTitle", true));
            this.mainTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mainTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.mainTitleHintTextBox.HintText = null;
            this.mainTitleHintTextBox.LeaveOnEnter = true;
            this.mainTitleHintTextBox.Location = new System.Drawing.Point(108, 107);
            this.mainTitleHintTextBox.Name = "mainTitleHintTextBox";
            this.mainTitleHintTextBox.ResetTextOnEscape = true;
            this.mainTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.mainTitleHintTextBox.TabIndex = 9;
            // 
            // subtitleLabel
            // 
            subtitleLabel.AutoSize = true;
            subtitleLabel.Location = new System.Drawing.Point(3, 136);
            subtitleLabel.Name = "subtitleLabel";
            subtitleLabel.Size = new System.Drawing.Size(45, 13);
            subtitleLabel.TabIndex = 10;
            subtitleLabel.Text = "Su&btitle:";
            // 
            // subtitleHintTextBox
            // 
            this.subtitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Subtitle", true));
            this.subtitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.subtitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.subtitleHintTextBox.HintText = null;
            this.subtitleHintTextBox.LeaveOnEnter = true;
            this.subtitleHintTextBox.Location = new System.Drawing.Point(108, 133);
            this.subtitleHintTextBox.Name = "subtitleHintTextBox";
            this.subtitleHintTextBox.ResetTextOnEscape = true;
            this.subtitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.subtitleHintTextBox.TabIndex = 11;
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
            this.formatHintTextBox.Location = new System.Drawing.Point(108, 159);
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
            this.publisherHintTextBox.Location = new System.Drawing.Point(108, 185);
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
            publicationPlaceLabel.Text = "Publ&ication place:";
            // 
            // publicationPlaceHintTextBox
            // 
            this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
            this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintText = null;
            this.publicationPlaceHintTextBox.LeaveOnEnter = true;
            this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(108, 211);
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
            this.yearHintTextBox.Location = new System.Drawing.Point(108, 237);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 19;
            // 
            // G10_9_AudioBookSourceView
            // 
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
            this.Controls.Add(mainTitleLabel);
            this.Controls.Add(this.mainTitleHintTextBox);
            this.Controls.Add(subtitleLabel);
            this.Controls.Add(this.subtitleHintTextBox);
            this.Controls.Add(formatLabel);
            this.Controls.Add(this.formatHintTextBox);
            this.Controls.Add(publisherLabel);
            this.Controls.Add(this.publisherHintTextBox);
            this.Controls.Add(publicationPlaceLabel);
            this.Controls.Add(this.publicationPlaceHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 108;
            this.Name = "G10_9_AudioBookSourceView";
            this.Size = new System.Drawing.Size(212, 261);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

	}

	#endregion
}
