namespace FTM.Sources.Views.Templates {
	partial class G5_4_NumberedVolumeArchivedOffSiteSourceView {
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
			this.churchAuthorHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.churchLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.recordSeriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label churchAuthorLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label churchLocationLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label recordSeriesLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G5_4_NumberedVolumeArchivedOffSiteSource";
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
			// G5_4_NumberedVolumeArchivedOffSiteSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(churchAuthorLabel);
			this.Controls.Add(this.churchAuthorHintTextBox);
			this.Controls.Add(churchLocationLabel);
			this.Controls.Add(this.churchLocationHintTextBox);
			this.Controls.Add(recordSeriesLabel);
			this.Controls.Add(this.recordSeriesHintTextBox);
			this.LabelWidth = 97;
			this.Name = "G5_4_NumberedVolumeArchivedOffSiteSourceView";
			this.Size = new System.Drawing.Size(201, 79);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private FTM.Shared.Controls.HintTextBox churchAuthorHintTextBox;
		private FTM.Shared.Controls.HintTextBox churchLocationHintTextBox;
		private FTM.Shared.Controls.HintTextBox recordSeriesHintTextBox;
	}
}
