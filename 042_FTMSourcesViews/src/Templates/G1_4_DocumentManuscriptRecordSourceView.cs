/*
 * Lays out a four-row form that edits one manuscript-document source record. Each labelled
 * HintTextBox binds its Text, with formatting enabled, to a property of the base bindingSource,
 * whose DataMember selects G1_4_DocumentManuscriptRecordSource. InitializeComponent runs from the
 * constructor and wraps setup in BeginInit/EndInit and SuspendLayout/ResumeLayout, so bindings and
 * layout are applied once at the end.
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
    internal class G1_4_DocumentManuscriptRecordSourceView : SourceView
    {
        /// <summary>
        /// Container passed to each HintTextBox constructor and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox documentTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox seriesNumberHintTextBox;
        private FTM.Shared.Controls.HintTextBox seriesNameHintTextBox;
        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
        private System.Windows.Forms.Label documentTitleLabel;
        private System.Windows.Forms.Label seriesNumberLabel;
        private System.Windows.Forms.Label seriesNameLabel;
        private System.Windows.Forms.Label collectionLabel;

        public G1_4_DocumentManuscriptRecordSourceView()
        {
            // Rows sit 26 pixels apart (Y 3, 29, 55, 81). Each label's even tab index comes just
            // before its box's odd one, so a label mnemonic such as Alt+D moves focus to the box
            // after it.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.documentTitleLabel = new System.Windows.Forms.Label();
            this.seriesNumberLabel = new System.Windows.Forms.Label();
            this.seriesNameLabel = new System.Windows.Forms.Label();
            this.collectionLabel = new System.Windows.Forms.Label();
            this.documentTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.seriesNumberHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.seriesNameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_4_DocumentManuscriptRecordSource";
            // 
            // documentTitleLabel
            // 
            this.documentTitleLabel.AutoSize = true;
            this.documentTitleLabel.Location = new System.Drawing.Point(3, 6);
            this.documentTitleLabel.Name = "documentTitleLabel";
            this.documentTitleLabel.Size = new System.Drawing.Size(78, 13);
            this.documentTitleLabel.TabIndex = 0;
            this.documentTitleLabel.Text = "&Document title:";
            // 
            // seriesNumberLabel
            // 
            this.seriesNumberLabel.AutoSize = true;
            this.seriesNumberLabel.Location = new System.Drawing.Point(3, 32);
            this.seriesNumberLabel.Name = "seriesNumberLabel";
            this.seriesNumberLabel.Size = new System.Drawing.Size(77, 13);
            this.seriesNumberLabel.TabIndex = 2;
            this.seriesNumberLabel.Text = "Ser&ies number:";
            // 
            // seriesNameLabel
            // 
            this.seriesNameLabel.AutoSize = true;
            this.seriesNameLabel.Location = new System.Drawing.Point(3, 58);
            this.seriesNameLabel.Name = "seriesNameLabel";
            this.seriesNameLabel.Size = new System.Drawing.Size(68, 13);
            this.seriesNameLabel.TabIndex = 4;
            this.seriesNameLabel.Text = "Series n&ame:";
            // 
            // collectionLabel
            // 
            this.collectionLabel.AutoSize = true;
            this.collectionLabel.Location = new System.Drawing.Point(3, 84);
            this.collectionLabel.Name = "collectionLabel";
            this.collectionLabel.Size = new System.Drawing.Size(56, 13);
            this.collectionLabel.TabIndex = 6;
            this.collectionLabel.Text = "Co&llection:";
            // 
            // documentTitleHintTextBox
            // 
            this.documentTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DocumentTitle", true));
            this.documentTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.documentTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.documentTitleHintTextBox.LeaveOnEnter = true;
            this.documentTitleHintTextBox.Location = new System.Drawing.Point(91, 3);
            this.documentTitleHintTextBox.Name = "documentTitleHintTextBox";
            this.documentTitleHintTextBox.ResetTextOnEscape = true;
            this.documentTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.documentTitleHintTextBox.TabIndex = 1;
            // 
            // seriesNumberHintTextBox
            // 
            this.seriesNumberHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesNumber", true));
            this.seriesNumberHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.seriesNumberHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.seriesNumberHintTextBox.LeaveOnEnter = true;
            this.seriesNumberHintTextBox.Location = new System.Drawing.Point(91, 29);
            this.seriesNumberHintTextBox.Name = "seriesNumberHintTextBox";
            this.seriesNumberHintTextBox.ResetTextOnEscape = true;
            this.seriesNumberHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.seriesNumberHintTextBox.TabIndex = 3;
            // 
            // seriesNameHintTextBox
            // 
            this.seriesNameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesName", true));
            this.seriesNameHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.seriesNameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.seriesNameHintTextBox.LeaveOnEnter = true;
            this.seriesNameHintTextBox.Location = new System.Drawing.Point(91, 55);
            this.seriesNameHintTextBox.Name = "seriesNameHintTextBox";
            this.seriesNameHintTextBox.ResetTextOnEscape = true;
            this.seriesNameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.seriesNameHintTextBox.TabIndex = 5;
            // 
            // collectionHintTextBox
            // 
            this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.LeaveOnEnter = true;
            this.collectionHintTextBox.Location = new System.Drawing.Point(91, 81);
            this.collectionHintTextBox.Name = "collectionHintTextBox";
            this.collectionHintTextBox.ResetTextOnEscape = true;
            this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.collectionHintTextBox.TabIndex = 7;
            // 
            // G1_4_DocumentManuscriptRecordSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.documentTitleLabel);
            this.Controls.Add(this.documentTitleHintTextBox);
            this.Controls.Add(this.seriesNumberLabel);
            this.Controls.Add(this.seriesNumberHintTextBox);
            this.Controls.Add(this.seriesNameLabel);
            this.Controls.Add(this.seriesNameHintTextBox);
            this.Controls.Add(this.collectionLabel);
            this.Controls.Add(this.collectionHintTextBox);
            this.LabelWidth = 91;
            this.Name = "G1_4_DocumentManuscriptRecordSourceView";
            this.Size = new System.Drawing.Size(195, 105);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
