namespace FTM.Sources.Views.Templates
{
    using FTM.Shared.Controls;

    [System.ComponentModel.ToolboxItem(false)]
    partial class G6_1_LocalCaseFilesSourceView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private HintTextBox stateCountryHintTextBox;
        private HintTextBox countyHintTextBox;
        private HintTextBox recordSeriesHintTextBox;
        private HintTextBox seriesDateHintTextBox;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.stateCountryHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.countyHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordSeriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.seriesDateHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stateCountryHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.countyHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seriesDateHintTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataMember = "G6_1_LocalCaseFilesSource";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(3, 6);
			label1.Name = "stateCountryLabel";
			label1.Size = new System.Drawing.Size(85, 13);
			label1.TabIndex = 0;
			label1.Text = "St&ate or country:";
			// 
			// stateCountryHintTextBox
			// 
			this.stateCountryHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "StateCountry", true));
			this.stateCountryHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.stateCountryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.stateCountryHintTextBox.HintText = null;
			this.stateCountryHintTextBox.LeaveOnEnter = true;
			this.stateCountryHintTextBox.Location = new System.Drawing.Point(94, 3);
			this.stateCountryHintTextBox.Name = "stateCountryHintTextBox";
			this.stateCountryHintTextBox.PopupEnabled = true;
			this.stateCountryHintTextBox.ResetTextOnEscape = true;
			this.stateCountryHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.stateCountryHintTextBox.TabIndex = 1;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(3, 32);
			label2.Name = "countyLabel";
			label2.Size = new System.Drawing.Size(43, 13);
			label2.TabIndex = 2;
			label2.Text = "Co&unty:";
			// 
			// countyHintTextBox
			// 
			this.countyHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "County", true));
			this.countyHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.countyHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.countyHintTextBox.HintText = null;
			this.countyHintTextBox.LeaveOnEnter = true;
			this.countyHintTextBox.Location = new System.Drawing.Point(94, 29);
			this.countyHintTextBox.Name = "countyHintTextBox";
			this.countyHintTextBox.PopupEnabled = true;
			this.countyHintTextBox.ResetTextOnEscape = true;
			this.countyHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.countyHintTextBox.TabIndex = 3;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(3, 58);
			label3.Name = "recordSeriesLabel";
			label3.Size = new System.Drawing.Size(75, 13);
			label3.TabIndex = 4;
			label3.Text = "Record ser&ies:";
			// 
			// recordSeriesHintTextBox
			// 
			this.recordSeriesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordSeries", true));
			this.recordSeriesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.recordSeriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.recordSeriesHintTextBox.HintText = null;
			this.recordSeriesHintTextBox.LeaveOnEnter = true;
			this.recordSeriesHintTextBox.Location = new System.Drawing.Point(94, 55);
			this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
			this.recordSeriesHintTextBox.PopupEnabled = true;
			this.recordSeriesHintTextBox.ResetTextOnEscape = true;
			this.recordSeriesHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.recordSeriesHintTextBox.TabIndex = 5;
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(3, 84);
			label4.Name = "seriesDateLabel";
			label4.Size = new System.Drawing.Size(63, 13);
			label4.TabIndex = 6;
			label4.Text = "Series &date:";
			// 
			// seriesDateHintTextBox
			// 
			this.seriesDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesDate", true));
			this.seriesDateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.seriesDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
			this.seriesDateHintTextBox.HintText = null;
			this.seriesDateHintTextBox.LeaveOnEnter = true;
			this.seriesDateHintTextBox.Location = new System.Drawing.Point(94, 81);
			this.seriesDateHintTextBox.Name = "seriesDateHintTextBox";
			this.seriesDateHintTextBox.PopupEnabled = true;
			this.seriesDateHintTextBox.ResetTextOnEscape = true;
			this.seriesDateHintTextBox.Size = new System.Drawing.Size(100, 20);
			this.seriesDateHintTextBox.TabIndex = 7;
			// 
			// G6_1_LocalCaseFilesSourceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(label1);
			this.Controls.Add(this.stateCountryHintTextBox);
			this.Controls.Add(label2);
			this.Controls.Add(this.countyHintTextBox);
			this.Controls.Add(label3);
			this.Controls.Add(this.recordSeriesHintTextBox);
			this.Controls.Add(label4);
			this.Controls.Add(this.seriesDateHintTextBox);
			this.LabelWidth = 94;
			this.Name = "G6_1_LocalCaseFilesSourceView";
			this.Size = new System.Drawing.Size(196, 103);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stateCountryHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.countyHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seriesDateHintTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
    }
}
