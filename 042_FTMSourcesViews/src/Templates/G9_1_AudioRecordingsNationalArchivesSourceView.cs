/*
 * Shows four labelled hint text boxes bound through the inherited bindingSource to Series,
 * RecordGroupTitle, RecordGroupNo and NARALocation.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class G9_1_AudioRecordingsNationalArchivesSourceView : SourceView
	{
		private System.ComponentModel.IContainer components;
		private FTM.Shared.Controls.HintTextBox seriesHintTextBox;
		private FTM.Shared.Controls.HintTextBox recordGroupTitleHintTextBox;
		private FTM.Shared.Controls.HintTextBox recordGroupNoHintTextBox;
		private FTM.Shared.Controls.HintTextBox nARALocationHintTextBox;

		public G9_1_AudioRecordingsNationalArchivesSourceView()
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
		/// Rows are 26 pixels apart, with text boxes at y 3, 29, 55 and 81. The control's height of
		/// 103 leaves room for the last 20-pixel box, which ends at 101, so a new row would need 26
		/// more.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.seriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.recordGroupTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.recordGroupNoHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.nARALocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label seriesLabel;
			System.Windows.Forms.Label recordGroupTitleLabel;
			System.Windows.Forms.Label recordGroupNoLabel;
			System.Windows.Forms.Label nARALocationLabel;
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seriesHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupTitleHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupNoHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nARALocationHintTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G9_1_AudioRecordingsNationalArchivesSource";
			// 
			// seriesLabel
			// 
			seriesLabel = new System.Windows.Forms.Label();
			seriesLabel.AutoSize = true;
			seriesLabel.Location = new System.Drawing.Point(3, 6);
			seriesLabel.Name = "seriesLabel";
			seriesLabel.Size = new System.Drawing.Size(39, 13);
			seriesLabel.TabIndex = 0;
			seriesLabel.Text = "Ser&ies:";
			// 
			// seriesHintTextBox
			// 
			this.seriesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Series", true));
			this.seriesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.seriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.seriesHintTextBox.HintText = null;
			this.seriesHintTextBox.LeaveOnEnter = true;
			this.seriesHintTextBox.Location = new System.Drawing.Point(122, 3);
			this.seriesHintTextBox.Name = "seriesHintTextBox";
			this.seriesHintTextBox.PopupEnabled = true;
			this.seriesHintTextBox.ResetTextOnEscape = true;
			this.seriesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.seriesHintTextBox.TabIndex = 1;
			// 
			// recordGroupTitleLabel
			// 
			recordGroupTitleLabel = new System.Windows.Forms.Label();
			recordGroupTitleLabel.AutoSize = true;
			recordGroupTitleLabel.Location = new System.Drawing.Point(3, 32);
			recordGroupTitleLabel.Name = "recordGroupTitleLabel";
			recordGroupTitleLabel.Size = new System.Drawing.Size(94, 13);
			recordGroupTitleLabel.TabIndex = 2;
			recordGroupTitleLabel.Text = "Record group &title:";
			// 
			// recordGroupTitleHintTextBox
			// 
			this.recordGroupTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupTitle", true));
			this.recordGroupTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.recordGroupTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordGroupTitleHintTextBox.HintText = null;
			this.recordGroupTitleHintTextBox.LeaveOnEnter = true;
			this.recordGroupTitleHintTextBox.Location = new System.Drawing.Point(122, 29);
			this.recordGroupTitleHintTextBox.Name = "recordGroupTitleHintTextBox";
			this.recordGroupTitleHintTextBox.PopupEnabled = true;
			this.recordGroupTitleHintTextBox.ResetTextOnEscape = true;
			this.recordGroupTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordGroupTitleHintTextBox.TabIndex = 3;
			// 
			// recordGroupNoLabel
			// 
			recordGroupNoLabel = new System.Windows.Forms.Label();
			recordGroupNoLabel.AutoSize = true;
			recordGroupNoLabel.Location = new System.Drawing.Point(3, 58);
			recordGroupNoLabel.Name = "recordGroupNoLabel";
			recordGroupNoLabel.Size = new System.Drawing.Size(113, 13);
			recordGroupNoLabel.TabIndex = 4;
			recordGroupNoLabel.Text = "Record gro&up number:";
			// 
			// recordGroupNoHintTextBox
			// 
			this.recordGroupNoHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupNo", true));
			this.recordGroupNoHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.recordGroupNoHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordGroupNoHintTextBox.HintText = null;
			this.recordGroupNoHintTextBox.LeaveOnEnter = true;
			this.recordGroupNoHintTextBox.Location = new System.Drawing.Point(122, 55);
			this.recordGroupNoHintTextBox.Name = "recordGroupNoHintTextBox";
			this.recordGroupNoHintTextBox.PopupEnabled = true;
			this.recordGroupNoHintTextBox.ResetTextOnEscape = true;
			this.recordGroupNoHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordGroupNoHintTextBox.TabIndex = 5;
			// 
			// nARALocationLabel
			// 
			nARALocationLabel = new System.Windows.Forms.Label();
			nARALocationLabel.AutoSize = true;
			nARALocationLabel.Location = new System.Drawing.Point(3, 84);
			nARALocationLabel.Name = "nARALocationLabel";
			nARALocationLabel.Size = new System.Drawing.Size(80, 13);
			nARALocationLabel.TabIndex = 6;
			nARALocationLabel.Text = "NARA &location:";
			// 
			// nARALocationHintTextBox
			// 
			this.nARALocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NARALocation", true));
			this.nARALocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.nARALocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.nARALocationHintTextBox.HintText = null;
			this.nARALocationHintTextBox.LeaveOnEnter = true;
			this.nARALocationHintTextBox.Location = new System.Drawing.Point(122, 81);
			this.nARALocationHintTextBox.Name = "nARALocationHintTextBox";
			this.nARALocationHintTextBox.PopupEnabled = true;
			this.nARALocationHintTextBox.ResetTextOnEscape = true;
			this.nARALocationHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.nARALocationHintTextBox.TabIndex = 7;
			// 
			// G9_1_AudioRecordingsNationalArchivesSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(seriesLabel);
			this.Controls.Add(this.seriesHintTextBox);
			this.Controls.Add(recordGroupTitleLabel);
			this.Controls.Add(this.recordGroupTitleHintTextBox);
			this.Controls.Add(recordGroupNoLabel);
			this.Controls.Add(this.recordGroupNoHintTextBox);
			this.Controls.Add(nARALocationLabel);
			this.Controls.Add(this.nARALocationHintTextBox);
			this.LabelWidth = 122;
			this.Name = "G9_1_AudioRecordingsNationalArchivesSourceView";
			this.Size = new System.Drawing.Size(224, 103);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seriesHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupTitleHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupNoHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nARALocationHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
