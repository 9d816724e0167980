/*
 * Shows three labelled hint text boxes whose Text is bound through the inherited bindingSource to
 * the DatabaseTitle, URL and Year members of the named data member.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class G9_17_NationalArchivesUSSourceView : SourceView
	{
		private System.ComponentModel.IContainer components;
		private FTM.Shared.Controls.HintTextBox databaseTitleHintTextBox;
		private FTM.Shared.Controls.HintTextBox uRLHintTextBox;
		private FTM.Shared.Controls.HintTextBox yearHintTextBox;

		public G9_17_NationalArchivesUSSourceView()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// LabelWidth is set to 83, the same x as every text box, so the label column ends where
		/// the boxes begin.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.databaseTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label databaseTitleLabel;
			System.Windows.Forms.Label uRLLabel;
			System.Windows.Forms.Label yearLabel;
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.databaseTitleHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uRLHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yearHintTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G9_17_NationalArchivesUSSource";
			// 
			// databaseTitleLabel
			// 
			databaseTitleLabel = new System.Windows.Forms.Label();
			databaseTitleLabel.AutoSize = true;
			databaseTitleLabel.Location = new System.Drawing.Point(3, 6);
			databaseTitleLabel.Name = "databaseTitleLabel";
			databaseTitleLabel.Size = new System.Drawing.Size(75, 13);
			databaseTitleLabel.TabIndex = 0;
			databaseTitleLabel.Text = "Database t&itle:";
			// 
			// databaseTitleHintTextBox
			// 
			this.databaseTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatabaseTitle", true));
			this.databaseTitleHintTextBox.FastFillLetterMinimum = 4;
			this.databaseTitleHintTextBox.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
			this.databaseTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.databaseTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.databaseTitleHintTextBox.HintText = null;
			this.databaseTitleHintTextBox.LeaveOnEnter = true;
			this.databaseTitleHintTextBox.Location = new System.Drawing.Point(83, 3);
			this.databaseTitleHintTextBox.Name = "databaseTitleHintTextBox";
			this.databaseTitleHintTextBox.PopupEnabled = true;
			this.databaseTitleHintTextBox.ResetTextOnEscape = true;
			this.databaseTitleHintTextBox.Size = new System.Drawing.Size(98, 20);
			this.databaseTitleHintTextBox.TabIndex = 1;
			// 
			// uRLLabel
			// 
			uRLLabel = new System.Windows.Forms.Label();
			uRLLabel.AutoSize = true;
			uRLLabel.Location = new System.Drawing.Point(3, 32);
			uRLLabel.Name = "uRLLabel";
			uRLLabel.Size = new System.Drawing.Size(32, 13);
			uRLLabel.TabIndex = 2;
			uRLLabel.Text = "&URL:";
			// 
			// uRLHintTextBox
			// 
			this.uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
			this.uRLHintTextBox.FastFillLetterMinimum = 4;
			this.uRLHintTextBox.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
			this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.uRLHintTextBox.HintText = null;
			this.uRLHintTextBox.LeaveOnEnter = true;
			this.uRLHintTextBox.Location = new System.Drawing.Point(83, 29);
			this.uRLHintTextBox.Name = "uRLHintTextBox";
			this.uRLHintTextBox.PopupEnabled = true;
			this.uRLHintTextBox.ResetTextOnEscape = true;
			this.uRLHintTextBox.Size = new System.Drawing.Size(98, 20);
			this.uRLHintTextBox.TabIndex = 3;
			// 
			// yearLabel
			// 
			yearLabel = new System.Windows.Forms.Label();
			yearLabel.AutoSize = true;
			yearLabel.Location = new System.Drawing.Point(3, 58);
			yearLabel.Name = "yearLabel";
			yearLabel.Size = new System.Drawing.Size(32, 13);
			yearLabel.TabIndex = 4;
			yearLabel.Text = "&Year:";
			// 
			// yearHintTextBox
			// 
			this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
			this.yearHintTextBox.FastFillLetterMinimum = 4;
			this.yearHintTextBox.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
			this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.yearHintTextBox.HintText = null;
			this.yearHintTextBox.LeaveOnEnter = true;
			this.yearHintTextBox.Location = new System.Drawing.Point(83, 55);
			this.yearHintTextBox.Name = "yearHintTextBox";
			this.yearHintTextBox.PopupEnabled = true;
			this.yearHintTextBox.ResetTextOnEscape = true;
			this.yearHintTextBox.Size = new System.Drawing.Size(98, 20);
			this.yearHintTextBox.TabIndex = 5;
			// 
			// G9_17_NationalArchivesUSSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(databaseTitleLabel);
			this.Controls.Add(this.databaseTitleHintTextBox);
			this.Controls.Add(uRLLabel);
			this.Controls.Add(this.uRLHintTextBox);
			this.Controls.Add(yearLabel);
			this.Controls.Add(this.yearHintTextBox);
			this.LabelWidth = 83;
			this.Name = "G9_17_NationalArchivesUSSourceView";
			this.Size = new System.Drawing.Size(182, 77);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.databaseTitleHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uRLHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yearHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
