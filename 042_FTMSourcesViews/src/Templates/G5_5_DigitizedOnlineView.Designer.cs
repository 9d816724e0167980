namespace FTM.Sources.Views.Templates {
	partial class G5_5_DigitizedOnlineView {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Binding churchAuthorHintTextBoxBinding;
			System.Windows.Forms.Binding churchLocationHintTextBoxBinding;
			System.Windows.Forms.Binding recordSeriesHintTextBoxBinding;
			System.Windows.Forms.Binding websiteTitleHintTextBoxBinding;
			System.Windows.Forms.Binding uRLHintTextBoxBinding;
			System.Windows.Forms.Binding yearHintTextBoxBinding;
			this.churchAuthorHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.churchLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.recordSeriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label churchAuthorLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label churchLocationLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label recordSeriesLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label websiteTitleLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label uRLLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G5_5_DigitizedOnline";
			// 
			// churchAuthorLabel
			// 
			churchAuthorLabel.AutoSize = true;
			churchAuthorLabel.Location = new System.Drawing.Point(3, 6);
			churchAuthorLabel.Name = "churchAuthorLabel";
			churchAuthorLabel.Size = new System.Drawing.Size(79, 13);
			churchAuthorLabel.TabIndex = 0;
			churchAuthorLabel.Text = "Church/&author:";
			// 
			// churchLocationLabel
			// 
			churchLocationLabel.AutoSize = true;
			churchLocationLabel.Location = new System.Drawing.Point(3, 32);
			churchLocationLabel.Name = "churchLocationLabel";
			churchLocationLabel.Size = new System.Drawing.Size(84, 13);
			churchLocationLabel.TabIndex = 2;
			churchLocationLabel.Text = "Church &location:";
			// 
			// recordSeriesLabel
			// 
			recordSeriesLabel.AutoSize = true;
			recordSeriesLabel.Location = new System.Drawing.Point(3, 58);
			recordSeriesLabel.Name = "recordSeriesLabel";
			recordSeriesLabel.Size = new System.Drawing.Size(75, 13);
			recordSeriesLabel.TabIndex = 4;
			recordSeriesLabel.Text = "Record ser&ies:";
			// 
			// websiteTitleLabel
			// 
			websiteTitleLabel.AutoSize = true;
			websiteTitleLabel.Location = new System.Drawing.Point(3, 84);
			websiteTitleLabel.Name = "websiteTitleLabel";
			websiteTitleLabel.Size = new System.Drawing.Size(68, 13);
			websiteTitleLabel.TabIndex = 6;
			websiteTitleLabel.Text = "&Website title:";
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
			// yearLabel
			// 
			yearLabel.AutoSize = true;
			yearLabel.Location = new System.Drawing.Point(3, 136);
			yearLabel.Name = "yearLabel";
			yearLabel.Size = new System.Drawing.Size(32, 13);
			yearLabel.TabIndex = 10;
			yearLabel.Text = "&Year:";
			// 
			// churchAuthorHintTextBox
			// 
			churchAuthorHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchAuthor", true);
			this.churchAuthorHintTextBox.DataBindings.Add(churchAuthorHintTextBoxBinding);
			this.churchAuthorHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.churchAuthorHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.churchAuthorHintTextBox.HintText = null;
			this.churchAuthorHintTextBox.LeaveOnEnter = true;
			this.churchAuthorHintTextBox.Location = new System.Drawing.Point(97, 3);
			this.churchAuthorHintTextBox.Name = "churchAuthorHintTextBox";
			this.churchAuthorHintTextBox.ResetTextOnEscape = true;
			this.churchAuthorHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.churchAuthorHintTextBox.TabIndex = 1;
			// 
			// churchLocationHintTextBox
			// 
			churchLocationHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchLocation", true);
			this.churchLocationHintTextBox.DataBindings.Add(churchLocationHintTextBoxBinding);
			this.churchLocationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.churchLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.churchLocationHintTextBox.HintText = null;
			this.churchLocationHintTextBox.LeaveOnEnter = true;
			this.churchLocationHintTextBox.Location = new System.Drawing.Point(97, 29);
			this.churchLocationHintTextBox.Name = "churchLocationHintTextBox";
			this.churchLocationHintTextBox.ResetTextOnEscape = true;
			this.churchLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.churchLocationHintTextBox.TabIndex = 3;
			// 
			// recordSeriesHintTextBox
			// 
			recordSeriesHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordSeries", true);
			this.recordSeriesHintTextBox.DataBindings.Add(recordSeriesHintTextBoxBinding);
			this.recordSeriesHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.recordSeriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordSeriesHintTextBox.HintText = null;
			this.recordSeriesHintTextBox.LeaveOnEnter = true;
			this.recordSeriesHintTextBox.Location = new System.Drawing.Point(97, 55);
			this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
			this.recordSeriesHintTextBox.ResetTextOnEscape = true;
			this.recordSeriesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordSeriesHintTextBox.TabIndex = 5;
			// 
			// websiteTitleHintTextBox
			// 
			websiteTitleHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true);
			this.websiteTitleHintTextBox.DataBindings.Add(websiteTitleHintTextBoxBinding);
			this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.websiteTitleHintTextBox.HintText = null;
			this.websiteTitleHintTextBox.LeaveOnEnter = true;
			this.websiteTitleHintTextBox.Location = new System.Drawing.Point(97, 81);
			this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
			this.websiteTitleHintTextBox.ResetTextOnEscape = true;
			this.websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.websiteTitleHintTextBox.TabIndex = 7;
			// 
			// uRLHintTextBox
			// 
			uRLHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true);
			this.uRLHintTextBox.DataBindings.Add(uRLHintTextBoxBinding);
			this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.uRLHintTextBox.HintText = null;
			this.uRLHintTextBox.LeaveOnEnter = true;
			this.uRLHintTextBox.Location = new System.Drawing.Point(97, 107);
			this.uRLHintTextBox.Name = "uRLHintTextBox";
			this.uRLHintTextBox.ResetTextOnEscape = true;
			this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.uRLHintTextBox.TabIndex = 9;
			// 
			// yearHintTextBox
			// 
			yearHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true);
			this.yearHintTextBox.DataBindings.Add(yearHintTextBoxBinding);
			this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.yearHintTextBox.HintText = null;
			this.yearHintTextBox.LeaveOnEnter = true;
			this.yearHintTextBox.Location = new System.Drawing.Point(97, 133);
			this.yearHintTextBox.Name = "yearHintTextBox";
			this.yearHintTextBox.ResetTextOnEscape = true;
			this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.yearHintTextBox.TabIndex = 11;
			// 
			// G5_5_DigitizedOnlineView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(churchAuthorLabel);
			this.Controls.Add(this.churchAuthorHintTextBox);
			this.Controls.Add(churchLocationLabel);
			this.Controls.Add(this.churchLocationHintTextBox);
			this.Controls.Add(recordSeriesLabel);
			this.Controls.Add(this.recordSeriesHintTextBox);
			this.Controls.Add(websiteTitleLabel);
			this.Controls.Add(this.websiteTitleHintTextBox);
			this.Controls.Add(uRLLabel);
			this.Controls.Add(this.uRLHintTextBox);
			this.Controls.Add(yearLabel);
			this.Controls.Add(this.yearHintTextBox);
			this.LabelWidth = 97;
			this.Name = "G5_5_DigitizedOnlineView";
			this.Size = new System.Drawing.Size(200, 156);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private FTM.Shared.Controls.HintTextBox churchAuthorHintTextBox;
		private FTM.Shared.Controls.HintTextBox churchLocationHintTextBox;
		private FTM.Shared.Controls.HintTextBox recordSeriesHintTextBox;
		private FTM.Shared.Controls.HintTextBox websiteTitleHintTextBox;
		private FTM.Shared.Controls.HintTextBox uRLHintTextBox;
		private FTM.Shared.Controls.HintTextBox yearHintTextBox;
	}
}
