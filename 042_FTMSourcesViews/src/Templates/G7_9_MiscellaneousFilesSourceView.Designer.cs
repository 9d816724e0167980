namespace FTM.Sources.Views.Templates
{
    internal partial class G7_9_MiscellaneousFilesSourceView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.recordSeriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordGroupNameNumberHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label stateCountryLabel;
            System.Windows.Forms.Label recordSeriesLabel;
            System.Windows.Forms.Label recordGroupNameNumberLabel;
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateCountryHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordGroupNameNumberHintTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G7_9_MiscellaneousFilesSource";
            // 
            // stateCountryLabel
            // 
            stateCountryLabel = new System.Windows.Forms.Label();
            stateCountryLabel.AutoSize = true;
            stateCountryLabel.Location = new System.Drawing.Point(3, 6);
            stateCountryLabel.Name = "stateCountryLabel";
            stateCountryLabel.Size = new System.Drawing.Size(85, 13);
            stateCountryLabel.TabIndex = 0;
            stateCountryLabel.Text = "St&ate or country:";
            // 
            // stateCountryHintTextBox
            // 
            this.stateCountryHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "StateCountry", true));
            this.stateCountryHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.stateCountryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.stateCountryHintTextBox.HintText = null;
            this.stateCountryHintTextBox.LeaveOnEnter = true;
            this.stateCountryHintTextBox.Location = new System.Drawing.Point(133, 3);
            this.stateCountryHintTextBox.Name = "stateCountryHintTextBox";
            this.stateCountryHintTextBox.PopupEnabled = true;
            this.stateCountryHintTextBox.ResetTextOnEscape = true;
            this.stateCountryHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.stateCountryHintTextBox.TabIndex = 1;
            // 
            // recordSeriesLabel
            // 
            recordSeriesLabel = new System.Windows.Forms.Label();
            recordSeriesLabel.AutoSize = true;
            recordSeriesLabel.Location = new System.Drawing.Point(3, 32);
            recordSeriesLabel.Name = "recordSeriesLabel";
            recordSeriesLabel.Size = new System.Drawing.Size(75, 13);
            recordSeriesLabel.TabIndex = 2;
            recordSeriesLabel.Text = "Recor&d series:";
            // 
            // recordSeriesHintTextBox
            // 
            this.recordSeriesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordSeries", true));
            this.recordSeriesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordSeriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordSeriesHintTextBox.HintText = null;
            this.recordSeriesHintTextBox.LeaveOnEnter = true;
            this.recordSeriesHintTextBox.Location = new System.Drawing.Point(133, 29);
            this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
            this.recordSeriesHintTextBox.PopupEnabled = true;
            this.recordSeriesHintTextBox.ResetTextOnEscape = true;
            this.recordSeriesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordSeriesHintTextBox.TabIndex = 3;
            // 
            // recordGroupNameNumberLabel
            // 
            recordGroupNameNumberLabel = new System.Windows.Forms.Label();
            recordGroupNameNumberLabel.AutoSize = true;
            recordGroupNameNumberLabel.Location = new System.Drawing.Point(3, 58);
            recordGroupNameNumberLabel.Name = "recordGroupNameNumberLabel";
            recordGroupNameNumberLabel.Size = new System.Drawing.Size(124, 13);
            recordGroupNameNumberLabel.TabIndex = 4;
            recordGroupNameNumberLabel.Text = "Record gro&up name/no.:";
            // 
            // recordGroupNameNumberHintTextBox
            // 
            this.recordGroupNameNumberHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupNameNumber", true));
            this.recordGroupNameNumberHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordGroupNameNumberHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordGroupNameNumberHintTextBox.HintText = null;
            this.recordGroupNameNumberHintTextBox.LeaveOnEnter = true;
            this.recordGroupNameNumberHintTextBox.Location = new System.Drawing.Point(133, 55);
            this.recordGroupNameNumberHintTextBox.Name = "recordGroupNameNumberHintTextBox";
            this.recordGroupNameNumberHintTextBox.PopupEnabled = true;
            this.recordGroupNameNumberHintTextBox.ResetTextOnEscape = true;
            this.recordGroupNameNumberHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordGroupNameNumberHintTextBox.TabIndex = 5;
            // 
            // G7_9_MiscellaneousFilesSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(stateCountryLabel);
            this.Controls.Add(this.stateCountryHintTextBox);
            this.Controls.Add(recordSeriesLabel);
            this.Controls.Add(this.recordSeriesHintTextBox);
            this.Controls.Add(recordGroupNameNumberLabel);
            this.Controls.Add(this.recordGroupNameNumberHintTextBox);
            this.LabelWidth = 133;
            this.Name = "G7_9_MiscellaneousFilesSourceView";
            this.Size = new System.Drawing.Size(235, 78);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateCountryHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordGroupNameNumberHintTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Shared.Controls.HintTextBox stateCountryHintTextBox;
        private Shared.Controls.HintTextBox recordSeriesHintTextBox;
        private Shared.Controls.HintTextBox recordGroupNameNumberHintTextBox;
    }
}
