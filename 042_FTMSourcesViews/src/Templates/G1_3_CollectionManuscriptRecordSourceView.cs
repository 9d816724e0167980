/*
 * One labelled hint text box, bound to Collection on the G1_3_CollectionManuscriptRecordSource
 * data member, using the same construction pattern as the other views.
 */
namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using FTM.Shared.Controls;

    [ToolboxItem(false)]
    internal class G1_3_CollectionManuscriptRecordSourceView : FTM.Sources.Views.Templates.SourceView
    {
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;

        public G1_3_CollectionManuscriptRecordSourceView()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// LabelWidth is 65, which equals the text box's X offset, so the label column ends where
        /// the box begins.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
            collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G1_3_CollectionManuscriptRecordSource";
            // 
            // collectionLabel
            // 
            collectionLabel.AutoSize = true;
            collectionLabel.Location = new System.Drawing.Point(3, 6);
            collectionLabel.Name = "collectionLabel";
            collectionLabel.Size = new System.Drawing.Size(56, 13);
            collectionLabel.TabIndex = 0;
            collectionLabel.Text = "Co&llection:";
            // 
            // collectionHintTextBox
            // 
            collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            collectionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            collectionHintTextBox.LeaveOnEnter = true;
            collectionHintTextBox.Location = new System.Drawing.Point(65, 3);
            collectionHintTextBox.Name = "collectionHintTextBox";
            collectionHintTextBox.ResetTextOnEscape = true;
            collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            collectionHintTextBox.TabIndex = 1;
            // 
            // G1_3_CollectionManuscriptRecordSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(collectionLabel);
            this.Controls.Add(collectionHintTextBox);
            this.LabelWidth = 65;
            this.Name = "G1_3_CollectionManuscriptRecordSourceView";
            this.Size = new System.Drawing.Size(169, 28);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
