/*
 * Lays out three label and text box pairs bound through the inherited bindingSource to
 * ChurchAuthor, ChurchLocation and RecordSeries of the G5_2_NumberedVolumeHeldByChurchSource
 * member, with text boxes at x 97 to match LabelWidth 97.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
		[System.ComponentModel.ToolboxItem(false)]
		internal class G5_2_NumberedVolumeHeldByChurchSourceView : SourceView
		{
        public G5_2_NumberedVolumeHeldByChurchSourceView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The container is only released on an explicit dispose and only if it was created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Boxes sit at y 3, 29 and 55, with labels 3 pixels lower so their text lines up. The last
        /// box ends at 75, inside the 79-pixel height.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.churchAuthorLabel = new System.Windows.Forms.Label();
            this.churchAuthorHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.churchLocationLabel = new System.Windows.Forms.Label();
            this.churchLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordSeriesLabel = new System.Windows.Forms.Label();
            this.recordSeriesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G5_2_NumberedVolumeHeldByChurchSource";
            // 
            // churchAuthorLabel
            // 
            this.churchAuthorLabel.AutoSize = true;
            this.churchAuthorLabel.Location = new System.Drawing.Point(3, 6);
            this.churchAuthorLabel.Name = "churchAuthorLabel";
            this.churchAuthorLabel.Size = new System.Drawing.Size(79, 13);
            this.churchAuthorLabel.TabIndex = 0;
            this.churchAuthorLabel.Text = "Church/&author:";
            // 
            // churchAuthorHintTextBox
            // 
            this.churchAuthorHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchAuthor", true));
            this.churchAuthorHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.churchAuthorHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.churchAuthorHintTextBox.HintText = null;
            this.churchAuthorHintTextBox.LeaveOnEnter = true;
            this.churchAuthorHintTextBox.Location = new System.Drawing.Point(97, 3);
            this.churchAuthorHintTextBox.Name = "churchAuthorHintTextBox";
            this.churchAuthorHintTextBox.ResetTextOnEscape = true;
            this.churchAuthorHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.churchAuthorHintTextBox.TabIndex = 1;
            // 
            // churchLocationLabel
            // 
            this.churchLocationLabel.AutoSize = true;
            this.churchLocationLabel.Location = new System.Drawing.Point(3, 32);
            this.churchLocationLabel.Name = "churchLocationLabel";
            this.churchLocationLabel.Size = new System.Drawing.Size(84, 13);
            this.churchLocationLabel.TabIndex = 2;
            this.churchLocationLabel.Text = "Church &location:";
            // 
            // churchLocationHintTextBox
            // 
            this.churchLocationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ChurchLocation", true));
            this.churchLocationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.churchLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.churchLocationHintTextBox.HintText = null;
            this.churchLocationHintTextBox.LeaveOnEnter = true;
            this.churchLocationHintTextBox.Location = new System.Drawing.Point(97, 29);
            this.churchLocationHintTextBox.Name = "churchLocationHintTextBox";
            this.churchLocationHintTextBox.ResetTextOnEscape = true;
            this.churchLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.churchLocationHintTextBox.TabIndex = 3;
            // 
            // recordSeriesLabel
            // 
            this.recordSeriesLabel.AutoSize = true;
            this.recordSeriesLabel.Location = new System.Drawing.Point(3, 58);
            this.recordSeriesLabel.Name = "recordSeriesLabel";
            this.recordSeriesLabel.Size = new System.Drawing.Size(75, 13);
            this.recordSeriesLabel.TabIndex = 4;
            this.recordSeriesLabel.Text = "Record ser&ies:";
            // 
            // recordSeriesHintTextBox
            // 
            this.recordSeriesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordSeries", true));
            this.recordSeriesHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.recordSeriesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordSeriesHintTextBox.HintText = null;
            this.recordSeriesHintTextBox.LeaveOnEnter = true;
            this.recordSeriesHintTextBox.Location = new System.Drawing.Point(97, 55);
            this.recordSeriesHintTextBox.Name = "recordSeriesHintTextBox";
            this.recordSeriesHintTextBox.ResetTextOnEscape = true;
            this.recordSeriesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordSeriesHintTextBox.TabIndex = 5;
            // 
            // G5_2_NumberedVolumeHeldByChurchSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.churchAuthorLabel);
            this.Controls.Add(this.churchAuthorHintTextBox);
            this.Controls.Add(this.churchLocationLabel);
            this.Controls.Add(this.churchLocationHintTextBox);
            this.Controls.Add(this.recordSeriesLabel);
            this.Controls.Add(this.recordSeriesHintTextBox);
            this.LabelWidth = 97;
            this.Name = "G5_2_NumberedVolumeHeldByChurchSourceView";
            this.Size = new System.Drawing.Size(201, 79);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Fields

        private System.ComponentModel.IContainer components;
        #endregion
        #region UpgradedControlDeclarations

        private System.Windows.Forms.Label churchAuthorLabel;
        private FTM.Shared.Controls.HintTextBox churchAuthorHintTextBox;
        private System.Windows.Forms.Label churchLocationLabel;
        private FTM.Shared.Controls.HintTextBox churchLocationHintTextBox;
        private System.Windows.Forms.Label recordSeriesLabel;
        private FTM.Shared.Controls.HintTextBox recordSeriesHintTextBox;
        #endregion
    }
}
