/*
 * Shows six label and text box rows in one column for a map record held by a national archives
 * facility. Each text box's Text is bound, with formatting on, through the inherited bindingSource
 * to a matching property of the "G9_5_MapsNationalArchivesSource" data member. The constructor
 * builds and lays out every control. Dispose then releases the component container that owns the
 * text boxes.
 */
using System.Windows.Forms;

using FTM.Shared;

using Microsoft.Practices.CompositeUI.UIElements;

namespace FTM.Sources.Views.Templates
{
    /// <summary>
    /// Maps from NARA-Regional Facility view.
    /// </summary>
    /// <seealso cref="FTM.Sources.Views.SourceView"/>
    [System.ComponentModel.ToolboxItem(false)]
    internal class G9_5_MapsNationalArchivesSourceView : SourceView
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="G9_5_MapsNationalArchivesSourceView" /> class.
        /// </summary>
        public G9_5_MapsNationalArchivesSourceView()
        {
            // Runs after the SourceView constructor, so the inherited bindingSource and sources
            // already exist when their BeginInit and DataMember calls run here.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is left alone on the finalizer path, when disposing is false.
            if (disposing && (components != null))
            {
                // This also disposes each HintTextBox and the extra BindingSource, since all of
                // them were created with this container.
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource
            g8_5_StateLevelLandWarrantsLooseSourceBindingSource;
        /// <summary>
        /// The boxes sit at x = 122, which matches LabelWidth, and the rows are 26 px apart. The
        /// sixth row starts at 3 + 5 × 26 = 133 and ends at 153, inside the 155 px view.
        /// </summary>
        private FTM.Shared.Controls.HintTextBox fileUnitHintTextBox;
        private FTM.Shared.Controls.HintTextBox fileUnitDateHintTextBox;
        private FTM.Shared.Controls.HintTextBox seriesHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordGroupTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordGroupNoHintTextBox;
        private FTM.Shared.Controls.HintTextBox nARALocationHintTextBox;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.Label fileUnitLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label fileUnitDateLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label seriesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recordGroupTitleLabel = 
                new System.Windows.Forms.Label();
            System.Windows.Forms.Label recordGroupNoLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nARALocationLabel = new System.Windows.Forms.Label();
            g8_5_StateLevelLandWarrantsLooseSourceBindingSource = 
                new System.Windows.Forms.BindingSource(components);
            fileUnitHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            fileUnitDateHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            seriesHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            recordGroupTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            recordGroupNoHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            nARALocationHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            ((System.ComponentModel.ISupportInitialize)(bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                g8_5_StateLevelLandWarrantsLooseSourceBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(fileUnitHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(fileUnitDateHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(seriesHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                recordGroupTitleHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                recordGroupNoHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(
                nARALocationHintTextBox)).BeginInit();
            SuspendLayout();
            // 
            // bindingSource
            // 
            bindingSource.DataMember = "G9_5_MapsNationalArchivesSource";
            // 
            // g8_5_StateLevelLandWarrantsLooseSourceBindingSource
            // 
            g8_5_StateLevelLandWarrantsLooseSourceBindingSource.DataMember = 
                "G8_5_StateLevelLandWarrantsLooseSource";
            g8_5_StateLevelLandWarrantsLooseSourceBindingSource.DataSource = sources;
            // 
            // fileUnitLabel
            // 
            fileUnitLabel.AutoSize = true;
            fileUnitLabel.Location = new System.Drawing.Point(3, 6);
            fileUnitLabel.Name = "fileUnitLabel";
            fileUnitLabel.Size = new System.Drawing.Size(46, 13);
            fileUnitLabel.TabIndex = 0;
            fileUnitLabel.Text = "&File unit:";
            // 
            // fileUnitHintTextBox
            // 
            fileUnitHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FileUnit", true));
            fileUnitHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            fileUnitHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            fileUnitHintTextBox.HintText = null;
            fileUnitHintTextBox.LeaveOnEnter = true;
            fileUnitHintTextBox.Location = new System.Drawing.Point(122, 3);
            fileUnitHintTextBox.Name = "fileUnitHintTextBox";
            fileUnitHintTextBox.PopupEnabled = true;
            fileUnitHintTextBox.ResetTextOnEscape = true;
            fileUnitHintTextBox.Size = new System.Drawing.Size(100, 20);
            fileUnitHintTextBox.TabIndex = 1;
            // 
            // fileUnitDateLabel
            // 
            fileUnitDateLabel.AutoSize = true;
            fileUnitDateLabel.Location = new System.Drawing.Point(3, 32);
            fileUnitDateLabel.Name = "fileUnitDateLabel";
            fileUnitDateLabel.Size = new System.Drawing.Size(70, 13);
            fileUnitDateLabel.TabIndex = 2;
            fileUnitDateLabel.Text = "File unit &date:";
            // 
            // fileUnitDateHintTextBox
            // 
            fileUnitDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FileUnitDate", true));
            fileUnitDateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            fileUnitDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            fileUnitDateHintTextBox.HintText = null;
            fileUnitDateHintTextBox.LeaveOnEnter = true;
            fileUnitDateHintTextBox.Location = new System.Drawing.Point(122, 29);
            fileUnitDateHintTextBox.Name = "fileUnitDateHintTextBox";
            fileUnitDateHintTextBox.PopupEnabled = true;
            fileUnitDateHintTextBox.ResetTextOnEscape = true;
            fileUnitDateHintTextBox.Size = new System.Drawing.Size(100, 20);
            fileUnitDateHintTextBox.TabIndex = 3;
            // 
            // seriesLabel
            // 
            seriesLabel.AutoSize = true;
            seriesLabel.Location = new System.Drawing.Point(3, 58);
            seriesLabel.Name = "seriesLabel";
            seriesLabel.Size = new System.Drawing.Size(39, 13);
            seriesLabel.TabIndex = 4;
            seriesLabel.Text = "Ser&ies:";
            // 
            // seriesHintTextBox
            // 
            seriesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Series", true));
            seriesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            seriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            seriesHintTextBox.HintText = null;
            seriesHintTextBox.LeaveOnEnter = true;
            seriesHintTextBox.Location = new System.Drawing.Point(122, 55);
            seriesHintTextBox.Name = "seriesHintTextBox";
            seriesHintTextBox.PopupEnabled = true;
            seriesHintTextBox.ResetTextOnEscape = true;
            seriesHintTextBox.Size = new System.Drawing.Size(100, 20);
            seriesHintTextBox.TabIndex = 5;
            // 
            // recordGroupTitleLabel
            // 
            recordGroupTitleLabel.AutoSize = true;
            recordGroupTitleLabel.Location = new System.Drawing.Point(3, 84);
            recordGroupTitleLabel.Name = "recordGroupTitleLabel";
            recordGroupTitleLabel.Size = new System.Drawing.Size(94, 13);
            recordGroupTitleLabel.TabIndex = 6;
            recordGroupTitleLabel.Text = "Record group &title:";
            // 
            // recordGroupTitleHintTextBox
            // 
            recordGroupTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupTitle", true));
            recordGroupTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            recordGroupTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            recordGroupTitleHintTextBox.HintText = null;
            recordGroupTitleHintTextBox.LeaveOnEnter = true;
            recordGroupTitleHintTextBox.Location = new System.Drawing.Point(122, 81);
            recordGroupTitleHintTextBox.Name = "recordGroupTitleHintTextBox";
            recordGroupTitleHintTextBox.PopupEnabled = true;
            recordGroupTitleHintTextBox.ResetTextOnEscape = true;
            recordGroupTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            recordGroupTitleHintTextBox.TabIndex = 7;
            // 
            // recordGroupNoLabel
            // 
            recordGroupNoLabel.AutoSize = true;
            recordGroupNoLabel.Location = new System.Drawing.Point(3, 110);
            recordGroupNoLabel.Name = "recordGroupNoLabel";
            recordGroupNoLabel.Size = new System.Drawing.Size(113, 13);
            recordGroupNoLabel.TabIndex = 8;
            recordGroupNoLabel.Text = "Record gro&up number:";
            // 
            // recordGroupNoHintTextBox
            // 
            recordGroupNoHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupNo", true));
            recordGroupNoHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            recordGroupNoHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            recordGroupNoHintTextBox.HintText = null;
            recordGroupNoHintTextBox.LeaveOnEnter = true;
            recordGroupNoHintTextBox.Location = new System.Drawing.Point(122, 107);
            recordGroupNoHintTextBox.Name = "recordGroupNoHintTextBox";
            recordGroupNoHintTextBox.PopupEnabled = true;
            recordGroupNoHintTextBox.ResetTextOnEscape = true;
            recordGroupNoHintTextBox.Size = new System.Drawing.Size(100, 20);
            recordGroupNoHintTextBox.TabIndex = 9;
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
            nARALocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NARALocation", true));
            nARALocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            nARALocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            nARALocationHintTextBox.HintText = null;
            nARALocationHintTextBox.LeaveOnEnter = true;
            nARALocationHintTextBox.Location = new System.Drawing.Point(122, 133);
            nARALocationHintTextBox.Name = "nARALocationHintTextBox";
            nARALocationHintTextBox.PopupEnabled = true;
            nARALocationHintTextBox.ResetTextOnEscape = true;
            nARALocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            nARALocationHintTextBox.TabIndex = 11;
            // 
            // G9_5_MapsNationalArchivesSourceView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(fileUnitLabel);
            Controls.Add(fileUnitHintTextBox);
            Controls.Add(fileUnitDateLabel);
            Controls.Add(fileUnitDateHintTextBox);
            Controls.Add(seriesLabel);
            Controls.Add(seriesHintTextBox);
            Controls.Add(recordGroupTitleLabel);
            Controls.Add(recordGroupTitleHintTextBox);
            Controls.Add(recordGroupNoLabel);
            Controls.Add(recordGroupNoHintTextBox);
            Controls.Add(nARALocationLabel);
            Controls.Add(nARALocationHintTextBox);
            LabelWidth = 122;
            Name = "G9_5_MapsNationalArchivesSourceView";
            Size = new System.Drawing.Size(224, 155);
            ((System.ComponentModel.ISupportInitialize)(bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                g8_5_StateLevelLandWarrantsLooseSourceBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(fileUnitHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                fileUnitDateHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(seriesHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                recordGroupTitleHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                recordGroupNoHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(
                nARALocationHintTextBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
