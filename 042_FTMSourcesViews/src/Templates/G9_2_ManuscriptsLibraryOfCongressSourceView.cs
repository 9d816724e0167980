/*
 * Builds a three-row entry panel on SourceView, pointing bindingSource at this source type's data
 * member and binding each HintTextBox's Text to one of its properties, written back on validation.
 */
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates {
	[ToolboxItem(false)]
	internal class G9_2_ManuscriptsLibraryOfCongressSourceView:SourceView {
		private System.ComponentModel.IContainer components;
		public G9_2_ManuscriptsLibraryOfCongressSourceView() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			// Also disposes the three text boxes, which joined components when they were created.
			if(disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label seriesTitleNumberLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label divisionLabel = new System.Windows.Forms.Label();
			this.seriesTitleNumberHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			this.divisionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G9_2_ManuscriptsLibraryOfCongressSource";
			// 
			// seriesTitleNumberLabel
			// 
			seriesTitleNumberLabel.AutoSize = true;
			seriesTitleNumberLabel.Location = new System.Drawing.Point(3, 6);
			seriesTitleNumberLabel.Name = "seriesTitleNumberLabel";
			seriesTitleNumberLabel.Size = new System.Drawing.Size(58, 13);
			seriesTitleNumberLabel.TabIndex = 0;
			seriesTitleNumberLabel.Text = "Ser&ies title:";
			// 
			// collectionLabel
			// 
			collectionLabel.AutoSize = true;
			collectionLabel.Location = new System.Drawing.Point(3, 32);
			collectionLabel.Name = "collectionLabel";
			collectionLabel.Size = new System.Drawing.Size(56, 13);
			collectionLabel.TabIndex = 2;
			collectionLabel.Text = "Co&llection:";
			// 
			// divisionLabel
			// 
			divisionLabel.AutoSize = true;
			divisionLabel.Location = new System.Drawing.Point(3, 58);
			divisionLabel.Name = "divisionLabel";
			divisionLabel.Size = new System.Drawing.Size(47, 13);
			divisionLabel.TabIndex = 4;
			divisionLabel.Text = "&Division:";
			// 
			// seriesTitleNumberHintTextBox
			// 
			this.seriesTitleNumberHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesTitle", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation));
			this.seriesTitleNumberHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.seriesTitleNumberHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.seriesTitleNumberHintTextBox.HintText = null;
			this.seriesTitleNumberHintTextBox.LeaveOnEnter = true;
			this.seriesTitleNumberHintTextBox.Location = new System.Drawing.Point(111, 3);
			this.seriesTitleNumberHintTextBox.Name = "seriesTitleNumberHintTextBox";
			this.seriesTitleNumberHintTextBox.ResetTextOnEscape = true;
			this.seriesTitleNumberHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.seriesTitleNumberHintTextBox.TabIndex = 1;
			// 
			// collectionHintTextBox
			// 
			this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation));
			this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.collectionHintTextBox.HintText = null;
			this.collectionHintTextBox.LeaveOnEnter = true;
			this.collectionHintTextBox.Location = new System.Drawing.Point(111, 29);
			this.collectionHintTextBox.Name = "collectionHintTextBox";
			this.collectionHintTextBox.ResetTextOnEscape = true;
			this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.collectionHintTextBox.TabIndex = 3;
			// 
			// divisionHintTextBox
			// 
			this.divisionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Division", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation));
			this.divisionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.divisionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.divisionHintTextBox.HintText = null;
			this.divisionHintTextBox.LeaveOnEnter = true;
			this.divisionHintTextBox.Location = new System.Drawing.Point(111, 55);
			this.divisionHintTextBox.Name = "divisionHintTextBox";
			this.divisionHintTextBox.ResetTextOnEscape = true;
			this.divisionHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.divisionHintTextBox.TabIndex = 5;
			// 
			// SourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(seriesTitleNumberLabel);
			this.Controls.Add(this.seriesTitleNumberHintTextBox);
			this.Controls.Add(collectionLabel);
			this.Controls.Add(this.collectionHintTextBox);
			this.Controls.Add(divisionLabel);
			this.Controls.Add(this.divisionHintTextBox);
			this.LabelWidth = 111;
			this.Name = "G9_2_ManuscriptsLibraryOfCongressSourceView";
			this.Size = new System.Drawing.Size(216, 79);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		HintTextBox seriesTitleNumberHintTextBox;
		HintTextBox collectionHintTextBox;
		HintTextBox divisionHintTextBox;
	}
}
