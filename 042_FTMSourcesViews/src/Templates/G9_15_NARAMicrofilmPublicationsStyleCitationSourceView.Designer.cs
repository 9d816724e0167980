namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using FTM.Shared.Controls;

    [ToolboxItem(false)]
    internal class G9_15_NARAMicrofilmPublicationsStyleCitationSourceView : SourceView
    {
        private System.ComponentModel.IContainer components;

        public G9_15_NARAMicrofilmPublicationsStyleCitationSourceView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label publicationTitleLabel = new System.Windows.Forms.Label();
            this.publicationTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label publicationNumberLabel = new System.Windows.Forms.Label();
            this.publicationNumberHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label numberOfRollsLabel = new System.Windows.Forms.Label();
            this.numberOfRollsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G9_15_NARAMicrofilmPublicationsStyleCitationSource";
            // 
            // publicationTitleLabel
            // 
            publicationTitleLabel.AutoSize = true;
            publicationTitleLabel.Location = new System.Drawing.Point(3, 6);
            publicationTitleLabel.Name = "publicationTitleLabel";
            publicationTitleLabel.Size = new System.Drawing.Size(81, 13);
            publicationTitleLabel.TabIndex = 0;
            publicationTitleLabel.Text = "Publication &title:";
            // 
            // publicationTitleHintTextBox
            // 
            this.publicationTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationTitle", true));
            this.publicationTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publicationTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationTitleHintTextBox.HintText = null;
            this.publicationTitleHintTextBox.LeaveOnEnter = true;
            this.publicationTitleHintTextBox.Location = new System.Drawing.Point(109, 3);
            this.publicationTitleHintTextBox.Name = "publicationTitleHintTextBox";
            this.publicationTitleHintTextBox.ResetTextOnEscape = true;
            this.publicationTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationTitleHintTextBox.TabIndex = 1;
            // 
            // publicationNumberLabel
            // 
            publicationNumberLabel.AutoSize = true;
            publicationNumberLabel.Location = new System.Drawing.Point(3, 32);
            publicationNumberLabel.Name = "publicationNumberLabel";
            publicationNumberLabel.Size = new System.Drawing.Size(100, 13);
            publicationNumberLabel.TabIndex = 2;
            publicationNumberLabel.Text = "&Publication number:";
            // 
            // publicationNumberHintTextBox
            // 
            this.publicationNumberHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationNumber", true));
            this.publicationNumberHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publicationNumberHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationNumberHintTextBox.HintText = null;
            this.publicationNumberHintTextBox.LeaveOnEnter = true;
            this.publicationNumberHintTextBox.Location = new System.Drawing.Point(109, 29);
            this.publicationNumberHintTextBox.Name = "publicationNumberHintTextBox";
            this.publicationNumberHintTextBox.ResetTextOnEscape = true;
            this.publicationNumberHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationNumberHintTextBox.TabIndex = 3;
            // 
            // numberOfRollsLabel
            // 
            numberOfRollsLabel.AutoSize = true;
            numberOfRollsLabel.Location = new System.Drawing.Point(3, 58);
            numberOfRollsLabel.Name = "numberOfRollsLabel";
            numberOfRollsLabel.Size = new System.Drawing.Size(80, 13);
            numberOfRollsLabel.TabIndex = 4;
            numberOfRollsLabel.Text = "Num&ber or rolls:";
            // 
            // numberOfRollsHintTextBox
            // 
            this.numberOfRollsHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NumberOfRolls", true));
            this.numberOfRollsHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.numberOfRollsHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.numberOfRollsHintTextBox.HintText = null;
            this.numberOfRollsHintTextBox.LeaveOnEnter = true;
            this.numberOfRollsHintTextBox.Location = new System.Drawing.Point(109, 55);
            this.numberOfRollsHintTextBox.Name = "numberOfRollsHintTextBox";
            this.numberOfRollsHintTextBox.ResetTextOnEscape = true;
            this.numberOfRollsHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.numberOfRollsHintTextBox.TabIndex = 5;
            // 
            // yearLabel
            // 
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 84);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 6;
            yearLabel.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(109, 81);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 7;
            // 
            // G9_15_NARAMicrofilmPublicationsStyleCitationSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(publicationTitleLabel);
            this.Controls.Add(this.publicationTitleHintTextBox);
            this.Controls.Add(publicationNumberLabel);
            this.Controls.Add(this.publicationNumberHintTextBox);
            this.Controls.Add(numberOfRollsLabel);
            this.Controls.Add(this.numberOfRollsHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 109;
            this.Name = "G9_15_NARAMicrofilmPublicationsStyleCitationSourceView";
            this.Size = new System.Drawing.Size(214, 106);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private HintTextBox publicationTitleHintTextBox;
        private HintTextBox publicationNumberHintTextBox;
        private HintTextBox numberOfRollsHintTextBox;
        private HintTextBox yearHintTextBox;
    }
}
