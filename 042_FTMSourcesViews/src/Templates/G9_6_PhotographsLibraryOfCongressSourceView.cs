/*
 * Shows four label and text box rows for a photograph held by a library. Each text box's Text is
 * bound, with formatting on, through the inherited bindingSource to a same-named property of the
 * "G9_6_PhotographsLibraryOfCongressSource" data member. The constructor lays out the controls,
 * and Dispose releases the container that owns the text boxes.
 */
using System.Windows.Forms;

using FTM.Shared;

using Microsoft.Practices.CompositeUI.UIElements;

namespace FTM.Sources.Views.Templates
{
    /// <summary>
    /// Photographs from Library-of-Congress view.
    /// </summary>
    /// <seealso cref="FTM.Sources.Views.SourceView"/>
    [System.ComponentModel.ToolboxItem(false)]
    internal class G9_6_PhotographsLibraryOfCongressSourceView : SourceView
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="G9_6_PhotographsLibraryOfCongressSourceView" /> class.
        /// </summary>
        public G9_6_PhotographsLibraryOfCongressSourceView()
        {
            // The SourceView constructor runs first, so bindingSource and sources exist before
            // their DataMember and BeginInit calls here.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // This disposes all four text boxes, since each was created with this container.
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The boxes start at x = 84, the LabelWidth, and are 100 px wide, which gives 184 px
        /// within the 186 px view. The rows are 26 px apart, so the fourth row ends at 81 + 20 =
        /// 101, within the 103 px height.
        /// </summary>
        private FTM.Shared.Controls.HintTextBox subseriesTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox seriesTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
        private FTM.Shared.Controls.HintTextBox divisionHintTextBox;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.Label subseriesTitleLabel = 
                new System.Windows.Forms.Label();
            System.Windows.Forms.Label seriesTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label divisionLabel = new System.Windows.Forms.Label();
            subseriesTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            seriesTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            divisionHintTextBox = new FTM.Shared.Controls.HintTextBox(components);
            ((System.ComponentModel.ISupportInitialize)(bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(subseriesTitleHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(seriesTitleHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(collectionHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(divisionHintTextBox)).BeginInit();
            SuspendLayout();
            // 
            // bindingSource
            // 
            bindingSource.DataMember = "G9_6_PhotographsLibraryOfCongressSource";
            // 
            // subseriesTitleLabel
            // 
            subseriesTitleLabel.AutoSize = true;
            subseriesTitleLabel.Location = new System.Drawing.Point(3, 6);
            subseriesTitleLabel.Name = "subseriesTitleLabel";
            subseriesTitleLabel.Size = new System.Drawing.Size(75, 13);
            subseriesTitleLabel.TabIndex = 0;
            subseriesTitleLabel.Text = "S&ubseries title:";
            // 
            // subseriesTitleHintTextBox
            // 
            subseriesTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SubseriesTitle", true));
            subseriesTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            subseriesTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            subseriesTitleHintTextBox.HintText = null;
            subseriesTitleHintTextBox.LeaveOnEnter = true;
            subseriesTitleHintTextBox.Location = new System.Drawing.Point(84, 3);
            subseriesTitleHintTextBox.Name = "subseriesTitleHintTextBox";
            subseriesTitleHintTextBox.PopupEnabled = true;
            subseriesTitleHintTextBox.ResetTextOnEscape = true;
            subseriesTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            subseriesTitleHintTextBox.TabIndex = 1;
            // 
            // seriesTitleLabel
            // 
            seriesTitleLabel.AutoSize = true;
            seriesTitleLabel.Location = new System.Drawing.Point(3, 32);
            seriesTitleLabel.Name = "seriesTitleLabel";
            seriesTitleLabel.Size = new System.Drawing.Size(58, 13);
            seriesTitleLabel.TabIndex = 2;
            seriesTitleLabel.Text = "Ser&ies title:";
            // 
            // seriesTitleHintTextBox
            // 
            seriesTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesTitle", true));
            seriesTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            seriesTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            seriesTitleHintTextBox.HintText = null;
            seriesTitleHintTextBox.LeaveOnEnter = true;
            seriesTitleHintTextBox.Location = new System.Drawing.Point(84, 29);
            seriesTitleHintTextBox.Name = "seriesTitleHintTextBox";
            seriesTitleHintTextBox.PopupEnabled = true;
            seriesTitleHintTextBox.ResetTextOnEscape = true;
            seriesTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            seriesTitleHintTextBox.TabIndex = 3;
            // 
            // collectionLabel
            // 
            collectionLabel.AutoSize = true;
            collectionLabel.Location = new System.Drawing.Point(3, 58);
            collectionLabel.Name = "collectionLabel";
            collectionLabel.Size = new System.Drawing.Size(56, 13);
            collectionLabel.TabIndex = 4;
            collectionLabel.Text = "Co&llection:";
            // 
            // collectionHintTextBox
            // 
            collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            collectionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            collectionHintTextBox.HintText = null;
            collectionHintTextBox.LeaveOnEnter = true;
            collectionHintTextBox.Location = new System.Drawing.Point(84, 55);
            collectionHintTextBox.Name = "collectionHintTextBox";
            collectionHintTextBox.PopupEnabled = true;
            collectionHintTextBox.ResetTextOnEscape = true;
            collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            collectionHintTextBox.TabIndex = 5;
            // 
            // divisionLabel
            // 
            divisionLabel.AutoSize = true;
            divisionLabel.Location = new System.Drawing.Point(3, 84);
            divisionLabel.Name = "divisionLabel";
            divisionLabel.Size = new System.Drawing.Size(47, 13);
            divisionLabel.TabIndex = 6;
            divisionLabel.Text = "&Division:";
            // 
            // divisionHintTextBox
            // 
            divisionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Division", true));
            divisionHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            divisionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            divisionHintTextBox.HintText = null;
            divisionHintTextBox.LeaveOnEnter = true;
            divisionHintTextBox.Location = new System.Drawing.Point(84, 81);
            divisionHintTextBox.Name = "divisionHintTextBox";
            divisionHintTextBox.PopupEnabled = true;
            divisionHintTextBox.ResetTextOnEscape = true;
            divisionHintTextBox.Size = new System.Drawing.Size(100, 20);
            divisionHintTextBox.TabIndex = 7;
            // 
            // G9_6_PhotographsLibraryOfCongressSourceView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(subseriesTitleLabel);
            Controls.Add(subseriesTitleHintTextBox);
            Controls.Add(seriesTitleLabel);
            Controls.Add(seriesTitleHintTextBox);
            Controls.Add(collectionLabel);
            Controls.Add(collectionHintTextBox);
            Controls.Add(divisionLabel);
            Controls.Add(divisionHintTextBox);
            LabelWidth = 84;
            Name = "G9_6_PhotographsLibraryOfCongressSourceView";
            Size = new System.Drawing.Size(186, 103);
            ((System.ComponentModel.ISupportInitialize)(bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(subseriesTitleHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(seriesTitleHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(collectionHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(divisionHintTextBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
