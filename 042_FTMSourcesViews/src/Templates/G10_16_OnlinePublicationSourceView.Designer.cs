namespace FTM.Sources.Views.Templates
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.Practices.CompositeUI.SmartParts;

	using FTM.Shared.Controls;

	[ToolboxItem(false)]
	partial class G10_16_OnlinePublicationSourceView
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
			System.Windows.Forms.Label authorSurnameLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label authorForenamesLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label authorCredentialsLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label authorOtherLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label originalPublicationYearLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label newFormatLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label websiteTitleLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label uRLLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
			this.authorSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.authorForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.authorCredentialsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.authorOtherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.titleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.originalPublicationYearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.newFormatHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G10_16_OnlinePublicationSource";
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
			this.authorSurnameHintTextBox.Location = new System.Drawing.Point(131, 3);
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
			this.authorForenamesHintTextBox.Location = new System.Drawing.Point(131, 29);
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
			this.authorCredentialsHintTextBox.Location = new System.Drawing.Point(131, 55);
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
			this.authorOtherHintTextBox.Location = new System.Drawing.Point(131, 81);
			this.authorOtherHintTextBox.Name = "authorOtherHintTextBox";
			this.authorOtherHintTextBox.ResetTextOnEscape = true;
			this.authorOtherHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.authorOtherHintTextBox.TabIndex = 7;
			// 
			// titleLabel
			// 
			titleLabel.AutoSize = true;
			titleLabel.Location = new System.Drawing.Point(3, 110);
			titleLabel.Name = "titleLabel";
			titleLabel.Size = new System.Drawing.Size(30, 13);
			titleLabel.TabIndex = 8;
			titleLabel.Text = "&Title:";
			// 
			// titleHintTextBox
			// 
			this.titleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Title", true));
			this.titleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.titleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.titleHintTextBox.HintText = null;
			this.titleHintTextBox.LeaveOnEnter = true;
			this.titleHintTextBox.Location = new System.Drawing.Point(131, 107);
			this.titleHintTextBox.Name = "titleHintTextBox";
			this.titleHintTextBox.ResetTextOnEscape = true;
			this.titleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.titleHintTextBox.TabIndex = 9;
			// 
			// originalPublicationYearLabel
			// 
			originalPublicationYearLabel.AutoSize = true;
			originalPublicationYearLabel.Location = new System.Drawing.Point(3, 136);
			originalPublicationYearLabel.Name = "originalPublicationYearLabel";
			originalPublicationYearLabel.Size = new System.Drawing.Size(122, 13);
			originalPublicationYearLabel.TabIndex = 10;
			originalPublicationYearLabel.Text = "Or&iginal publication year:";
			// 
			// originalPublicationYearHintTextBox
			// 
			this.originalPublicationYearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OriginalPublicationYear", true));
			this.originalPublicationYearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.originalPublicationYearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.originalPublicationYearHintTextBox.HintText = null;
			this.originalPublicationYearHintTextBox.LeaveOnEnter = true;
			this.originalPublicationYearHintTextBox.Location = new System.Drawing.Point(131, 133);
			this.originalPublicationYearHintTextBox.Name = "originalPublicationYearHintTextBox";
			this.originalPublicationYearHintTextBox.ResetTextOnEscape = true;
			this.originalPublicationYearHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.originalPublicationYearHintTextBox.TabIndex = 11;
			// 
			// newFormatLabel
			// 
			newFormatLabel.AutoSize = true;
			newFormatLabel.Location = new System.Drawing.Point(3, 162);
			newFormatLabel.Name = "newFormatLabel";
			newFormatLabel.Size = new System.Drawing.Size(64, 13);
			newFormatLabel.TabIndex = 12;
			newFormatLabel.Text = "Ne&w format:";
			// 
			// newFormatHintTextBox
			// 
			this.newFormatHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NewFormat", true));
			this.newFormatHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.newFormatHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.newFormatHintTextBox.HintText = null;
			this.newFormatHintTextBox.LeaveOnEnter = true;
			this.newFormatHintTextBox.Location = new System.Drawing.Point(131, 159);
			this.newFormatHintTextBox.Name = "newFormatHintTextBox";
			this.newFormatHintTextBox.ResetTextOnEscape = true;
			this.newFormatHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.newFormatHintTextBox.TabIndex = 13;
			// 
			// websiteTitleLabel
			// 
			websiteTitleLabel.AutoSize = true;
			websiteTitleLabel.Location = new System.Drawing.Point(3, 188);
			websiteTitleLabel.Name = "websiteTitleLabel";
			websiteTitleLabel.Size = new System.Drawing.Size(68, 13);
			websiteTitleLabel.TabIndex = 14;
			websiteTitleLabel.Text = "We&bsite title:";
			// 
			// websiteTitleHintTextBox
			// 
			this.websiteTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true));
			this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.websiteTitleHintTextBox.HintText = null;
			this.websiteTitleHintTextBox.LeaveOnEnter = true;
			this.websiteTitleHintTextBox.Location = new System.Drawing.Point(131, 185);
			this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
			this.websiteTitleHintTextBox.ResetTextOnEscape = true;
			this.websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.websiteTitleHintTextBox.TabIndex = 15;
			// 
			// uRLLabel
			// 
			uRLLabel.AutoSize = true;
			uRLLabel.Location = new System.Drawing.Point(3, 214);
			uRLLabel.Name = "uRLLabel";
			uRLLabel.Size = new System.Drawing.Size(32, 13);
			uRLLabel.TabIndex = 16;
			uRLLabel.Text = "UR&L:";
			// 
			// uRLHintTextBox
			// 
			this.uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
			this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.uRLHintTextBox.HintText = null;
			this.uRLHintTextBox.LeaveOnEnter = true;
			this.uRLHintTextBox.Location = new System.Drawing.Point(131, 211);
			this.uRLHintTextBox.Name = "uRLHintTextBox";
			this.uRLHintTextBox.ResetTextOnEscape = true;
			this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.uRLHintTextBox.TabIndex = 17;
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
			this.yearHintTextBox.Location = new System.Drawing.Point(131, 237);
			this.yearHintTextBox.Name = "yearHintTextBox";
			this.yearHintTextBox.ResetTextOnEscape = true;
			this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.yearHintTextBox.TabIndex = 19;
			// 
			// G10_16_OnlinePublicationSourceView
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
			this.Controls.Add(titleLabel);
			this.Controls.Add(this.titleHintTextBox);
			this.Controls.Add(originalPublicationYearLabel);
			this.Controls.Add(this.originalPublicationYearHintTextBox);
			this.Controls.Add(newFormatLabel);
			this.Controls.Add(this.newFormatHintTextBox);
			this.Controls.Add(websiteTitleLabel);
			this.Controls.Add(this.websiteTitleHintTextBox);
			this.Controls.Add(uRLLabel);
			this.Controls.Add(this.uRLHintTextBox);
			this.Controls.Add(yearLabel);
			this.Controls.Add(this.yearHintTextBox);
			this.LabelWidth = 131;
			this.Name = "G10_16_OnlinePublicationSourceView";
			this.Size = new System.Drawing.Size(235, 261);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private HintTextBox authorSurnameHintTextBox;
		private HintTextBox authorForenamesHintTextBox;
		private HintTextBox authorCredentialsHintTextBox;
		private HintTextBox authorOtherHintTextBox;
		private HintTextBox titleHintTextBox;
		private HintTextBox originalPublicationYearHintTextBox;
		private HintTextBox newFormatHintTextBox;
		private HintTextBox websiteTitleHintTextBox;
		private HintTextBox uRLHintTextBox;
		private HintTextBox yearHintTextBox;
	}
}
