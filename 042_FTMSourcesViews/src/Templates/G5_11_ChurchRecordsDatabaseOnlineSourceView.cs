/*
 * Builds a fixed form of six label and text box pairs whose Text is bound, through the inherited
 * bindingSource, to the CompilerSurname, CompilerForenames, DatabaseTitle, WebsiteTitle, URL and
 * Year fields of the G5_11_ChurchRecordsDatabaseOnlineSource member. The constructor builds
 * everything once, and Dispose releases the container the text boxes were created with before the
 * base cleans up.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Sources.Views.Templates
{
		[System.ComponentModel.ToolboxItem(false)]
		internal class G5_11_ChurchRecordsDatabaseOnlineSourceView : SourceView
		{
        public G5_11_ChurchRecordsDatabaseOnlineSourceView()
        {
            // Every control field stays null until this runs.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // disposing is false when called from a finalizer, where other managed objects must
            // not be touched.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows are 26 pixels apart, and the text boxes start at x 117 to match LabelWidth, so the
        /// last box ends at 133 + 20 = 153, inside the 156-pixel height.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.compilerSurnameLabel = new System.Windows.Forms.Label();
            this.compilerSurnameHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.compilerForenamesLabel = new System.Windows.Forms.Label();
            this.compilerForenamesHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.databaseTitleLabel = new System.Windows.Forms.Label();
            this.databaseTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.websiteTitleLabel = new System.Windows.Forms.Label();
            this.websiteTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.uRLLabel = new System.Windows.Forms.Label();
            this.uRLHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearLabel = new System.Windows.Forms.Label();
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G5_11_ChurchRecordsDatabaseOnlineSource";
            // 
            // compilerSurnameLabel
            // 
            this.compilerSurnameLabel.AutoSize = true;
            this.compilerSurnameLabel.Location = new System.Drawing.Point(3, 6);
            this.compilerSurnameLabel.Name = "compilerSurnameLabel";
            this.compilerSurnameLabel.Size = new System.Drawing.Size(93, 13);
            this.compilerSurnameLabel.TabIndex = 0;
            this.compilerSurnameLabel.Text = "Compiler surn&ame:";
            // 
            // compilerSurnameHintTextBox
            // 
            this.compilerSurnameHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CompilerSurname", true));
            this.compilerSurnameHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.compilerSurnameHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.compilerSurnameHintTextBox.HintText = null;
            this.compilerSurnameHintTextBox.LeaveOnEnter = true;
            this.compilerSurnameHintTextBox.Location = new System.Drawing.Point(117, 3);
            this.compilerSurnameHintTextBox.Name = "compilerSurnameHintTextBox";
            this.compilerSurnameHintTextBox.PopupEnabled = true;
            this.compilerSurnameHintTextBox.ResetTextOnEscape = true;
            this.compilerSurnameHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.compilerSurnameHintTextBox.TabIndex = 1;
            // 
            // compilerForenamesLabel
            // 
            this.compilerForenamesLabel.AutoSize = true;
            this.compilerForenamesLabel.Location = new System.Drawing.Point(3, 32);
            this.compilerForenamesLabel.Name = "compilerForenamesLabel";
            this.compilerForenamesLabel.Size = new System.Drawing.Size(108, 13);
            this.compilerForenamesLabel.TabIndex = 2;
            this.compilerForenamesLabel.Text = "Compiler &forename(s):";
            // 
            // compilerForenamesHintTextBox
            // 
            this.compilerForenamesHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CompilerForenames", true));
            this.compilerForenamesHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.compilerForenamesHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.compilerForenamesHintTextBox.HintText = null;
            this.compilerForenamesHintTextBox.LeaveOnEnter = true;
            this.compilerForenamesHintTextBox.Location = new System.Drawing.Point(117, 29);
            this.compilerForenamesHintTextBox.Name = "compilerForenamesHintTextBox";
            this.compilerForenamesHintTextBox.PopupEnabled = true;
            this.compilerForenamesHintTextBox.ResetTextOnEscape = true;
            this.compilerForenamesHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.compilerForenamesHintTextBox.TabIndex = 3;
            // 
            // databaseTitleLabel
            // 
            this.databaseTitleLabel.AutoSize = true;
            this.databaseTitleLabel.Location = new System.Drawing.Point(3, 58);
            this.databaseTitleLabel.Name = "databaseTitleLabel";
            this.databaseTitleLabel.Size = new System.Drawing.Size(75, 13);
            this.databaseTitleLabel.TabIndex = 4;
            this.databaseTitleLabel.Text = "&Database title:";
            // 
            // databaseTitleHintTextBox
            // 
            this.databaseTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatabaseTitle", true));
            this.databaseTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.databaseTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.databaseTitleHintTextBox.HintText = null;
            this.databaseTitleHintTextBox.LeaveOnEnter = true;
            this.databaseTitleHintTextBox.Location = new System.Drawing.Point(117, 55);
            this.databaseTitleHintTextBox.Name = "databaseTitleHintTextBox";
            this.databaseTitleHintTextBox.PopupEnabled = true;
            this.databaseTitleHintTextBox.ResetTextOnEscape = true;
            this.databaseTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.databaseTitleHintTextBox.TabIndex = 5;
            // 
            // websiteTitleLabel
            // 
            this.websiteTitleLabel.AutoSize = true;
            this.websiteTitleLabel.Location = new System.Drawing.Point(3, 84);
            this.websiteTitleLabel.Name = "websiteTitleLabel";
            this.websiteTitleLabel.Size = new System.Drawing.Size(68, 13);
            this.websiteTitleLabel.TabIndex = 6;
            this.websiteTitleLabel.Text = "&Website title:";
            // 
            // websiteTitleHintTextBox
            // 
            this.websiteTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "WebsiteTitle", true));
            this.websiteTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.websiteTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.websiteTitleHintTextBox.HintText = null;
            this.websiteTitleHintTextBox.LeaveOnEnter = true;
            this.websiteTitleHintTextBox.Location = new System.Drawing.Point(117, 81);
            this.websiteTitleHintTextBox.Name = "websiteTitleHintTextBox";
            this.websiteTitleHintTextBox.PopupEnabled = true;
            this.websiteTitleHintTextBox.ResetTextOnEscape = true;
            this.websiteTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.websiteTitleHintTextBox.TabIndex = 7;
            // 
            // uRLLabel
            // 
            this.uRLLabel.AutoSize = true;
            this.uRLLabel.Location = new System.Drawing.Point(3, 110);
            this.uRLLabel.Name = "uRLLabel";
            this.uRLLabel.Size = new System.Drawing.Size(32, 13);
            this.uRLLabel.TabIndex = 8;
            this.uRLLabel.Text = "&URL:";
            // 
            // uRLHintTextBox
            // 
            this.uRLHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "URL", true));
            this.uRLHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.uRLHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.uRLHintTextBox.HintText = null;
            this.uRLHintTextBox.LeaveOnEnter = true;
            this.uRLHintTextBox.Location = new System.Drawing.Point(117, 107);
            this.uRLHintTextBox.Name = "uRLHintTextBox";
            this.uRLHintTextBox.PopupEnabled = true;
            this.uRLHintTextBox.ResetTextOnEscape = true;
            this.uRLHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.uRLHintTextBox.TabIndex = 9;
            // 
            // yearLabel
            // 
            this.yearLabel.AutoSize = true;
            this.yearLabel.Location = new System.Drawing.Point(3, 136);
            this.yearLabel.Name = "yearLabel";
            this.yearLabel.Size = new System.Drawing.Size(32, 13);
            this.yearLabel.TabIndex = 10;
            this.yearLabel.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(117, 133);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.PopupEnabled = true;
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 11;
            // 
            // G5_11_ChurchRecordsDatabaseOnlineSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.compilerSurnameLabel);
            this.Controls.Add(this.compilerSurnameHintTextBox);
            this.Controls.Add(this.compilerForenamesLabel);
            this.Controls.Add(this.compilerForenamesHintTextBox);
            this.Controls.Add(this.databaseTitleLabel);
            this.Controls.Add(this.databaseTitleHintTextBox);
            this.Controls.Add(this.websiteTitleLabel);
            this.Controls.Add(this.websiteTitleHintTextBox);
            this.Controls.Add(this.uRLLabel);
            this.Controls.Add(this.uRLHintTextBox);
            this.Controls.Add(this.yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 117;
            this.Name = "G5_11_ChurchRecordsDatabaseOnlineSourceView";
            this.Size = new System.Drawing.Size(220, 156);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Fields

        private System.ComponentModel.IContainer components;
        #endregion
        #region UpgradedControlDeclarations

        private System.Windows.Forms.Label compilerSurnameLabel;
        private FTM.Shared.Controls.HintTextBox compilerSurnameHintTextBox;
        private System.Windows.Forms.Label compilerForenamesLabel;
        private FTM.Shared.Controls.HintTextBox compilerForenamesHintTextBox;
        private System.Windows.Forms.Label databaseTitleLabel;
        private FTM.Shared.Controls.HintTextBox databaseTitleHintTextBox;
        private System.Windows.Forms.Label websiteTitleLabel;
        private FTM.Shared.Controls.HintTextBox websiteTitleHintTextBox;
        private System.Windows.Forms.Label uRLLabel;
        private FTM.Shared.Controls.HintTextBox uRLHintTextBox;
        private System.Windows.Forms.Label yearLabel;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;
        #endregion
    }
}
