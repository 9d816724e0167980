/*
 * Builds the same six-row SourceView layout, bound to the G5_7_LDSRecordsFHLSource member. The
 * fourth and fifth rows bind Repository and RepositoryLocation, and the shorter labels set the box
 * column to 109.
 */
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates
{
	[ToolboxItem(false)]
	internal class G5_7_LDSRecordsFHLSourceView : SourceView
	{
		private System.ComponentModel.IContainer components;
		private HintTextBox churchAuthorHintTextBox;
		private HintTextBox churchLocationHintTextBox;
		private HintTextBox recordSeriesHintTextBox;
		private HintTextBox repositoryHintTextBox;
		private HintTextBox repositoryLocationHintTextBox;
		private HintTextBox filmIDHintTextBox;
		public G5_7_LDSRecordsFHLSourceView()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Disposes the component container before the base view.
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
			System.Windows.Forms.Label repositoryLabel = new System.Windows.Forms.Label();
			this.repositoryHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label repositoryLocationLabel = new System.Windows.Forms.Label();
			this.repositoryLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label filmIDLabel = new System.Windows.Forms.Label();
			this.filmIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.churchAuthorHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.churchLocationHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryLocationHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.filmIDHintTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G5_7_LDSRecordsFHLSource";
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
			this.churchAuthorHintTextBox.Location = new System.Drawing.Point(109, 3);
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
			this.churchLocationHintTextBox.Location = new System.Drawing.Point(109, 29);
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
			this.recordSeriesHintTextBox.Location = new System.Drawing.Point(109, 55);
			this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
			this.recordSeriesHintTextBox.PopupEnabled = true;
			this.recordSeriesHintTextBox.ResetTextOnEscape = true;
			this.recordSeriesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordSeriesHintTextBox.TabIndex = 5;
			// 
			// repositoryLabel
			// 
			repositoryLabel.AutoSize = true;
			repositoryLabel.Location = new System.Drawing.Point(3, 84);
			repositoryLabel.Name = "repositoryLabel";
			repositoryLabel.Size = new System.Drawing.Size(60, 13);
			repositoryLabel.TabIndex = 6;
			repositoryLabel.Text = "Repos&itory:";
			// 
			// repositoryHintTextBox
			// 
			this.repositoryHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Repository", true));
			this.repositoryHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.repositoryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.repositoryHintTextBox.HintText = null;
			this.repositoryHintTextBox.LeaveOnEnter = true;
			this.repositoryHintTextBox.Location = new System.Drawing.Point(109, 81);
			this.repositoryHintTextBox.Name = "repositoryHintTextBox";
			this.repositoryHintTextBox.PopupEnabled = true;
			this.repositoryHintTextBox.ResetTextOnEscape = true;
			this.repositoryHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.repositoryHintTextBox.TabIndex = 7;
			// 
			// repositoryLocationLabel
			// 
			repositoryLocationLabel.AutoSize = true;
			repositoryLocationLabel.Location = new System.Drawing.Point(3, 110);
			repositoryLocationLabel.Name = "repositoryLocationLabel";
			repositoryLocationLabel.Size = new System.Drawing.Size(100, 13);
			repositoryLocationLabel.TabIndex = 8;
			repositoryLocationLabel.Text = "Reposi&tory location:";
			// 
			// repositoryLocationHintTextBox
			// 
			this.repositoryLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RepositoryLocation", true));
			this.repositoryLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.repositoryLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.repositoryLocationHintTextBox.HintText = null;
			this.repositoryLocationHintTextBox.LeaveOnEnter = true;
			this.repositoryLocationHintTextBox.Location = new System.Drawing.Point(109, 107);
			this.repositoryLocationHintTextBox.Name = "repositoryLocationHintTextBox";
			this.repositoryLocationHintTextBox.PopupEnabled = true;
			this.repositoryLocationHintTextBox.ResetTextOnEscape = true;
			this.repositoryLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.repositoryLocationHintTextBox.TabIndex = 9;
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
			this.filmIDHintTextBox.Location = new System.Drawing.Point(109, 133);
			this.filmIDHintTextBox.Name = "filmIDHintTextBox";
			this.filmIDHintTextBox.PopupEnabled = true;
			this.filmIDHintTextBox.ResetTextOnEscape = true;
			this.filmIDHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.filmIDHintTextBox.TabIndex = 11;
			// 
			// G5_7_LDSRecordsFHLSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(churchAuthorLabel);
			this.Controls.Add(this.churchAuthorHintTextBox);
			this.Controls.Add(churchLocationLabel);
			this.Controls.Add(this.churchLocationHintTextBox);
			this.Controls.Add(recordSeriesLabel);
			this.Controls.Add(this.recordSeriesHintTextBox);
			this.Controls.Add(repositoryLabel);
			this.Controls.Add(this.repositoryHintTextBox);
			this.Controls.Add(repositoryLocationLabel);
			this.Controls.Add(this.repositoryLocationHintTextBox);
			this.Controls.Add(filmIDLabel);
			this.Controls.Add(this.filmIDHintTextBox);
			this.LabelWidth = 109;
			this.Name = "G5_7_LDSRecordsFHLSourceView";
			this.Size = new System.Drawing.Size(211, 155);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.churchAuthorHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.churchLocationHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryLocationHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.filmIDHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
