/*
 * Builds a SourceView of six rows, each a label and a HintTextBox. Each box's Text is bound
 * through the inherited bindingSource to one property of the G5_6_FHLGSUCopySource member. The
 * boxes sit 138 pixels in, matching LabelWidth.
 */
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates
{
	[ToolboxItem(false)]
	internal class G5_6_FHLGSUCopySourceView : SourceView
	{
		private System.ComponentModel.IContainer components;
		private HintTextBox churchAuthorHintTextBox;
		private HintTextBox churchLocationHintTextBox;
		private HintTextBox recordSeriesHintTextBox;
		private HintTextBox ownerRepositoryHintTextBox;
		private HintTextBox ownerRepositoryLocationHintTextBox;
		private HintTextBox filmIDHintTextBox;
		public G5_6_FHLGSUCopySourceView()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Disposes the container the boxes were built with, then the base view.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label churchAuthorLabel = new System.Windows.Forms.Label();
			this.churchAuthorHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label churchLocationLabel = new System.Windows.Forms.Label();
			this.churchLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label recordSeriesLabel = new System.Windows.Forms.Label();
			this.recordSeriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label ownerRepositoryLabel = new System.Windows.Forms.Label();
			this.ownerRepositoryHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label ownerRepositoryLocationLabel = new System.Windows.Forms.Label();
			this.ownerRepositoryLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label filmIDLabel = new System.Windows.Forms.Label();
			this.filmIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.churchAuthorHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.churchLocationHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ownerRepositoryHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ownerRepositoryLocationHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.filmIDHintTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G5_6_FHLGSUCopySource";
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
			this.churchAuthorHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchAuthor", true));
			this.churchAuthorHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.churchAuthorHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.churchAuthorHintTextBox.HintText = null;
			this.churchAuthorHintTextBox.LeaveOnEnter = true;
			this.churchAuthorHintTextBox.Location = new System.Drawing.Point(138, 3);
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
			this.churchLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchLocation", true));
			this.churchLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.churchLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.churchLocationHintTextBox.HintText = null;
			this.churchLocationHintTextBox.LeaveOnEnter = true;
			this.churchLocationHintTextBox.Location = new System.Drawing.Point(138, 29);
			this.churchLocationHintTextBox.Name = "churchLocationHintTextBox";
			this.churchLocationHintTextBox.PopupEnabled = true;
			this.churchLocationHintTextBox.ResetTextOnEscape = true;
			this.churchLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.churchLocationHintTextBox.TabIndex = 3;
			// 
			// recordSeriesLabel
			// 
			recordSeriesLabel.AutoSize = true;
			recordSeriesLabel.Location = new System.Drawing.Point(3, 58);
			recordSeriesLabel.Name = "recordSeriesLabel";
			recordSeriesLabel.Size = new System.Drawing.Size(75, 13);
			recordSeriesLabel.TabIndex = 4;
			recordSeriesLabel.Text = "Recor&d series:";
			// 
			// recordSeriesHintTextBox
			// 
			this.recordSeriesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordSeries", true));
			this.recordSeriesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.recordSeriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordSeriesHintTextBox.HintText = null;
			this.recordSeriesHintTextBox.LeaveOnEnter = true;
			this.recordSeriesHintTextBox.Location = new System.Drawing.Point(138, 55);
			this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
			this.recordSeriesHintTextBox.PopupEnabled = true;
			this.recordSeriesHintTextBox.ResetTextOnEscape = true;
			this.recordSeriesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordSeriesHintTextBox.TabIndex = 5;
			// 
			// ownerRepositoryLabel
			// 
			ownerRepositoryLabel.AutoSize = true;
			ownerRepositoryLabel.Location = new System.Drawing.Point(3, 84);
			ownerRepositoryLabel.Name = "ownerRepositoryLabel";
			ownerRepositoryLabel.Size = new System.Drawing.Size(91, 13);
			ownerRepositoryLabel.TabIndex = 6;
			ownerRepositoryLabel.Text = "O&wner/repository:";
			// 
			// ownerRepositoryHintTextBox
			// 
			this.ownerRepositoryHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerRepository", true));
			this.ownerRepositoryHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerRepositoryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.ownerRepositoryHintTextBox.HintText = null;
			this.ownerRepositoryHintTextBox.LeaveOnEnter = true;
			this.ownerRepositoryHintTextBox.Location = new System.Drawing.Point(138, 81);
			this.ownerRepositoryHintTextBox.Name = "ownerRepositoryHintTextBox";
			this.ownerRepositoryHintTextBox.PopupEnabled = true;
			this.ownerRepositoryHintTextBox.ResetTextOnEscape = true;
			this.ownerRepositoryHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.ownerRepositoryHintTextBox.TabIndex = 7;
			// 
			// ownerRepositoryLocationLabel
			// 
			ownerRepositoryLocationLabel.AutoSize = true;
			ownerRepositoryLocationLabel.Location = new System.Drawing.Point(3, 110);
			ownerRepositoryLocationLabel.Name = "ownerRepositoryLocationLabel";
			ownerRepositoryLocationLabel.Size = new System.Drawing.Size(129, 13);
			ownerRepositoryLocationLabel.TabIndex = 8;
			ownerRepositoryLocationLabel.Text = "Owner reposi&tory location:";
			// 
			// ownerRepositoryLocationHintTextBox
			// 
			this.ownerRepositoryLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "OwnerRepositoryLocation", true));
			this.ownerRepositoryLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerRepositoryLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.ownerRepositoryLocationHintTextBox.HintText = null;
			this.ownerRepositoryLocationHintTextBox.LeaveOnEnter = true;
			this.ownerRepositoryLocationHintTextBox.Location = new System.Drawing.Point(138, 107);
			this.ownerRepositoryLocationHintTextBox.Name = "ownerRepositoryLocationHintTextBox";
			this.ownerRepositoryLocationHintTextBox.PopupEnabled = true;
			this.ownerRepositoryLocationHintTextBox.ResetTextOnEscape = true;
			this.ownerRepositoryLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.ownerRepositoryLocationHintTextBox.TabIndex = 9;
			// 
			// filmIDLabel
			// 
			filmIDLabel.AutoSize = true;
			filmIDLabel.Location = new System.Drawing.Point(3, 136);
			filmIDLabel.Name = "filmIDLabel";
			filmIDLabel.Size = new System.Drawing.Size(42, 13);
			filmIDLabel.TabIndex = 10;
			filmIDLabel.Text = "&Film ID:";
			// 
			// filmIDHintTextBox
			// 
			this.filmIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FilmID", true));
			this.filmIDHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.filmIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.filmIDHintTextBox.HintText = null;
			this.filmIDHintTextBox.LeaveOnEnter = true;
			this.filmIDHintTextBox.Location = new System.Drawing.Point(138, 133);
			this.filmIDHintTextBox.Name = "filmIDHintTextBox";
			this.filmIDHintTextBox.PopupEnabled = true;
			this.filmIDHintTextBox.ResetTextOnEscape = true;
			this.filmIDHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.filmIDHintTextBox.TabIndex = 11;
			// 
			// G5_6_FHLGSUCopySourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(churchAuthorLabel);
			this.Controls.Add(this.churchAuthorHintTextBox);
			this.Controls.Add(churchLocationLabel);
			this.Controls.Add(this.churchLocationHintTextBox);
			this.Controls.Add(recordSeriesLabel);
			this.Controls.Add(this.recordSeriesHintTextBox);
			this.Controls.Add(ownerRepositoryLabel);
			this.Controls.Add(this.ownerRepositoryHintTextBox);
			this.Controls.Add(ownerRepositoryLocationLabel);
			this.Controls.Add(this.ownerRepositoryLocationHintTextBox);
			this.Controls.Add(filmIDLabel);
			this.Controls.Add(this.filmIDHintTextBox);
			this.LabelWidth = 138;
			this.Name = "G5_6_FHLGSUCopySourceView";
			this.Size = new System.Drawing.Size(240, 155);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.churchAuthorHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.churchLocationHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ownerRepositoryHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ownerRepositoryLocationHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.filmIDHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
