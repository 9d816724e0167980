namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using FTM.Shared.Controls;

    [ToolboxItem(false)]
    internal class G9_14_NARAMicrofilmNARAStyleCitationSourceView : SourceView
    {
        private System.ComponentModel.IContainer components;

        public G9_14_NARAMicrofilmNARAStyleCitationSourceView()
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
            System.Windows.Forms.Label seriesTitleLabel = new System.Windows.Forms.Label();
            this.seriesTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label subgroupTitleLabel = new System.Windows.Forms.Label();
            this.subgroupTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label recordGroupTitleLabel = new System.Windows.Forms.Label();
            this.recordGroupTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label recordGroupNoLabel = new System.Windows.Forms.Label();
            this.recordGroupNoHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label microfilmIDLabel = new System.Windows.Forms.Label();
            this.microfilmIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label numberOfRollsLabel = new System.Windows.Forms.Label();
            this.numberOfRollsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G9_14_NARAMicrofilmNARAStyleCitationSource";
            // 
            // seriesTitleLabel
            // 
            seriesTitleLabel.AutoSize = true;
            seriesTitleLabel.Location = new System.Drawing.Point(3, 6);
            seriesTitleLabel.Name = "seriesTitleLabel";
            seriesTitleLabel.Size = new System.Drawing.Size(58, 13);
            seriesTitleLabel.TabIndex = 0;
            seriesTitleLabel.Text = "Ser&ies title:";
            // 
            // seriesTitleHintTextBox
            // 
            this.seriesTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SeriesTitle", true));
            this.seriesTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.seriesTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.seriesTitleHintTextBox.HintText = null;
            this.seriesTitleHintTextBox.LeaveOnEnter = true;
            this.seriesTitleHintTextBox.Location = new System.Drawing.Point(121, 3);
            this.seriesTitleHintTextBox.Name = "seriesTitleHintTextBox";
            this.seriesTitleHintTextBox.ResetTextOnEscape = true;
            this.seriesTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.seriesTitleHintTextBox.TabIndex = 1;
            // 
            // subgroupTitleLabel
            // 
            subgroupTitleLabel.AutoSize = true;
            subgroupTitleLabel.Location = new System.Drawing.Point(3, 32);
            subgroupTitleLabel.Name = "subgroupTitleLabel";
            subgroupTitleLabel.Size = new System.Drawing.Size(75, 13);
            subgroupTitleLabel.TabIndex = 2;
            subgroupTitleLabel.Text = "Su&bgroup title:";
            // 
            // subgroupTitleHintTextBox
            // 
            this.subgroupTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "SubgroupTitle", true));
            this.subgroupTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.subgroupTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.subgroupTitleHintTextBox.HintText = null;
            this.subgroupTitleHintTextBox.LeaveOnEnter = true;
            this.subgroupTitleHintTextBox.Location = new System.Drawing.Point(121, 29);
            this.subgroupTitleHintTextBox.Name = "subgroupTitleHintTextBox";
            this.subgroupTitleHintTextBox.ResetTextOnEscape = true;
            this.subgroupTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.subgroupTitleHintTextBox.TabIndex = 3;
            // 
            // recordGroupTitleLabel
            // 
            recordGroupTitleLabel.AutoSize = true;
            recordGroupTitleLabel.Location = new System.Drawing.Point(3, 58);
            recordGroupTitleLabel.Name = "recordGroupTitleLabel";
            recordGroupTitleLabel.Size = new System.Drawing.Size(94, 13);
            recordGroupTitleLabel.TabIndex = 4;
            recordGroupTitleLabel.Text = "Record group &title:";
            // 
            // recordGroupTitleHintTextBox
            // 
            this.recordGroupTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupTitle", true));
            this.recordGroupTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.recordGroupTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordGroupTitleHintTextBox.HintText = null;
            this.recordGroupTitleHintTextBox.LeaveOnEnter = true;
            this.recordGroupTitleHintTextBox.Location = new System.Drawing.Point(121, 55);
            this.recordGroupTitleHintTextBox.Name = "recordGroupTitleHintTextBox";
            this.recordGroupTitleHintTextBox.ResetTextOnEscape = true;
            this.recordGroupTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordGroupTitleHintTextBox.TabIndex = 5;
            // 
            // recordGroupNoLabel
            // 
            recordGroupNoLabel.AutoSize = true;
            recordGroupNoLabel.Location = new System.Drawing.Point(3, 84);
            recordGroupNoLabel.Name = "recordGroupNoLabel";
            recordGroupNoLabel.Size = new System.Drawing.Size(113, 13);
            recordGroupNoLabel.TabIndex = 6;
            recordGroupNoLabel.Text = "Record gro&up number:";
            // 
            // recordGroupNoHintTextBox
            // 
            this.recordGroupNoHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RecordGroupNo", true));
            this.recordGroupNoHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.recordGroupNoHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.recordGroupNoHintTextBox.HintText = null;
            this.recordGroupNoHintTextBox.LeaveOnEnter = true;
            this.recordGroupNoHintTextBox.Location = new System.Drawing.Point(121, 81);
            this.recordGroupNoHintTextBox.Name = "recordGroupNoHintTextBox";
            this.recordGroupNoHintTextBox.ResetTextOnEscape = true;
            this.recordGroupNoHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.recordGroupNoHintTextBox.TabIndex = 7;
            // 
            // microfilmIDLabel
            // 
            microfilmIDLabel.AutoSize = true;
            microfilmIDLabel.Location = new System.Drawing.Point(3, 110);
            microfilmIDLabel.Name = "microfilmIDLabel";
            microfilmIDLabel.Size = new System.Drawing.Size(65, 13);
            microfilmIDLabel.TabIndex = 8;
            microfilmIDLabel.Text = "Microfilm I&D:";
            // 
            // microfilmIDHintTextBox
            // 
            this.microfilmIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FilmID", true));
            this.microfilmIDHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.microfilmIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.microfilmIDHintTextBox.HintText = null;
            this.microfilmIDHintTextBox.LeaveOnEnter = true;
            this.microfilmIDHintTextBox.Location = new System.Drawing.Point(121, 107);
            this.microfilmIDHintTextBox.Name = "microfilmIDHintTextBox";
            this.microfilmIDHintTextBox.ResetTextOnEscape = true;
            this.microfilmIDHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.microfilmIDHintTextBox.TabIndex = 9;
            // 
            // numberOfRollsLabel
            // 
            numberOfRollsLabel.AutoSize = true;
            numberOfRollsLabel.Location = new System.Drawing.Point(3, 136);
            numberOfRollsLabel.Name = "numberOfRollsLabel";
            numberOfRollsLabel.Size = new System.Drawing.Size(80, 13);
            numberOfRollsLabel.TabIndex = 10;
            numberOfRollsLabel.Text = "Number of ro&lls:";
            // 
            // numberOfRollsHintTextBox
            // 
            this.numberOfRollsHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NumberOfRolls", true));
            this.numberOfRollsHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.numberOfRollsHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.numberOfRollsHintTextBox.HintText = null;
            this.numberOfRollsHintTextBox.LeaveOnEnter = true;
            this.numberOfRollsHintTextBox.Location = new System.Drawing.Point(121, 133);
            this.numberOfRollsHintTextBox.Name = "numberOfRollsHintTextBox";
            this.numberOfRollsHintTextBox.ResetTextOnEscape = true;
            this.numberOfRollsHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.numberOfRollsHintTextBox.TabIndex = 11;
            // 
            // G9_14_NARAMicrofilmNARAStyleCitationSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(seriesTitleLabel);
            this.Controls.Add(this.seriesTitleHintTextBox);
            this.Controls.Add(subgroupTitleLabel);
            this.Controls.Add(this.subgroupTitleHintTextBox);
            this.Controls.Add(recordGroupTitleLabel);
            this.Controls.Add(this.recordGroupTitleHintTextBox);
            this.Controls.Add(recordGroupNoLabel);
            this.Controls.Add(this.recordGroupNoHintTextBox);
            this.Controls.Add(microfilmIDLabel);
            this.Controls.Add(this.microfilmIDHintTextBox);
            this.Controls.Add(numberOfRollsLabel);
            this.Controls.Add(this.numberOfRollsHintTextBox);
            this.LabelWidth = 121;
            this.Name = "G9_14_NARAMicrofilmNARAStyleCitationSourceView";
            this.Size = new System.Drawing.Size(226, 158);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private HintTextBox seriesTitleHintTextBox;
        private HintTextBox subgroupTitleHintTextBox;
        private HintTextBox recordGroupTitleHintTextBox;
        private HintTextBox recordGroupNoHintTextBox;
        private HintTextBox microfilmIDHintTextBox;
        private HintTextBox numberOfRollsHintTextBox;
    }
}
