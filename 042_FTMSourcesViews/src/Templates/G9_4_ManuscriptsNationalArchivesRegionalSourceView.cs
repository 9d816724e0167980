/*
 * Builds a six-row entry panel on SourceView, binding each HintTextBox to a property of this
 * source type's data member, with labels at x=3 and boxes at x=122.
 */
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates {
	[ToolboxItem(false)]
	internal class G9_4_ManuscriptsNationalArchivesRegionalSourceView:SourceView {
		private System.ComponentModel.IContainer components;
		public G9_4_ManuscriptsNationalArchivesRegionalSourceView() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label subgroupTitleLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label seriesLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label recordGroupTitleLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label recordGroupNoLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label nARARegionLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label nARALocationLabel = new System.Windows.Forms.Label();
			this.subgroupTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.seriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.recordGroupTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.recordGroupNoHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.nARARegionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.nARALocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.subgroupTitleHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seriesHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupTitleHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupNoHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nARARegionHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nARALocationHintTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G9_4_ManuscriptsNationalArchivesRegionalSource";
			// 
			// subgroupTitleLabel
			// 
			subgroupTitleLabel.AutoSize = true;
			subgroupTitleLabel.Location = new System.Drawing.Point(3, 6);
			subgroupTitleLabel.Name = "subgroupTitleLabel";
			subgroupTitleLabel.Size = new System.Drawing.Size(75, 13);
			subgroupTitleLabel.TabIndex = 0;
			subgroupTitleLabel.Text = "Su&bgroup title:";
			// 
			// subgroupTitleHintTextBox
			// 
			this.subgroupTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SubgroupTitle", true));
			this.subgroupTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.subgroupTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.subgroupTitleHintTextBox.HintText = null;
			this.subgroupTitleHintTextBox.LeaveOnEnter = true;
			this.subgroupTitleHintTextBox.Location = new System.Drawing.Point(122, 3);
			this.subgroupTitleHintTextBox.Name = "subgroupTitleHintTextBox";
			this.subgroupTitleHintTextBox.PopupEnabled = true;
			this.subgroupTitleHintTextBox.ResetTextOnEscape = true;
			this.subgroupTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.subgroupTitleHintTextBox.TabIndex = 1;
			// 
			// seriesLabel
			// 
			seriesLabel.AutoSize = true;
			seriesLabel.Location = new System.Drawing.Point(3, 32);
			seriesLabel.Name = "seriesLabel";
			seriesLabel.Size = new System.Drawing.Size(39, 13);
			seriesLabel.TabIndex = 2;
			seriesLabel.Text = "Ser&ies:";
			// 
			// seriesHintTextBox
			// 
			this.seriesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Series", true));
			this.seriesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.seriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.seriesHintTextBox.HintText = null;
			this.seriesHintTextBox.LeaveOnEnter = true;
			this.seriesHintTextBox.Location = new System.Drawing.Point(122, 29);
			this.seriesHintTextBox.Name = "seriesHintTextBox";
			this.seriesHintTextBox.PopupEnabled = true;
			this.seriesHintTextBox.ResetTextOnEscape = true;
			this.seriesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.seriesHintTextBox.TabIndex = 3;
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
			// nARARegionLabel
			// 
			nARARegionLabel.AutoSize = true;
			nARARegionLabel.Location = new System.Drawing.Point(3, 110);
			nARARegionLabel.Name = "nARARegionLabel";
			nARARegionLabel.Size = new System.Drawing.Size(72, 13);
			nARARegionLabel.TabIndex = 8;
			nARARegionLabel.Text = "N&ARA region:";
			// 
			// nARARegionHintTextBox
			// 
			this.nARARegionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NARARegion", true));
			this.nARARegionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.nARARegionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.nARARegionHintTextBox.HintText = null;
			this.nARARegionHintTextBox.LeaveOnEnter = true;
			this.nARARegionHintTextBox.Location = new System.Drawing.Point(122, 107);
			this.nARARegionHintTextBox.Name = "nARARegionHintTextBox";
			this.nARARegionHintTextBox.PopupEnabled = true;
			this.nARARegionHintTextBox.ResetTextOnEscape = true;
			this.nARARegionHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.nARARegionHintTextBox.TabIndex = 9;
			// 
			// nARALocationLabel
			// 
			nARALocationLabel.AutoSize = true;
			nARALocationLabel.Location = new System.Drawing.Point(3, 136);
			nARALocationLabel.Name = "nARALocationLabel";
			nARALocationLabel.Size = new System.Drawing.Size(80, 13);
			nARALocationLabel.TabIndex = 10;
			nARALocationLabel.Text = "NARA &location:";
			// 
			// nARALocationHintTextBox
			// 
			this.nARALocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NARALocation", true));
			this.nARALocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.nARALocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.nARALocationHintTextBox.HintText = null;
			this.nARALocationHintTextBox.LeaveOnEnter = true;
			this.nARALocationHintTextBox.Location = new System.Drawing.Point(122, 133);
			this.nARALocationHintTextBox.Name = "nARALocationHintTextBox";
			this.nARALocationHintTextBox.PopupEnabled = true;
			this.nARALocationHintTextBox.ResetTextOnEscape = true;
			this.nARALocationHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.nARALocationHintTextBox.TabIndex = 11;
			// 
			// SourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(subgroupTitleLabel);
			this.Controls.Add(this.subgroupTitleHintTextBox);
			this.Controls.Add(seriesLabel);
			this.Controls.Add(this.seriesHintTextBox);
			this.Controls.Add(recordGroupTitleLabel);
			this.Controls.Add(this.recordGroupTitleHintTextBox);
			this.Controls.Add(recordGroupNoLabel);
			this.Controls.Add(this.recordGroupNoHintTextBox);
			this.Controls.Add(nARARegionLabel);
			this.Controls.Add(this.nARARegionHintTextBox);
			this.Controls.Add(nARALocationLabel);
			this.Controls.Add(this.nARALocationHintTextBox);
			this.LabelWidth = 122;
			this.Name = "G9_4_ManuscriptsNationalArchivesRegionalSourceView";
			this.Size = new System.Drawing.Size(224, 155);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.subgroupTitleHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seriesHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupTitleHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordGroupNoHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nARARegionHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nARALocationHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Rows step 26 pixels from y=3, so the last box ends at 133+20=153, inside the panel's
		/// 155-pixel height.
		/// </summary>
		HintTextBox subgroupTitleHintTextBox;
		HintTextBox seriesHintTextBox;
		HintTextBox recordGroupTitleHintTextBox;
		HintTextBox recordGroupNoHintTextBox;
		HintTextBox nARARegionHintTextBox;
		HintTextBox nARALocationHintTextBox;
	}
}
