#pragma warning disable 1591

namespace FTM.Sources.Views.Templates
{
    [System.ComponentModel.ToolboxItem(false)]
    internal class G6_9_MicrofilmFHLGSUCopySourceView : SourceView
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private FTM.Shared.Controls.HintTextBox stateCountryHintTextBox;
        private FTM.Shared.Controls.HintTextBox countyHintTextBox;
        private FTM.Shared.Controls.HintTextBox localJurisdictionHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordSeriesHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordRepositoryHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordRepositoryLocationHintTextBox;
        private FTM.Shared.Controls.HintTextBox filmIDHintTextBox;

        public G6_9_MicrofilmFHLGSUCopySourceView()
            : base()
        {
            InitializeComponent();
        }


        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.stateCountryHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.countyHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.localJurisdictionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordSeriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordRepositoryHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordRepositoryLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.filmIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            var stateCountryLabel = new System.Windows.Forms.Label();
            var countyLabel = new System.Windows.Forms.Label();
            var localJurisdictionLabel = new System.Windows.Forms.Label();
            var recordSeriesLabel = new System.Windows.Forms.Label();
            var recordRepositoryLabel = new System.Windows.Forms.Label();
            var recordRepositoryLocationLabel = new System.Windows.Forms.Label();
            var filmIDLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateCountryHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.countyHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.localJurisdictionHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordRepositoryHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordRepositoryLocationHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filmIDHintTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G6_9_MicrofilmFHLGSUCopySource";
            // 
            // stateCountryLabel
            // 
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
            this.stateCountryHintTextBox.Location = new System.Drawing.Point(142, 3);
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
            this.countyHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.countyHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.countyHintTextBox.HintText = null;
            this.countyHintTextBox.LeaveOnEnter = true;
            this.countyHintTextBox.Location = new System.Drawing.Point(142, 29);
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
            this.localJurisdictionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.localJurisdictionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.localJurisdictionHintTextBox.HintText = null;
            this.localJurisdictionHintTextBox.LeaveOnEnter = true;
            this.localJurisdictionHintTextBox.Location = new System.Drawing.Point(142, 55);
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
            this.recordSeriesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordSeriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordSeriesHintTextBox.HintText = null;
            this.recordSeriesHintTextBox.LeaveOnEnter = true;
            this.recordSeriesHintTextBox.Location = new System.Drawing.Point(142, 81);
            this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
            this.recordSeriesHintTextBox.PopupEnabled = true;
            this.recordSeriesHintTextBox.ResetTextOnEscape = true;
            this.recordSeriesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordSeriesHintTextBox.TabIndex = 7;
            // 
            // recordRepositoryLabel
            // 
            recordRepositoryLabel.AutoSize = true;
            recordRepositoryLabel.Location = new System.Drawing.Point(3, 110);
            recordRepositoryLabel.Name = "recordRepositoryLabel";
            recordRepositoryLabel.Size = new System.Drawing.Size(93, 13);
            recordRepositoryLabel.TabIndex = 8;
            recordRepositoryLabel.Text = "Recor&d repository:";
            // 
            // recordRepositoryHintTextBox
            // 
            this.recordRepositoryHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordRepository", true));
            this.recordRepositoryHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordRepositoryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordRepositoryHintTextBox.HintText = null;
            this.recordRepositoryHintTextBox.LeaveOnEnter = true;
            this.recordRepositoryHintTextBox.Location = new System.Drawing.Point(142, 107);
            this.recordRepositoryHintTextBox.Name = "recordRepositoryHintTextBox";
            this.recordRepositoryHintTextBox.PopupEnabled = true;
            this.recordRepositoryHintTextBox.ResetTextOnEscape = true;
            this.recordRepositoryHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordRepositoryHintTextBox.TabIndex = 9;
            // 
            // recordRepositoryLocationLabel
            // 
            recordRepositoryLocationLabel.AutoSize = true;
            recordRepositoryLocationLabel.Location = new System.Drawing.Point(3, 136);
            recordRepositoryLocationLabel.Name = "recordRepositoryLocationLabel";
            recordRepositoryLocationLabel.Size = new System.Drawing.Size(133, 13);
            recordRepositoryLocationLabel.TabIndex = 10;
            recordRepositoryLocationLabel.Text = "Record reposi&tory location:";
            // 
            // recordRepositoryLocationHintTextBox
            // 
            this.recordRepositoryLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordRepositoryLocation", true));
            this.recordRepositoryLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordRepositoryLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordRepositoryLocationHintTextBox.HintText = null;
            this.recordRepositoryLocationHintTextBox.LeaveOnEnter = true;
            this.recordRepositoryLocationHintTextBox.Location = new System.Drawing.Point(142, 133);
            this.recordRepositoryLocationHintTextBox.Name = "recordRepositoryLocationHintTextBox";
            this.recordRepositoryLocationHintTextBox.PopupEnabled = true;
            this.recordRepositoryLocationHintTextBox.ResetTextOnEscape = true;
            this.recordRepositoryLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordRepositoryLocationHintTextBox.TabIndex = 11;
            // 
            // filmIDLabel
            // 
            filmIDLabel.AutoSize = true;
            filmIDLabel.Location = new System.Drawing.Point(3, 162);
            filmIDLabel.Name = "filmIDLabel";
            filmIDLabel.Size = new System.Drawing.Size(42, 13);
            filmIDLabel.TabIndex = 12;
            filmIDLabel.Text = "&Film ID:";
            // 
            // filmIDHintTextBox
            // 
            this.filmIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FilmID", true));
            this.filmIDHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.filmIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.filmIDHintTextBox.HintText = null;
            this.filmIDHintTextBox.LeaveOnEnter = true;
            this.filmIDHintTextBox.Location = new System.Drawing.Point(142, 159);
            this.filmIDHintTextBox.Name = "filmIDHintTextBox";
            this.filmIDHintTextBox.PopupEnabled = true;
            this.filmIDHintTextBox.ResetTextOnEscape = true;
            this.filmIDHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.filmIDHintTextBox.TabIndex = 13;
            // 
            // G6_9_MicrofilmFHLGSUCopySourceView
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
            this.Controls.Add(recordRepositoryLabel);
            this.Controls.Add(this.recordRepositoryHintTextBox);
            this.Controls.Add(recordRepositoryLocationLabel);
            this.Controls.Add(this.recordRepositoryLocationHintTextBox);
            this.Controls.Add(filmIDLabel);
            this.Controls.Add(this.filmIDHintTextBox);
            this.LabelWidth = 142;
            this.Name = "G6_9_MicrofilmFHLGSUCopySourceView";
            this.Size = new System.Drawing.Size(244, 181);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateCountryHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.countyHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.localJurisdictionHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordSeriesHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordRepositoryHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordRepositoryLocationHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filmIDHintTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
#pragma warning restore 1591
