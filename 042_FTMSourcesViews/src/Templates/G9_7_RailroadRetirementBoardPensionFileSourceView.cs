/*
 * Builds a designer-laid-out form that edits one railroad pension file source. Six hint text
 * boxes, each paired with a mnemonic label, are data-bound through the inherited bindingSource to
 * properties of the "G9_7_RailroadRetirementBoardPensionFileSource" member. The constructor runs
 * InitializeComponent, which creates the boxes inside the components container so that Dispose can
 * release them later.
 */
#region Using directives

using FTM.Shared.Controls;
using System.ComponentModel;

#endregion

namespace FTM.Sources.Views.Templates
{

    /// <summary>
    /// ToolboxItem(false) keeps this view out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    class G9_7_RailroadRetirementBoardPensionFileSourceView : SourceView
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="G9_7_RailroadRetirementBoardPensionFileSourceView" /> class.
        /// </summary>
        public G9_7_RailroadRetirementBoardPensionFileSourceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The text boxes were created with the components container, so disposing it releases
            // them; the labels are only in Controls and are left to the base dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - Do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pensionerSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.pensionerForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.fileNumberHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.fileYearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordGroupTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.recordGroupNoHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label pensionerSurnameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label pensionerForenamesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label fileNumberLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label fileYearLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recordGroupTitleLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recordGroupNoLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G9_7_RailroadRetirementBoardPensionFileSource";
            // 
            // pensionerSurnameLabel
            // 
            pensionerSurnameLabel.AutoSize = true;
            pensionerSurnameLabel.Location = new System.Drawing.Point(3, 6);
            pensionerSurnameLabel.Name = "pensionerSurnameLabel";
            pensionerSurnameLabel.Size = new System.Drawing.Size(100, 13);
            pensionerSurnameLabel.TabIndex = 0;
            pensionerSurnameLabel.Text = "&Pensioner surname:";
            // 
            // pensionerSurnameHintTextBox
            // 
            this.pensionerSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PensionerSurname", true));
            this.pensionerSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.pensionerSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.pensionerSurnameHintTextBox.HintText = null;
            this.pensionerSurnameHintTextBox.LeaveOnEnter = true;
            this.pensionerSurnameHintTextBox.Location = new System.Drawing.Point(124, 3);
            this.pensionerSurnameHintTextBox.Name = "pensionerSurnameHintTextBox";
            this.pensionerSurnameHintTextBox.ResetTextOnEscape = true;
            this.pensionerSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.pensionerSurnameHintTextBox.TabIndex = 1;
            // 
            // pensionerForenamesLabel
            // 
            pensionerForenamesLabel.AutoSize = true;
            pensionerForenamesLabel.Location = new System.Drawing.Point(3, 32);
            pensionerForenamesLabel.Name = "pensionerForenamesLabel";
            pensionerForenamesLabel.Size = new System.Drawing.Size(115, 13);
            pensionerForenamesLabel.TabIndex = 2;
            pensionerForenamesLabel.Text = "Pensioner &forename(s):";
            // 
            // pensionerForenamesHintTextBox
            // 
            this.pensionerForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PensionerForenames", true));
            this.pensionerForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.pensionerForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.pensionerForenamesHintTextBox.HintText = null;
            this.pensionerForenamesHintTextBox.LeaveOnEnter = true;
            this.pensionerForenamesHintTextBox.Location = new System.Drawing.Point(124, 29);
            this.pensionerForenamesHintTextBox.Name = "pensionerForenamesHintTextBox";
            this.pensionerForenamesHintTextBox.ResetTextOnEscape = true;
            this.pensionerForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.pensionerForenamesHintTextBox.TabIndex = 3;
            // 
            // fileNumberLabel
            // 
            fileNumberLabel.AutoSize = true;
            fileNumberLabel.Location = new System.Drawing.Point(3, 58);
            fileNumberLabel.Name = "fileNumberLabel";
            fileNumberLabel.Size = new System.Drawing.Size(64, 13);
            fileNumberLabel.TabIndex = 4;
            fileNumberLabel.Text = "File n&umber:";
            // 
            // fileNumberHintTextBox
            // 
            this.fileNumberHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FileNumber", true));
            this.fileNumberHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.fileNumberHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.fileNumberHintTextBox.HintText = null;
            this.fileNumberHintTextBox.LeaveOnEnter = true;
            this.fileNumberHintTextBox.Location = new System.Drawing.Point(124, 55);
            this.fileNumberHintTextBox.Name = "fileNumberHintTextBox";
            this.fileNumberHintTextBox.ResetTextOnEscape = true;
            this.fileNumberHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.fileNumberHintTextBox.TabIndex = 5;
            // 
            // fileYearLabel
            // 
            fileYearLabel.AutoSize = true;
            fileYearLabel.Location = new System.Drawing.Point(3, 84);
            fileYearLabel.Name = "fileYearLabel";
            fileYearLabel.Size = new System.Drawing.Size(49, 13);
            fileYearLabel.TabIndex = 6;
            fileYearLabel.Text = "File &year:";
            // 
            // fileYearHintTextBox
            // 
            this.fileYearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FileYear", true));
            this.fileYearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.fileYearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.fileYearHintTextBox.HintText = null;
            this.fileYearHintTextBox.LeaveOnEnter = true;
            this.fileYearHintTextBox.Location = new System.Drawing.Point(124, 81);
            this.fileYearHintTextBox.Name = "fileYearHintTextBox";
            this.fileYearHintTextBox.ResetTextOnEscape = true;
            this.fileYearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.fileYearHintTextBox.TabIndex = 7;
            // 
            // recordGroupTitleLabel
            // 
            recordGroupTitleLabel.AutoSize = true;
            recordGroupTitleLabel.Location = new System.Drawing.Point(3, 110);
            recordGroupTitleLabel.Name = "recordGroupTitleLabel";
            recordGroupTitleLabel.Size = new System.Drawing.Size(94, 13);
            recordGroupTitleLabel.TabIndex = 8;
            recordGroupTitleLabel.Text = "Recor&d group title:";
            // 
            // recordGroupTitleHintTextBox
            // 
            this.recordGroupTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupTitle", true));
            this.recordGroupTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordGroupTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordGroupTitleHintTextBox.HintText = null;
            this.recordGroupTitleHintTextBox.LeaveOnEnter = true;
            this.recordGroupTitleHintTextBox.Location = new System.Drawing.Point(124, 107);
            this.recordGroupTitleHintTextBox.Name = "recordGroupTitleHintTextBox";
            this.recordGroupTitleHintTextBox.ResetTextOnEscape = true;
            this.recordGroupTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordGroupTitleHintTextBox.TabIndex = 9;
            // 
            // recordGroupNoLabel
            // 
            recordGroupNoLabel.AutoSize = true;
            recordGroupNoLabel.Location = new System.Drawing.Point(3, 136);
            recordGroupNoLabel.Name = "recordGroupNoLabel";
            recordGroupNoLabel.Size = new System.Drawing.Size(113, 13);
            recordGroupNoLabel.TabIndex = 10;
            recordGroupNoLabel.Text = "Record group num&ber:";
            // 
            // recordGroupNoHintTextBox
            // 
            this.recordGroupNoHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupNo", true));
            this.recordGroupNoHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.recordGroupNoHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordGroupNoHintTextBox.HintText = null;
            this.recordGroupNoHintTextBox.LeaveOnEnter = true;
            this.recordGroupNoHintTextBox.Location = new System.Drawing.Point(124, 133);
            this.recordGroupNoHintTextBox.Name = "recordGroupNoHintTextBox";
            this.recordGroupNoHintTextBox.ResetTextOnEscape = true;
            this.recordGroupNoHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordGroupNoHintTextBox.TabIndex = 11;
            // 
            // G9_7_RailroadRetirementBoardPensionFileSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(pensionerSurnameLabel);
            this.Controls.Add(this.pensionerSurnameHintTextBox);
            this.Controls.Add(pensionerForenamesLabel);
            this.Controls.Add(this.pensionerForenamesHintTextBox);
            this.Controls.Add(fileNumberLabel);
            this.Controls.Add(this.fileNumberHintTextBox);
            this.Controls.Add(fileYearLabel);
            this.Controls.Add(this.fileYearHintTextBox);
            this.Controls.Add(recordGroupTitleLabel);
            this.Controls.Add(this.recordGroupTitleHintTextBox);
            this.Controls.Add(recordGroupNoLabel);
            this.Controls.Add(this.recordGroupNoHintTextBox);
            this.LabelWidth = 124;
            this.Name = "G9_7_RailroadRetirementBoardPensionFileSourceView";
            this.Size = new System.Drawing.Size(229, 157);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Owns the six hint text boxes, and stays null until InitializeComponent runs.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.HintTextBox pensionerSurnameHintTextBox;
        private FTM.Shared.Controls.HintTextBox pensionerForenamesHintTextBox;
        private FTM.Shared.Controls.HintTextBox fileNumberHintTextBox;
        private FTM.Shared.Controls.HintTextBox fileYearHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordGroupTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox recordGroupNoHintTextBox;

    }

}
