/*
 * Lays out three label and text box pairs bound through the inherited bindingSource to
 * ChurchAuthor, ChurchLocation and RecordBook of the G5_1_NamedVolumeHeldByChurchSource member,
 * and frees the component container on disposal.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
		[System.ComponentModel.ToolboxItem(false)]
		internal class G5_1_NamedVolumeHeldByChurchSourceView : SourceView
		{
        public G5_1_NamedVolumeHeldByChurchSourceView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each label's TabIndex is one below its text box's, so the ampersand access key in the
        /// label text moves focus to that box. The BeginInit and EndInit calls on the text boxes
        /// bracket their setup.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.churchAuthorLabel = new System.Windows.Forms.Label();
            this.churchAuthorHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.churchLocationLabel = new System.Windows.Forms.Label();
            this.churchLocationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordBookLabel = new System.Windows.Forms.Label();
            this.recordBookHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.churchAuthorHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.churchLocationHintTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordBookHintTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G5_1_NamedVolumeHeldByChurchSource";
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
            this.churchAuthorHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.churchAuthorHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.churchAuthorHintTextBox.HintText = null;
            this.churchAuthorHintTextBox.LeaveOnEnter = true;
            this.churchAuthorHintTextBox.Location = new System.Drawing.Point(93, 3);
            this.churchAuthorHintTextBox.Name = "churchAuthorHintTextBox";
            this.churchAuthorHintTextBox.PopupEnabled = true;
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
            this.churchLocationHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.churchLocationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.churchLocationHintTextBox.HintText = null;
            this.churchLocationHintTextBox.LeaveOnEnter = true;
            this.churchLocationHintTextBox.Location = new System.Drawing.Point(93, 29);
            this.churchLocationHintTextBox.Name = "churchLocationHintTextBox";
            this.churchLocationHintTextBox.PopupEnabled = true;
            this.churchLocationHintTextBox.ResetTextOnEscape = true;
            this.churchLocationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.churchLocationHintTextBox.TabIndex = 3;
            // 
            // recordBookLabel
            // 
            this.recordBookLabel.AutoSize = true;
            this.recordBookLabel.Location = new System.Drawing.Point(3, 58);
            this.recordBookLabel.Name = "recordBookLabel";
            this.recordBookLabel.Size = new System.Drawing.Size(72, 13);
            this.recordBookLabel.TabIndex = 4;
            this.recordBookLabel.Text = "Record &book:";
            // 
            // recordBookHintTextBox
            // 
            this.recordBookHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordBook", true));
            this.recordBookHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordBookHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordBookHintTextBox.HintText = null;
            this.recordBookHintTextBox.LeaveOnEnter = true;
            this.recordBookHintTextBox.Location = new System.Drawing.Point(93, 55);
            this.recordBookHintTextBox.Name = "recordBookHintTextBox";
            this.recordBookHintTextBox.PopupEnabled = true;
            this.recordBookHintTextBox.ResetTextOnEscape = true;
            this.recordBookHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordBookHintTextBox.TabIndex = 5;
            // 
            // G5_1_NamedVolumeHeldByChurchSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.churchAuthorLabel);
            this.Controls.Add(this.churchAuthorHintTextBox);
            this.Controls.Add(this.churchLocationLabel);
            this.Controls.Add(this.churchLocationHintTextBox);
            this.Controls.Add(this.recordBookLabel);
            this.Controls.Add(this.recordBookHintTextBox);
            this.LabelWidth = 93;
            this.Name = "G5_1_NamedVolumeHeldByChurchSourceView";
            this.Size = new System.Drawing.Size(195, 77);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.churchAuthorHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.churchLocationHintTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordBookHintTextBox)).EndInit();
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
        private System.Windows.Forms.Label recordBookLabel;
        private FTM.Shared.Controls.HintTextBox recordBookHintTextBox;
        #endregion
    }
}
