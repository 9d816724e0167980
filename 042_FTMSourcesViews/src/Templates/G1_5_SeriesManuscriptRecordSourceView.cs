/*
 * Builds a two-row form for a series manuscript record source. The series name and collection
 * HintTextBoxes bind Text to the base bindingSource, whose DataMember names
 * G1_5_SeriesManuscriptRecordSource; layout is suspended while the controls are set up.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using FTM.Shared.Controls;

namespace FTM.Sources.Views.Templates
{
    [ToolboxItem(false)]
    internal class G1_5_SeriesManuscriptRecordSourceView : SourceView
    {
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox seriesNameHintTextBox;
        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
        private System.Windows.Forms.Label seriesNameLabel;
        private System.Windows.Forms.Label collectionLabel;

        public G1_5_SeriesManuscriptRecordSourceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit Dispose, not from the finalizer path;
            // base.Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.seriesNameLabel = new System.Windows.Forms.Label();
            this.collectionLabel = new System.Windows.Forms.Label();
            this.seriesNameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_5_SeriesManuscriptRecordSource";
            // 
            // seriesNameLabel
            // 
            this.seriesNameLabel.AutoSize = true;
            this.seriesNameLabel.Location = new System.Drawing.Point(3, 6);
            this.seriesNameLabel.Name = "seriesNameLabel";
            this.seriesNameLabel.Size = new System.Drawing.Size(68, 13);
            this.seriesNameLabel.TabIndex = 0;
            this.seriesNameLabel.Text = "Ser&ies name:";
            // 
            // collectionLabel
            // 
            this.collectionLabel.AutoSize = true;
            this.collectionLabel.Location = new System.Drawing.Point(3, 32);
            this.collectionLabel.Name = "collectionLabel";
            this.collectionLabel.Size = new System.Drawing.Size(56, 13);
            this.collectionLabel.TabIndex = 2;
            this.collectionLabel.Text = "Co&llection:";
            // 
            // seriesNameHintTextBox
            // 
            this.seriesNameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesName", true));
            this.seriesNameHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.seriesNameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.seriesNameHintTextBox.LeaveOnEnter = true;
            this.seriesNameHintTextBox.Location = new System.Drawing.Point(79, 3);
            this.seriesNameHintTextBox.Name = "seriesNameHintTextBox";
            this.seriesNameHintTextBox.ResetTextOnEscape = true;
            this.seriesNameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.seriesNameHintTextBox.TabIndex = 1;
            // 
            // collectionHintTextBox
            // 
            this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.LeaveOnEnter = true;
            this.collectionHintTextBox.Location = new System.Drawing.Point(79, 29);
            this.collectionHintTextBox.Name = "collectionHintTextBox";
            this.collectionHintTextBox.ResetTextOnEscape = true;
            this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.collectionHintTextBox.TabIndex = 3;
            // 
            // G1_5_SeriesManuscriptRecordSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.seriesNameLabel);
            this.Controls.Add(this.seriesNameHintTextBox);
            this.Controls.Add(this.collectionLabel);
            this.Controls.Add(this.collectionHintTextBox);
            this.LabelWidth = 79;
            this.Name = "G1_5_SeriesManuscriptRecordSourceView";
            this.Size = new System.Drawing.Size(183, 53);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
