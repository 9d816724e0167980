namespace FTM.Sources.Views.Templates
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class G7_7_VitalRecordAmendedSourceView : FTM.Sources.Views.Templates.SourceView
	{
		private System.ComponentModel.IContainer components;
		private FTM.Shared.Controls.HintTextBox stateCountryHintTextBox;
		private FTM.Shared.Controls.HintTextBox countyHintTextBox;
		private FTM.Shared.Controls.HintTextBox localJurisdictionHintTextBox;
		private FTM.Shared.Controls.HintTextBox recordSeriesHintTextBox;

		public G7_7_VitalRecordAmendedSourceView()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.stateCountryHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
			this.countyHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
			this.localJurisdictionHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
			this.recordSeriesHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
			System.Windows.Forms.Label stateCountryLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label countyLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label localJurisdictionLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label recordSeriesLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stateCountryHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.countyHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.localJurisdictionHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).BeginInit();
			this.SuspendLayout();
			//
			// bindingSource
			//
			this.bindingSource.DataMember = "G7_7_VitalRecordAmendedSource";
			//
			// stateCountryLabel
			//
			stateCountryLabel.AutoSize = true;
			stateCountryLabel.Location = new System.Drawing.Point(3, 6);
			stateCountryLabel.Name = "stateCountryLabel";
			stateCountryLabel.Size = new System.Drawing.Size(85, 13);
			stateCountryLabel.TabIndex = 0;
			stateCountryLabel.Text = "S&tate or country:";
			//
			// stateCountryHintTextBox
			//
			this.stateCountryHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "StateCountry", true));
			this.stateCountryHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.stateCountryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.stateCountryHintTextBox.HintText = null;
			this.stateCountryHintTextBox.LeaveOnEnter = true;
			this.stateCountryHintTextBox.Location = new System.Drawing.Point(100, 3);
			this.stateCountryHintTextBox.Name = "stateCountryHintTextBox";
			this.stateCountryHintTextBox.PopupEnabled = true;
			this.stateCountryHintTextBox.ResetTextOnEscape = true;
			this.stateCountryHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.stateCountryHintTextBox.TabIndex = 1;
			//
			// countyLabel
			//
			countyLabel.AutoSize = true;
			countyLabel.Location = new System.Drawing.Point(3, 32);
			countyLabel.Name = "countyLabel";
			countyLabel.Size = new System.Drawing.Size(43, 13);
			countyLabel.TabIndex = 2;
			countyLabel.Text = "Co&unty:";
			//
			// countyHintTextBox
			//
			this.countyHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "County", true));
			this.countyHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.countyHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.countyHintTextBox.HintText = null;
			this.countyHintTextBox.LeaveOnEnter = true;
			this.countyHintTextBox.Location = new System.Drawing.Point(100, 29);
			this.countyHintTextBox.Name = "countyHintTextBox";
			this.countyHintTextBox.PopupEnabled = true;
			this.countyHintTextBox.ResetTextOnEscape = true;
			this.countyHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.countyHintTextBox.TabIndex = 3;
			//
			// localJurisdictionLabel
			//
			localJurisdictionLabel.AutoSize = true;
			localJurisdictionLabel.Location = new System.Drawing.Point(3, 58);
			localJurisdictionLabel.Name = "localJurisdictionLabel";
			localJurisdictionLabel.Size = new System.Drawing.Size(88, 13);
			localJurisdictionLabel.TabIndex = 4;
			localJurisdictionLabel.Text = "&Local jurisdiction:";
			//
			// localJurisdictionHintTextBox
			//
			this.localJurisdictionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "LocalJurisdiction", true));
			this.localJurisdictionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.localJurisdictionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.localJurisdictionHintTextBox.HintText = null;
			this.localJurisdictionHintTextBox.LeaveOnEnter = true;
			this.localJurisdictionHintTextBox.Location = new System.Drawing.Point(100, 55);
			this.localJurisdictionHintTextBox.Name = "localJurisdictionHintTextBox";
			this.localJurisdictionHintTextBox.PopupEnabled = true;
			this.localJurisdictionHintTextBox.ResetTextOnEscape = true;
			this.localJurisdictionHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.localJurisdictionHintTextBox.TabIndex = 5;
			//
			// recordSeriesLabel
			//
			recordSeriesLabel.AutoSize = true;
			recordSeriesLabel.Location = new System.Drawing.Point(3, 84);
			recordSeriesLabel.Name = "recordSeriesLabel";
			recordSeriesLabel.Size = new System.Drawing.Size(75, 13);
			recordSeriesLabel.TabIndex = 6;
			recordSeriesLabel.Text = "Record ser&ies:";
			//
			// recordSeriesHintTextBox
			//
			this.recordSeriesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordSeries", true));
			this.recordSeriesHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
			this.recordSeriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordSeriesHintTextBox.HintText = null;
			this.recordSeriesHintTextBox.LeaveOnEnter = true;
			this.recordSeriesHintTextBox.Location = new System.Drawing.Point(100, 81);
			this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
			this.recordSeriesHintTextBox.PopupEnabled = true;
			this.recordSeriesHintTextBox.ResetTextOnEscape = true;
			this.recordSeriesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordSeriesHintTextBox.TabIndex = 7;
			//
			// G7_7_VitalRecordAmendedSourceView
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(stateCountryLabel);
			this.Controls.Add(this.stateCountryHintTextBox);
			this.Controls.Add(countyLabel);
			this.Controls.Add(this.countyHintTextBox);
			this.Controls.Add(localJurisdictionLabel);
			this.Controls.Add(this.localJurisdictionHintTextBox);
			this.Controls.Add(recordSeriesLabel);
			this.Controls.Add(this.recordSeriesHintTextBox);
			this.LabelWidth = 100;
			this.Name = "G7_7_VitalRecordAmendedSourceView";
			this.Size = new System.Drawing.Size(205, 106);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stateCountryHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.countyHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.localJurisdictionHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
