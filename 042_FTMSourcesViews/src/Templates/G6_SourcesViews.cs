/*
 * Three WinForms data-entry views, each a SourceView subclass that builds label and HintTextBox
 * pairs and binds each box's Text to a named property of bindingSource's DataMember. The first two
 * views share one four-row layout, and the third has three rows. Setup runs between
 * BeginInit/EndInit and SuspendLayout/ResumeLayout, so bindings and layout settle once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates {
    [ToolboxItem(false)]
    class G6_3_LocalCaseFilesArchivedOffsiteSourceView : SourceView {
        /// <summary>
        /// Each hint text box is constructed with this container, so disposing it also disposes
        /// them.
        /// </summary>
        private IContainer components;
        private HintTextBox stateCountryHintTextBox;
        private HintTextBox countyHintTextBox;
        private HintTextBox recordSeriesHintTextBox;
        private HintTextBox seriesDateHintTextBox;

        public G6_3_LocalCaseFilesArchivedOffsiteSourceView() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The labels stay local because only the Controls collection holds them. Each "&amp;" sets
        /// an Alt mnemonic that passes focus to the next tab index, which is the paired box.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.stateCountryHintTextBox = new HintTextBox(this.components);
            this.countyHintTextBox = new HintTextBox(this.components);
            this.recordSeriesHintTextBox = new HintTextBox(this.components);
            this.seriesDateHintTextBox = new HintTextBox(this.components);
            Label stateCountryLabel = new Label();
            Label countyLabel = new Label();
            Label recordSeriesLabel = new Label();
            Label seriesDateLabel = new Label();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            ((ISupportInitialize)this.sources).BeginInit();
            ((ISupportInitialize)this.stateCountryHintTextBox).BeginInit();
            ((ISupportInitialize)this.countyHintTextBox).BeginInit();
            ((ISupportInitialize)this.recordSeriesHintTextBox).BeginInit();
            ((ISupportInitialize)this.seriesDateHintTextBox).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G6_3_LocalCaseFilesArchivedOffsiteSource";
            // 
            // stateCountryLabel
            // 
            stateCountryLabel.AutoSize = true;
            stateCountryLabel.Location = new Point(3, 6);
            stateCountryLabel.Name = "stateCountryLabel";
            stateCountryLabel.Size = new Size(85, 13);
            stateCountryLabel.TabIndex = 0;
            stateCountryLabel.Text = "St&ate or country:";
            // 
            // stateCountryHintTextBox
            // 
            this.stateCountryHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "StateCountry", true));
            this.stateCountryHintTextBox.ForeColor = SystemColors.WindowText;
            this.stateCountryHintTextBox.HintColor = SystemColors.GrayText;
            this.stateCountryHintTextBox.HintText = null;
            this.stateCountryHintTextBox.LeaveOnEnter = true;
            this.stateCountryHintTextBox.Location = new Point(94, 3);
            this.stateCountryHintTextBox.Name = "stateCountryHintTextBox";
            this.stateCountryHintTextBox.PopupEnabled = true;
            this.stateCountryHintTextBox.ResetTextOnEscape = true;
            this.stateCountryHintTextBox.Size = new Size(100, 20);
            this.stateCountryHintTextBox.TabIndex = 1;
            // 
            // countyLabel
            // 
            countyLabel.AutoSize = true;
            countyLabel.Location = new Point(3, 32);
            countyLabel.Name = "countyLabel";
            countyLabel.Size = new Size(43, 13);
            countyLabel.TabIndex = 2;
            countyLabel.Text = "Co&unty:";
            // 
            // countyHintTextBox
            // 
            this.countyHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "County", true));
            this.countyHintTextBox.ForeColor = SystemColors.WindowText;
            this.countyHintTextBox.HintColor = SystemColors.GrayText;
            this.countyHintTextBox.HintText = null;
            this.countyHintTextBox.LeaveOnEnter = true;
            this.countyHintTextBox.Location = new Point(94, 29);
            this.countyHintTextBox.Name = "countyHintTextBox";
            this.countyHintTextBox.PopupEnabled = true;
            this.countyHintTextBox.ResetTextOnEscape = true;
            this.countyHintTextBox.Size = new Size(100, 20);
            this.countyHintTextBox.TabIndex = 3;
            // 
            // recordSeriesLabel
            // 
            recordSeriesLabel.AutoSize = true;
            recordSeriesLabel.Location = new Point(3, 58);
            recordSeriesLabel.Name = "recordSeriesLabel";
            recordSeriesLabel.Size = new Size(75, 13);
            recordSeriesLabel.TabIndex = 4;
            recordSeriesLabel.Text = "Record ser&ies:";
            // 
            // recordSeriesHintTextBox
            // 
            this.recordSeriesHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "RecordSeries", true));
            this.recordSeriesHintTextBox.ForeColor = SystemColors.WindowText;
            this.recordSeriesHintTextBox.HintColor = SystemColors.GrayText;
            this.recordSeriesHintTextBox.HintText = null;
            this.recordSeriesHintTextBox.LeaveOnEnter = true;
            this.recordSeriesHintTextBox.Location = new Point(94, 55);
            this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
            this.recordSeriesHintTextBox.PopupEnabled = true;
            this.recordSeriesHintTextBox.ResetTextOnEscape = true;
            this.recordSeriesHintTextBox.Size = new Size(100, 20);
            this.recordSeriesHintTextBox.TabIndex = 5;
            // 
            // seriesDateLabel
            // 
            seriesDateLabel.AutoSize = true;
            seriesDateLabel.Location = new Point(3, 84);
            seriesDateLabel.Name = "seriesDateLabel";
            seriesDateLabel.Size = new Size(63, 13);
            seriesDateLabel.TabIndex = 6;
            seriesDateLabel.Text = "Series &date:";
            // 
            // seriesDateHintTextBox
            // 
            this.seriesDateHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "SeriesDate", true));
            this.seriesDateHintTextBox.ForeColor = SystemColors.WindowText;
            this.seriesDateHintTextBox.HintColor = SystemColors.GrayText;
            this.seriesDateHintTextBox.HintText = null;
            this.seriesDateHintTextBox.LeaveOnEnter = true;
            this.seriesDateHintTextBox.Location = new Point(94, 81);
            this.seriesDateHintTextBox.Name = "seriesDateHintTextBox";
            this.seriesDateHintTextBox.PopupEnabled = true;
            this.seriesDateHintTextBox.ResetTextOnEscape = true;
            this.seriesDateHintTextBox.Size = new Size(100, 20);
            this.seriesDateHintTextBox.TabIndex = 7;
            // 
            // G6_3_LocalCaseFilesArchivedOffsiteSourceView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(stateCountryLabel);
            this.Controls.Add(this.stateCountryHintTextBox);
            this.Controls.Add(countyLabel);
            this.Controls.Add(this.countyHintTextBox);
            this.Controls.Add(recordSeriesLabel);
            this.Controls.Add(this.recordSeriesHintTextBox);
            this.Controls.Add(seriesDateLabel);
            this.Controls.Add(this.seriesDateHintTextBox);
            this.LabelWidth = 94;
            this.Name = "G6_3_LocalCaseFilesArchivedOffsiteSourceView";
            this.Size = new Size(196, 103);
            ((ISupportInitialize)this.bindingSource).EndInit();
            ((ISupportInitialize)this.sources).EndInit();
            ((ISupportInitialize)this.stateCountryHintTextBox).EndInit();
            ((ISupportInitialize)this.countyHintTextBox).EndInit();
            ((ISupportInitialize)this.recordSeriesHintTextBox).EndInit();
            ((ISupportInitialize)this.seriesDateHintTextBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    [ToolboxItem(false)]
    class G6_4_LocalRecordBooksArchivedOffsiteSourceView : SourceView {
        private IContainer components;
        private HintTextBox stateCountryHintTextBox;
        private HintTextBox countyHintTextBox;
        private HintTextBox recordSeriesHintTextBox;
        private HintTextBox seriesDateHintTextBox;

        public G6_4_LocalRecordBooksArchivedOffsiteSourceView() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The rows sit at y 3, 29, 55 and 81, and the last box ends at 101, giving a height of
        /// 103.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.stateCountryHintTextBox = new HintTextBox(this.components);
            this.countyHintTextBox = new HintTextBox(this.components);
            this.recordSeriesHintTextBox = new HintTextBox(this.components);
            this.seriesDateHintTextBox = new HintTextBox(this.components);
            Label stateCountryLabel = new Label();
            Label countyLabel = new Label();
            Label recordSeriesLabel = new Label();
            Label seriesDateLabel = new Label();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            ((ISupportInitialize)this.sources).BeginInit();
            ((ISupportInitialize)this.stateCountryHintTextBox).BeginInit();
            ((ISupportInitialize)this.countyHintTextBox).BeginInit();
            ((ISupportInitialize)this.recordSeriesHintTextBox).BeginInit();
            ((ISupportInitialize)this.seriesDateHintTextBox).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G6_4_LocalRecordBooksArchivedOffsiteSource";
            // 
            // stateCountryLabel
            // 
            stateCountryLabel.AutoSize = true;
            stateCountryLabel.Location = new Point(3, 6);
            stateCountryLabel.Name = "stateCountryLabel";
            stateCountryLabel.Size = new Size(85, 13);
            stateCountryLabel.TabIndex = 0;
            stateCountryLabel.Text = "St&ate or country:";
            // 
            // stateCountryHintTextBox
            // 
            this.stateCountryHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "StateCountry", true));
            this.stateCountryHintTextBox.ForeColor = SystemColors.WindowText;
            this.stateCountryHintTextBox.HintColor = SystemColors.GrayText;
            this.stateCountryHintTextBox.HintText = null;
            this.stateCountryHintTextBox.LeaveOnEnter = true;
            this.stateCountryHintTextBox.Location = new Point(94, 3);
            this.stateCountryHintTextBox.Name = "stateCountryHintTextBox";
            this.stateCountryHintTextBox.PopupEnabled = true;
            this.stateCountryHintTextBox.ResetTextOnEscape = true;
            this.stateCountryHintTextBox.Size = new Size(100, 20);
            this.stateCountryHintTextBox.TabIndex = 1;
            // 
            // countyLabel
            // 
            countyLabel.AutoSize = true;
            countyLabel.Location = new Point(3, 32);
            countyLabel.Name = "countyLabel";
            countyLabel.Size = new Size(43, 13);
            countyLabel.TabIndex = 2;
            countyLabel.Text = "Co&unty:";
            // 
            // countyHintTextBox
            // 
            this.countyHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "County", true));
            this.countyHintTextBox.ForeColor = SystemColors.WindowText;
            this.countyHintTextBox.HintColor = SystemColors.GrayText;
            this.countyHintTextBox.HintText = null;
            this.countyHintTextBox.LeaveOnEnter = true;
            this.countyHintTextBox.Location = new Point(94, 29);
            this.countyHintTextBox.Name = "countyHintTextBox";
            this.countyHintTextBox.PopupEnabled = true;
            this.countyHintTextBox.ResetTextOnEscape = true;
            this.countyHintTextBox.Size = new Size(100, 20);
            this.countyHintTextBox.TabIndex = 3;
            // 
            // recordSeriesLabel
            // 
            recordSeriesLabel.AutoSize = true;
            recordSeriesLabel.Location = new Point(3, 58);
            recordSeriesLabel.Name = "recordSeriesLabel";
            recordSeriesLabel.Size = new Size(75, 13);
            recordSeriesLabel.TabIndex = 4;
            recordSeriesLabel.Text = "Record ser&ies:";
            // 
            // recordSeriesHintTextBox
            // 
            this.recordSeriesHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "RecordSeries", true));
            this.recordSeriesHintTextBox.ForeColor = SystemColors.WindowText;
            this.recordSeriesHintTextBox.HintColor = SystemColors.GrayText;
            this.recordSeriesHintTextBox.HintText = null;
            this.recordSeriesHintTextBox.LeaveOnEnter = true;
            this.recordSeriesHintTextBox.Location = new Point(94, 55);
            this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
            this.recordSeriesHintTextBox.PopupEnabled = true;
            this.recordSeriesHintTextBox.ResetTextOnEscape = true;
            this.recordSeriesHintTextBox.Size = new Size(100, 20);
            this.recordSeriesHintTextBox.TabIndex = 5;
            // 
            // seriesDateLabel
            // 
            seriesDateLabel.AutoSize = true;
            seriesDateLabel.Location = new Point(3, 84);
            seriesDateLabel.Name = "seriesDateLabel";
            seriesDateLabel.Size = new Size(63, 13);
            seriesDateLabel.TabIndex = 6;
            seriesDateLabel.Text = "Series &date:";
            // 
            // seriesDateHintTextBox
            // 
            this.seriesDateHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "SeriesDate", true));
            this.seriesDateHintTextBox.ForeColor = SystemColors.WindowText;
            this.seriesDateHintTextBox.HintColor = SystemColors.GrayText;
            this.seriesDateHintTextBox.HintText = null;
            this.seriesDateHintTextBox.LeaveOnEnter = true;
            this.seriesDateHintTextBox.Location = new Point(94, 81);
            this.seriesDateHintTextBox.Name = "seriesDateHintTextBox";
            this.seriesDateHintTextBox.PopupEnabled = true;
            this.seriesDateHintTextBox.ResetTextOnEscape = true;
            this.seriesDateHintTextBox.Size = new Size(100, 20);
            this.seriesDateHintTextBox.TabIndex = 7;
            // 
            // G6_4_LocalRecordBooksArchivedOffsiteSourceView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(stateCountryLabel);
            this.Controls.Add(this.stateCountryHintTextBox);
            this.Controls.Add(countyLabel);
            this.Controls.Add(this.countyHintTextBox);
            this.Controls.Add(recordSeriesLabel);
            this.Controls.Add(this.recordSeriesHintTextBox);
            this.Controls.Add(seriesDateLabel);
            this.Controls.Add(this.seriesDateHintTextBox);
            this.LabelWidth = 94;
            this.Name = "G6_4_LocalRecordBooksArchivedOffsiteSourceView";
            this.Size = new Size(196, 103);
            ((ISupportInitialize)this.bindingSource).EndInit();
            ((ISupportInitialize)this.sources).EndInit();
            ((ISupportInitialize)this.stateCountryHintTextBox).EndInit();
            ((ISupportInitialize)this.countyHintTextBox).EndInit();
            ((ISupportInitialize)this.recordSeriesHintTextBox).EndInit();
            ((ISupportInitialize)this.seriesDateHintTextBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    [ToolboxItem(false)]
    class G6_5_StateAppealsCourtRecordBookSourceView : SourceView {
        private IContainer components;
        private HintTextBox stateCountryHintTextBox;
        private HintTextBox recordSeriesHintTextBox;
        private HintTextBox seriesNumberHintTextBox;

        public G6_5_StateAppealsCourtRecordBookSourceView() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// With three rows at y 3, 29 and 55, the last box ends at 75, so the height drops to 77.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.stateCountryHintTextBox = new HintTextBox(this.components);
            this.recordSeriesHintTextBox = new HintTextBox(this.components);
            this.seriesNumberHintTextBox = new HintTextBox(this.components);
            Label stateCountryLabel = new Label();
            Label recordSeriesLabel = new Label();
            Label seriesNumberLabel = new Label();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            ((ISupportInitialize)this.sources).BeginInit();
            ((ISupportInitialize)this.stateCountryHintTextBox).BeginInit();
            ((ISupportInitialize)this.recordSeriesHintTextBox).BeginInit();
            ((ISupportInitialize)this.seriesNumberHintTextBox).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G6_5_StateAppealsCourtRecordBookSource";
            // 
            // stateCountryLabel
            // 
            stateCountryLabel.AutoSize = true;
            stateCountryLabel.Location = new Point(3, 6);
            stateCountryLabel.Name = "stateCountryLabel";
            stateCountryLabel.Size = new Size(85, 13);
            stateCountryLabel.TabIndex = 0;
            stateCountryLabel.Text = "St&ate or country:";
            // 
            // stateCountryHintTextBox
            // 
            this.stateCountryHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "StateCountry", true));
            this.stateCountryHintTextBox.ForeColor = SystemColors.WindowText;
            this.stateCountryHintTextBox.HintColor = SystemColors.GrayText;
            this.stateCountryHintTextBox.HintText = null;
            this.stateCountryHintTextBox.LeaveOnEnter = true;
            this.stateCountryHintTextBox.Location = new Point(94, 3);
            this.stateCountryHintTextBox.Name = "stateCountryHintTextBox";
            this.stateCountryHintTextBox.PopupEnabled = true;
            this.stateCountryHintTextBox.ResetTextOnEscape = true;
            this.stateCountryHintTextBox.Size = new Size(100, 20);
            this.stateCountryHintTextBox.TabIndex = 1;
            // 
            // recordSeriesLabel
            // 
            recordSeriesLabel.AutoSize = true;
            recordSeriesLabel.Location = new Point(3, 32);
            recordSeriesLabel.Name = "recordSeriesLabel";
            recordSeriesLabel.Size = new Size(75, 13);
            recordSeriesLabel.TabIndex = 2;
            recordSeriesLabel.Text = "Record ser&ies:";
            // 
            // recordSeriesHintTextBox
            // 
            this.recordSeriesHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "RecordSeries", true));
            this.recordSeriesHintTextBox.ForeColor = SystemColors.WindowText;
            this.recordSeriesHintTextBox.HintColor = SystemColors.GrayText;
            this.recordSeriesHintTextBox.HintText = null;
            this.recordSeriesHintTextBox.LeaveOnEnter = true;
            this.recordSeriesHintTextBox.Location = new Point(94, 29);
            this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
            this.recordSeriesHintTextBox.PopupEnabled = true;
            this.recordSeriesHintTextBox.ResetTextOnEscape = true;
            this.recordSeriesHintTextBox.Size = new Size(100, 20);
            this.recordSeriesHintTextBox.TabIndex = 3;
            // 
            // seriesNumberLabel
            // 
            seriesNumberLabel.AutoSize = true;
            seriesNumberLabel.Location = new Point(3, 58);
            seriesNumberLabel.Name = "seriesNumberLabel";
            seriesNumberLabel.Size = new Size(77, 13);
            seriesNumberLabel.TabIndex = 4;
            seriesNumberLabel.Text = "Series num&ber:";
            // 
            // seriesNumberHintTextBox
            // 
            this.seriesNumberHintTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "SeriesNumber", true));
            this.seriesNumberHintTextBox.ForeColor = SystemColors.WindowText;
            this.seriesNumberHintTextBox.HintColor = SystemColors.GrayText;
            this.seriesNumberHintTextBox.HintText = null;
            this.seriesNumberHintTextBox.LeaveOnEnter = true;
            this.seriesNumberHintTextBox.Location = new Point(94, 55);
            this.seriesNumberHintTextBox.Name = "seriesNumberHintTextBox";
            this.seriesNumberHintTextBox.PopupEnabled = true;
            this.seriesNumberHintTextBox.ResetTextOnEscape = true;
            this.seriesNumberHintTextBox.Size = new Size(100, 20);
            this.seriesNumberHintTextBox.TabIndex = 5;
            // 
            // G6_5_StateAppealsCourtRecordBookSourceView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(stateCountryLabel);
            this.Controls.Add(this.stateCountryHintTextBox);
            this.Controls.Add(recordSeriesLabel);
            this.Controls.Add(this.recordSeriesHintTextBox);
            this.Controls.Add(seriesNumberLabel);
            this.Controls.Add(this.seriesNumberHintTextBox);
            this.LabelWidth = 94;
            this.Name = "G6_5_StateAppealsCourtRecordBookSourceView";
            this.Size = new Size(196, 77);
            ((ISupportInitialize)this.bindingSource).EndInit();
            ((ISupportInitialize)this.sources).EndInit();
            ((ISupportInitialize)this.stateCountryHintTextBox).EndInit();
            ((ISupportInitialize)this.recordSeriesHintTextBox).EndInit();
            ((ISupportInitialize)this.seriesNumberHintTextBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
