namespace FTM.Sources.Views.Templates
{
	partial class G3_9_CemeteryAbstractVerticalFileSourceView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.Label fileTitleLabel;
        System.Windows.Forms.Label creationDateLabel;
        this.fileTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.creationDateHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        fileTitleLabel = new System.Windows.Forms.Label();
        creationDateLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G3_9_CemeteryAbstractVerticalFileSource";
            // 
            // fileTitleHintTextBox
            // 
            this.fileTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FileTitle", true));
            this.fileTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.fileTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.fileTitleHintTextBox.LeaveOnEnter = true;
            this.fileTitleHintTextBox.Location = new System.Drawing.Point(84, 3);
            this.fileTitleHintTextBox.Name = "fileTitleHintTextBox";
            this.fileTitleHintTextBox.ResetTextOnEscape = true;
            this.fileTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.fileTitleHintTextBox.TabIndex = 1;
            // 
            // fileTitleLabel
            // 
            fileTitleLabel.AutoSize = true;
            fileTitleLabel.Location = new System.Drawing.Point(3, 6);
            fileTitleLabel.Name = "fileTitleLabel";
            fileTitleLabel.Size = new System.Drawing.Size(45, 13);
            fileTitleLabel.TabIndex = 0;
            fileTitleLabel.Text = "&File title:";
            // 
            // creationDateHintTextBox
            // 
            this.creationDateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CreationDate", true));
            this.creationDateHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.creationDateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.creationDateHintTextBox.LeaveOnEnter = true;
            this.creationDateHintTextBox.Location = new System.Drawing.Point(84, 29);
            this.creationDateHintTextBox.Name = "creationDateHintTextBox";
            this.creationDateHintTextBox.ResetTextOnEscape = true;
            this.creationDateHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.creationDateHintTextBox.TabIndex = 3;
            // 
            // creationDateLabel
            // 
            creationDateLabel.AutoSize = true;
            creationDateLabel.Location = new System.Drawing.Point(3, 32);
            creationDateLabel.Name = "creationDateLabel";
            creationDateLabel.Size = new System.Drawing.Size(73, 13);
            creationDateLabel.TabIndex = 2;
            creationDateLabel.Text = "Creation &date:";
            // 
            // G3_9_CemeteryAbstractVerticalFileSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(fileTitleLabel);
            this.Controls.Add(this.fileTitleHintTextBox);
            this.Controls.Add(creationDateLabel);
            this.Controls.Add(this.creationDateHintTextBox);
            this.LabelWidth = 84;
            this.Name = "G3_9_CemeteryAbstractVerticalFileSourceView";
            this.Size = new System.Drawing.Size(188, 53);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FTM.Shared.Controls.HintTextBox fileTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox creationDateHintTextBox;
    }
}
