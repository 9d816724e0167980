namespace FTM.Sources.Views.Templates
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using FTM.Shared.Controls;

    [ToolboxItem(false)]
    internal class G9_16_LibraryOfCongressSourceView : SourceView
    {
        private System.ComponentModel.IContainer components;

        public G9_16_LibraryOfCongressSourceView()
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
            System.Windows.Forms.Label databaseTitleLabel = new System.Windows.Forms.Label();
            this.databaseTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label websiteTitleLabel = new System.Windows.Forms.Label();
            this.websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label uRLLabel = new System.Windows.Forms.Label();
            this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label yearLabel = new System.Windows.Forms.Label();
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G9_16_LibraryOfCongressSource";
            // 
            // databaseTitleLabel
            // 
            databaseTitleLabel.AutoSize = true;
            databaseTitleLabel.Location = new System.Drawing.Point(3, 6);
            databaseTitleLabel.Name = "databaseTitleLabel";
            databaseTitleLabel.Size = new System.Drawing.Size(75, 13);
            databaseTitleLabel.TabIndex = 0;
            databaseTitleLabel.Text = "&Database title:";
            // 
            // databaseTitleHintTextBox
            // 
            this.databaseTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatabaseTitle", true));
            this.databaseTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.databaseTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.databaseTitleHintTextBox.HintText = null;
            this.databaseTitleHintTextBox.LeaveOnEnter = true;
            this.databaseTitleHintTextBox.Location = new System.Drawing.Point(88, 3);
            this.databaseTitleHintTextBox.Name = "databaseTitleHintTextBox";
            this.databaseTitleHintTextBox.ResetTextOnEscape = true;
            this.databaseTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.databaseTitleHintTextBox.TabIndex = 1;
            // 
            // websiteTitleLabel
            // 
            websiteTitleLabel.AutoSize = true;
            websiteTitleLabel.Location = new System.Drawing.Point(3, 32);
            websiteTitleLabel.Name = "websiteTitleLabel";
            websiteTitleLabel.Size = new System.Drawing.Size(68, 13);
            websiteTitleLabel.TabIndex = 2;
            websiteTitleLabel.Text = "&Website title:";
            // 
            // websiteTitleHintTextBox
            // 
            this.websiteTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true));
            this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintText = null;
            this.websiteTitleHintTextBox.LeaveOnEnter = true;
            this.websiteTitleHintTextBox.Location = new System.Drawing.Point(88, 29);
            this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
            this.websiteTitleHintTextBox.ResetTextOnEscape = true;
            this.websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.websiteTitleHintTextBox.TabIndex = 3;
            // 
            // uRLLabel
            // 
            uRLLabel.AutoSize = true;
            uRLLabel.Location = new System.Drawing.Point(3, 58);
            uRLLabel.Name = "uRLLabel";
            uRLLabel.Size = new System.Drawing.Size(32, 13);
            uRLLabel.TabIndex = 4;
            uRLLabel.Text = "&URL:";
            // 
            // uRLHintTextBox
            // 
            this.uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
            this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.uRLHintTextBox.HintText = null;
            this.uRLHintTextBox.LeaveOnEnter = true;
            this.uRLHintTextBox.Location = new System.Drawing.Point(88, 55);
            this.uRLHintTextBox.Name = "uRLHintTextBox";
            this.uRLHintTextBox.ResetTextOnEscape = true;
            this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.uRLHintTextBox.TabIndex = 5;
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
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(88, 81);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 7;
            // 
            // G9_16_LibraryOfCongressSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(databaseTitleLabel);
            this.Controls.Add(this.databaseTitleHintTextBox);
            this.Controls.Add(websiteTitleLabel);
            this.Controls.Add(this.websiteTitleHintTextBox);
            this.Controls.Add(uRLLabel);
            this.Controls.Add(this.uRLHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 88;
            this.Name = "G9_16_LibraryOfCongressSourceView";
            this.Size = new System.Drawing.Size(193, 106);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private HintTextBox databaseTitleHintTextBox;
        private HintTextBox websiteTitleHintTextBox;
        private HintTextBox uRLHintTextBox;
        private HintTextBox yearHintTextBox;
    }
}
