/*
 * Builds a four-row entry panel on SourceView for this source type, binding each HintTextBox's
 * Text to a property of bindingSource's data member, with rows 26 pixels apart starting at y=3.
 */
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates {
	[ToolboxItem(false)]
	internal class G9_3_ManuscriptsNationalArchivesSourceView:SourceView {
		private System.ComponentModel.IContainer components;
		public G9_3_ManuscriptsNationalArchivesSourceView() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label seriesLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label subgroupTitleLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label recordGroupTitleLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label recordGroupNoLabel = new System.Windows.Forms.Label();
			this.seriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.subgroupTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.recordGroupTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.recordGroupNoHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seriesHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.subgroupTitleHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupTitleHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupNoHintTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G9_3_ManuscriptsNationalArchivesSource";
			// 
			// seriesLabel
			// 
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
			// subgroupTitleLabel
			// 
			subgroupTitleLabel.AutoSize = true;
			subgroupTitleLabel.Location = new System.Drawing.Point(3, 32);
			subgroupTitleLabel.Name = "subgroupTitleLabel";
			subgroupTitleLabel.Size = new System.Drawing.Size(75, 13);
			subgroupTitleLabel.TabIndex = 2;
			subgroupTitleLabel.Text = "Su&bgroup title:";
			// 
			// subgroupTitleHintTextBox
			// 
			this.subgroupTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SubgroupTitle", true));
			this.subgroupTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.subgroupTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.subgroupTitleHintTextBox.HintText = null;
			this.subgroupTitleHintTextBox.LeaveOnEnter = true;
			this.subgroupTitleHintTextBox.Location = new System.Drawing.Point(122, 29);
			this.subgroupTitleHintTextBox.Name = "subgroupTitleHintTextBox";
			this.subgroupTitleHintTextBox.PopupEnabled = true;
			this.subgroupTitleHintTextBox.ResetTextOnEscape = true;
			this.subgroupTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.subgroupTitleHintTextBox.TabIndex = 3;
			// 
			// recordGroupTitleLabel
			// 
			recordGroupTitleLabel.AutoSize = true;
			recordGroupTitleLabel.Location = new System.Drawing.Point(3, 58);
			recordGroupTitleLabel.Name = "recordGroupTitleLabel";
			recordGroupTitleLabel.Size = new System.Drawing.Size(94, 13);
			recordGroupTitleLabel.TabIndex = 4;
			recordGroupTitleLabel.Text = "Recor&d group title:";
			// 
			// recordGroupTitleHintTextBox
			// 
			this.recordGroupTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupTitle", true));
			this.recordGroupTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.recordGroupTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordGroupTitleHintTextBox.HintText = null;
			this.recordGroupTitleHintTextBox.LeaveOnEnter = true;
			this.recordGroupTitleHintTextBox.Location = new System.Drawing.Point(122, 55);
			this.recordGroupTitleHintTextBox.Name = "recordGroupTitleHintTextBox";
			this.recordGroupTitleHintTextBox.PopupEnabled = true;
			this.recordGroupTitleHintTextBox.ResetTextOnEscape = true;
			this.recordGroupTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordGroupTitleHintTextBox.TabIndex = 5;
			// 
			// recordGroupNoLabel
			// 
			recordGroupNoLabel.AutoSize = true;
			recordGroupNoLabel.Location = new System.Drawing.Point(3, 84);
			recordGroupNoLabel.Name = "recordGroupNoLabel";
			recordGroupNoLabel.Size = new System.Drawing.Size(113, 13);
			recordGroupNoLabel.TabIndex = 6;
			recordGroupNoLabel.Text = "Record gro&up number:";
			// 
			// recordGroupNoHintTextBox
			// 
			this.recordGroupNoHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupNo", true));
			this.recordGroupNoHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.recordGroupNoHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordGroupNoHintTextBox.HintText = null;
			this.recordGroupNoHintTextBox.LeaveOnEnter = true;
			this.recordGroupNoHintTextBox.Location = new System.Drawing.Point(122, 81);
			this.recordGroupNoHintTextBox.Name = "recordGroupNoHintTextBox";
			this.recordGroupNoHintTextBox.PopupEnabled = true;
			this.recordGroupNoHintTextBox.ResetTextOnEscape = true;
			this.recordGroupNoHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordGroupNoHintTextBox.TabIndex = 7;
			// 
			// SourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(seriesLabel);
			this.Controls.Add(this.seriesHintTextBox);
			this.Controls.Add(subgroupTitleLabel);
			this.Controls.Add(this.subgroupTitleHintTextBox);
			this.Controls.Add(recordGroupTitleLabel);
			this.Controls.Add(this.recordGroupTitleHintTextBox);
			this.Controls.Add(recordGroupNoLabel);
			this.Controls.Add(this.recordGroupNoHintTextBox);
			this.LabelWidth = 122;
			this.Name = "G9_3_ManuscriptsNationalArchivesSourceView";
			this.Size = new System.Drawing.Size(224, 103);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seriesHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.subgroupTitleHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupTitleHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupNoHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// LabelWidth 122 equals these boxes' left edge at x=122.
		/// </summary>
		HintTextBox seriesHintTextBox;
		HintTextBox subgroupTitleHintTextBox;
		HintTextBox recordGroupTitleHintTextBox;
		HintTextBox recordGroupNoHintTextBox;
	}
}
