namespace FTM.Sources.Views.Templates {
	partial class G5_3_NamedVolumeArchivedOffSiteSourceView {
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
			System.Windows.Forms.Binding recordBookHintTextBoxBinding;
			System.Windows.Forms.Binding collectionHintTextBoxBinding;
			this.churchAuthorHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.churchLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.recordBookHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label churchAuthorLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label churchLocationLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label recordBookLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.churchAuthorHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.churchLocationHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordBookHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.collectionHintTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G5_3_NamedVolumeArchivedOffSiteSource";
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
			// churchAuthorHintTextBox
			// 
			churchAuthorHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchAuthor", true);
			this.churchAuthorHintTextBox.DataBindings.Add(churchAuthorHintTextBoxBinding);
			this.churchAuthorHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.churchAuthorHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.churchAuthorHintTextBox.HintText = null;
			this.churchAuthorHintTextBox.LeaveOnEnter = true;
			this.churchAuthorHintTextBox.Location = new System.Drawing.Point(93, 3);
			this.churchAuthorHintTextBox.Name = "churchAuthorHintTextBox";
			this.churchAuthorHintTextBox.PopupEnabled = true;
			this.churchAuthorHintTextBox.ResetTextOnEscape = true;
			this.churchAuthorHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.churchAuthorHintTextBox.TabIndex = 1;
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
			// churchLocationHintTextBox
			// 
			churchLocationHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchLocation", true);
			this.churchLocationHintTextBox.DataBindings.Add(churchLocationHintTextBoxBinding);
			this.churchLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.churchLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.churchLocationHintTextBox.HintText = null;
			this.churchLocationHintTextBox.LeaveOnEnter = true;
			this.churchLocationHintTextBox.Location = new System.Drawing.Point(93, 29);
			this.churchLocationHintTextBox.Name = "churchLocationHintTextBox";
			this.churchLocationHintTextBox.PopupEnabled = true;
			this.churchLocationHintTextBox.ResetTextOnEscape = true;
			this.churchLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.churchLocationHintTextBox.TabIndex = 3;
			// 
			// recordBookLabel
			// 
			recordBookLabel.AutoSize = true;
			recordBookLabel.Location = new System.Drawing.Point(3, 58);
			recordBookLabel.Name = "recordBookLabel";
			recordBookLabel.Size = new System.Drawing.Size(72, 13);
			recordBookLabel.TabIndex = 4;
			recordBookLabel.Text = "Record &book:";
			// 
			// recordBookHintTextBox
			// 
			recordBookHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordBook", true);
			this.recordBookHintTextBox.DataBindings.Add(recordBookHintTextBoxBinding);
			this.recordBookHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.recordBookHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordBookHintTextBox.HintText = null;
			this.recordBookHintTextBox.LeaveOnEnter = true;
			this.recordBookHintTextBox.Location = new System.Drawing.Point(93, 55);
			this.recordBookHintTextBox.Name = "recordBookHintTextBox";
			this.recordBookHintTextBox.PopupEnabled = true;
			this.recordBookHintTextBox.ResetTextOnEscape = true;
			this.recordBookHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordBookHintTextBox.TabIndex = 5;
			// 
			// collectionLabel
			// 
			collectionLabel.AutoSize = true;
			collectionLabel.Location = new System.Drawing.Point(3, 84);
			collectionLabel.Name = "collectionLabel";
			collectionLabel.Size = new System.Drawing.Size(56, 13);
			collectionLabel.TabIndex = 6;
			collectionLabel.Text = "Collec&tion:";
			// 
			// collectionHintTextBox
			// 
			collectionHintTextBoxBinding = new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true);
			this.collectionHintTextBox.DataBindings.Add(collectionHintTextBoxBinding);
			this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.collectionHintTextBox.HintText = null;
			this.collectionHintTextBox.LeaveOnEnter = true;
			this.collectionHintTextBox.Location = new System.Drawing.Point(93, 81);
			this.collectionHintTextBox.Name = "collectionHintTextBox";
			this.collectionHintTextBox.PopupEnabled = true;
			this.collectionHintTextBox.ResetTextOnEscape = true;
			this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.collectionHintTextBox.TabIndex = 7;
			// 
			// G5_3_NamedVolumeArchivedOffSiteSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(churchAuthorLabel);
			this.Controls.Add(this.churchAuthorHintTextBox);
			this.Controls.Add(churchLocationLabel);
			this.Controls.Add(this.churchLocationHintTextBox);
			this.Controls.Add(recordBookLabel);
			this.Controls.Add(this.recordBookHintTextBox);
			this.Controls.Add(collectionLabel);
			this.Controls.Add(this.collectionHintTextBox);
			this.LabelWidth = 93;
			this.Name = "G5_3_NamedVolumeArchivedOffSiteSourceView";
			this.Size = new System.Drawing.Size(195, 103);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.churchAuthorHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.churchLocationHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordBookHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.collectionHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private FTM.Shared.Controls.HintTextBox churchAuthorHintTextBox;
		private FTM.Shared.Controls.HintTextBox churchLocationHintTextBox;
		private FTM.Shared.Controls.HintTextBox recordBookHintTextBox;
		private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
	}
}
