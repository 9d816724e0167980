/*
 * Three labelled hint text boxes are bound to Organization, FileTitle and ItemType on the
 * G2_10_ArchivedOffSiteSource data member. The item type/format box binds to ItemType rather than
 * to a property named after the box.
 */
namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using FTM.Shared.Controls;

    [ToolboxItem(false)]
    internal class G2_10_ArchivedOffSiteSourceView : FTM.Sources.Views.Templates.SourceView
    {
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox organizationHintTextBox;
        private FTM.Shared.Controls.HintTextBox fileTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox itemTypeFormatHintTextBox;

        public G2_10_ArchivedOffSiteSourceView()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The labels are plain locals, but once added to Controls they are disposed along with
            // the view by base.Dispose.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label organizationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label fileTitleLabel = new System.Windows.Forms.Label();
            organizationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            fileTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label itemTypeFormatLabel = new System.Windows.Forms.Label();
            itemTypeFormatHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G2_10_ArchivedOffSiteSource";
            // 
            // organizationLabel
            // 
            organizationLabel.AutoSize = true;
            organizationLabel.Location = new System.Drawing.Point(3, 6);
            organizationLabel.Name = "organizationLabel";
            organizationLabel.Size = new System.Drawing.Size(69, 13);
            organizationLabel.TabIndex = 0;
            organizationLabel.Text = "Org&anization:";
            // 
            // organizationHintTextBox
            // 
            organizationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Organization", true));
            organizationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            organizationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            organizationHintTextBox.HintText = null;
            organizationHintTextBox.LeaveOnEnter = true;
            organizationHintTextBox.Location = new System.Drawing.Point(101, 3);
            organizationHintTextBox.Name = "organizationHintTextBox";
            organizationHintTextBox.ResetTextOnEscape = true;
            organizationHintTextBox.Size = new System.Drawing.Size(100, 20);
            organizationHintTextBox.TabIndex = 1;
            // 
            // fileTitleLabel
            // 
            fileTitleLabel.AutoSize = true;
            fileTitleLabel.Location = new System.Drawing.Point(3, 32);
            fileTitleLabel.Name = "fileTitleLabel";
            fileTitleLabel.Size = new System.Drawing.Size(45, 13);
            fileTitleLabel.TabIndex = 2;
            fileTitleLabel.Text = "&File title:";
            // 
            // fileTitleHintTextBox
            // 
            fileTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FileTitle", true));
            fileTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            fileTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            fileTitleHintTextBox.HintText = null;
            fileTitleHintTextBox.LeaveOnEnter = true;
            fileTitleHintTextBox.Location = new System.Drawing.Point(101, 29);
            fileTitleHintTextBox.Name = "fileTitleHintTextBox";
            fileTitleHintTextBox.ResetTextOnEscape = true;
            fileTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            fileTitleHintTextBox.TabIndex = 3;
            // 
            // itemTypeFormatLabel
            // 
            itemTypeFormatLabel.AutoSize = true;
            itemTypeFormatLabel.Location = new System.Drawing.Point(3, 58);
            itemTypeFormatLabel.Name = "itemTypeFormatLabel";
            itemTypeFormatLabel.Size = new System.Drawing.Size(87, 13);
            itemTypeFormatLabel.TabIndex = 4;
            itemTypeFormatLabel.Text = "&Item type/format:";
            // 
            // itemTypeFormatHintTextBox
            // 
            itemTypeFormatHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ItemType", true));
            itemTypeFormatHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            itemTypeFormatHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            itemTypeFormatHintTextBox.HintText = null;
            itemTypeFormatHintTextBox.LeaveOnEnter = true;
            itemTypeFormatHintTextBox.Location = new System.Drawing.Point(101, 55);
            itemTypeFormatHintTextBox.Name = "itemTypeFormatHintTextBox";
            itemTypeFormatHintTextBox.ResetTextOnEscape = true;
            itemTypeFormatHintTextBox.Size = new System.Drawing.Size(100, 20);
            itemTypeFormatHintTextBox.TabIndex = 5;
            // 
            // G2_10_ArchivedOffSiteSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(organizationLabel);
            this.Controls.Add(organizationHintTextBox);
            this.Controls.Add(fileTitleLabel);
            this.Controls.Add(fileTitleHintTextBox);
            this.Controls.Add(itemTypeFormatLabel);
            this.Controls.Add(itemTypeFormatHintTextBox);
            this.LabelWidth = 101;
            this.Name = "G2_10_ArchivedOffSiteSourceView";
            this.Size = new System.Drawing.Size(205, 79);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
