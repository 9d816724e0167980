/*
 * Shows four labelled hint text boxes bound through the inherited bindingSource to DatabaseTitle,
 * ItemType, URL and Year; unlike the view above, it sets no FastFill properties.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class G9_18_PatentTrademarkOfficeUSSourceView : SourceView
	{
		private System.ComponentModel.IContainer components;
		private FTM.Shared.Controls.HintTextBox databaseTitleHintTextBox;
		private FTM.Shared.Controls.HintTextBox itemTypeHintTextBox;
		private FTM.Shared.Controls.HintTextBox uRLHintTextBox;
		private FTM.Shared.Controls.HintTextBox yearHintTextBox;

		public G9_18_PatentTrademarkOfficeUSSourceView()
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
		/// Each BeginInit on bindingSource, sources and the text boxes is matched by an EndInit
		/// after the controls are added, so their setup finishes only once all properties are
		/// assigned.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.databaseTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.itemTypeHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label databaseTitleLabel;
			System.Windows.Forms.Label itemTypeLabel;
			System.Windows.Forms.Label uRLLabel;
			System.Windows.Forms.Label yearLabel;
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.databaseTitleHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.itemTypeHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uRLHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yearHintTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G9_18_PatentTrademarkOfficeUSSource";
			// 
			// databaseTitleLabel
			// 
			databaseTitleLabel = new System.Windows.Forms.Label();
			databaseTitleLabel.AutoSize = true;
			databaseTitleLabel.Location = new System.Drawing.Point(3, 6);
			databaseTitleLabel.Name = "databaseTitleLabel";
			databaseTitleLabel.Size = new System.Drawing.Size(75, 13);
			databaseTitleLabel.TabIndex = 0;
			databaseTitleLabel.Text = "Database &title:";
			// 
			// databaseTitleHintTextBox
			// 
			this.databaseTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatabaseTitle", true));
			this.databaseTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.databaseTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.databaseTitleHintTextBox.HintText = null;
			this.databaseTitleHintTextBox.LeaveOnEnter = true;
			this.databaseTitleHintTextBox.Location = new System.Drawing.Point(96, 3);
			this.databaseTitleHintTextBox.Name = "databaseTitleHintTextBox";
			this.databaseTitleHintTextBox.PopupEnabled = true;
			this.databaseTitleHintTextBox.ResetTextOnEscape = true;
			this.databaseTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.databaseTitleHintTextBox.TabIndex = 1;
			// 
			// itemTypeLabel
			// 
			itemTypeLabel = new System.Windows.Forms.Label();
			itemTypeLabel.AutoSize = true;
			itemTypeLabel.Location = new System.Drawing.Point(3, 32);
			itemTypeLabel.Name = "itemTypeLabel";
			itemTypeLabel.Size = new System.Drawing.Size(87, 13);
			itemTypeLabel.TabIndex = 2;
			itemTypeLabel.Text = "&Item type/format:";
			// 
			// itemTypeHintTextBox
			// 
			this.itemTypeHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ItemType", true));
			this.itemTypeHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.itemTypeHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.itemTypeHintTextBox.HintText = null;
			this.itemTypeHintTextBox.LeaveOnEnter = true;
			this.itemTypeHintTextBox.Location = new System.Drawing.Point(96, 29);
			this.itemTypeHintTextBox.Name = "itemTypeHintTextBox";
			this.itemTypeHintTextBox.PopupEnabled = true;
			this.itemTypeHintTextBox.ResetTextOnEscape = true;
			this.itemTypeHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.itemTypeHintTextBox.TabIndex = 3;
			// 
			// uRLLabel
			// 
			uRLLabel = new System.Windows.Forms.Label();
			uRLLabel.AutoSize = true;
			uRLLabel.Location = new System.Drawing.Point(3, 58);
			uRLLabel.Name = "uRLLabel";
			uRLLabel.Size = new System.Drawing.Size(32, 13);
			uRLLabel.TabIndex = 4;
			uRLLabel.Text = "&URL:";
			// 
			// uRLHintTextBox
			// 
			this.uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
			this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.uRLHintTextBox.HintText = null;
			this.uRLHintTextBox.LeaveOnEnter = true;
			this.uRLHintTextBox.Location = new System.Drawing.Point(96, 55);
			this.uRLHintTextBox.Name = "uRLHintTextBox";
			this.uRLHintTextBox.PopupEnabled = true;
			this.uRLHintTextBox.ResetTextOnEscape = true;
			this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.uRLHintTextBox.TabIndex = 5;
			// 
			// yearLabel
			// 
			yearLabel = new System.Windows.Forms.Label();
			yearLabel.AutoSize = true;
			yearLabel.Location = new System.Drawing.Point(3, 84);
			yearLabel.Name = "yearLabel";
			yearLabel.Size = new System.Drawing.Size(32, 13);
			yearLabel.TabIndex = 6;
			yearLabel.Text = "&Year:";
			// 
			// yearHintTextBox
			// 
			this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
			this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.yearHintTextBox.HintText = null;
			this.yearHintTextBox.LeaveOnEnter = true;
			this.yearHintTextBox.Location = new System.Drawing.Point(96, 81);
			this.yearHintTextBox.Name = "yearHintTextBox";
			this.yearHintTextBox.PopupEnabled = true;
			this.yearHintTextBox.ResetTextOnEscape = true;
			this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.yearHintTextBox.TabIndex = 7;
			// 
			// G9_18_PatentTrademarkOfficeUSSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(databaseTitleLabel);
			this.Controls.Add(this.databaseTitleHintTextBox);
			this.Controls.Add(itemTypeLabel);
			this.Controls.Add(this.itemTypeHintTextBox);
			this.Controls.Add(uRLLabel);
			this.Controls.Add(this.uRLHintTextBox);
			this.Controls.Add(yearLabel);
			this.Controls.Add(this.yearHintTextBox);
			this.LabelWidth = 96;
			this.Name = "G9_18_PatentTrademarkOfficeUSSourceView";
			this.Size = new System.Drawing.Size(198, 103);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.databaseTitleHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.itemTypeHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uRLHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yearHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
