namespace FTM.Sources.Views.Templates
{
    partial class G5_8_PublicationSourceView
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.filmTitleLabel = new System.Windows.Forms.Label();
            this.filmTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.numberOfRollsLabel = new System.Windows.Forms.Label();
            this.numberOfRollsHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publisherLabel = new System.Windows.Forms.Label();
            this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.publicationPlaceLabel = new System.Windows.Forms.Label();
            this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.yearLabel = new System.Windows.Forms.Label();
            this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G5_8_PublicationSource";
            // 
            // filmTitleLabel
            // 
            this.filmTitleLabel.AutoSize = true;
            this.filmTitleLabel.Location = new System.Drawing.Point(3, 6);
            this.filmTitleLabel.Name = "filmTitleLabel";
            this.filmTitleLabel.Size = new System.Drawing.Size(47, 13);
            this.filmTitleLabel.TabIndex = 0;
            this.filmTitleLabel.Text = "&Film title:";
            // 
            // filmTitleHintTextBox
            // 
            this.filmTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FilmTitle", true));
            this.filmTitleHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.filmTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.filmTitleHintTextBox.HintText = null;
            this.filmTitleHintTextBox.LeaveOnEnter = true;
            this.filmTitleHintTextBox.Location = new System.Drawing.Point(101, 3);
            this.filmTitleHintTextBox.Name = "filmTitleHintTextBox";
            this.filmTitleHintTextBox.ResetTextOnEscape = true;
            this.filmTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.filmTitleHintTextBox.TabIndex = 1;
            // 
            // numberOfRollsLabel
            // 
            this.numberOfRollsLabel.AutoSize = true;
            this.numberOfRollsLabel.Location = new System.Drawing.Point(3, 32);
            this.numberOfRollsLabel.Name = "numberOfRollsLabel";
            this.numberOfRollsLabel.Size = new System.Drawing.Size(80, 13);
            this.numberOfRollsLabel.TabIndex = 2;
            this.numberOfRollsLabel.Text = "N&umber of rolls:";
            // 
            // numberOfRollsHintTextBox
            // 
            this.numberOfRollsHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NumberOfRolls", true));
            this.numberOfRollsHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.numberOfRollsHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.numberOfRollsHintTextBox.HintText = null;
            this.numberOfRollsHintTextBox.LeaveOnEnter = true;
            this.numberOfRollsHintTextBox.Location = new System.Drawing.Point(101, 29);
            this.numberOfRollsHintTextBox.Name = "numberOfRollsHintTextBox";
            this.numberOfRollsHintTextBox.ResetTextOnEscape = true;
            this.numberOfRollsHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.numberOfRollsHintTextBox.TabIndex = 3;
            // 
            // publisherLabel
            // 
            this.publisherLabel.AutoSize = true;
            this.publisherLabel.Location = new System.Drawing.Point(3, 58);
            this.publisherLabel.Name = "publisherLabel";
            this.publisherLabel.Size = new System.Drawing.Size(53, 13);
            this.publisherLabel.TabIndex = 4;
            this.publisherLabel.Text = "&Publisher:";
            // 
            // publisherHintTextBox
            // 
            this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
            this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintText = null;
            this.publisherHintTextBox.LeaveOnEnter = true;
            this.publisherHintTextBox.Location = new System.Drawing.Point(101, 55);
            this.publisherHintTextBox.Name = "publisherHintTextBox";
            this.publisherHintTextBox.ResetTextOnEscape = true;
            this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publisherHintTextBox.TabIndex = 5;
            // 
            // publicationPlaceLabel
            // 
            this.publicationPlaceLabel.AutoSize = true;
            this.publicationPlaceLabel.Location = new System.Drawing.Point(3, 84);
            this.publicationPlaceLabel.Name = "publicationPlaceLabel";
            this.publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
            this.publicationPlaceLabel.TabIndex = 6;
            this.publicationPlaceLabel.Text = "Pu&blication place:";
            // 
            // publicationPlaceHintTextBox
            // 
            this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
            this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintText = null;
            this.publicationPlaceHintTextBox.LeaveOnEnter = true;
            this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(101, 81);
            this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
            this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
            this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationPlaceHintTextBox.TabIndex = 7;
            // 
            // yearLabel
            // 
            this.yearLabel.AutoSize = true;
            this.yearLabel.Location = new System.Drawing.Point(3, 110);
            this.yearLabel.Name = "yearLabel";
            this.yearLabel.Size = new System.Drawing.Size(32, 13);
            this.yearLabel.TabIndex = 8;
            this.yearLabel.Text = "&Year:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(101, 107);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 9;
            // 
            // G5_8_PublicationSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filmTitleLabel);
            this.Controls.Add(this.filmTitleHintTextBox);
            this.Controls.Add(this.numberOfRollsLabel);
            this.Controls.Add(this.numberOfRollsHintTextBox);
            this.Controls.Add(this.publisherLabel);
            this.Controls.Add(this.publisherHintTextBox);
            this.Controls.Add(this.publicationPlaceLabel);
            this.Controls.Add(this.publicationPlaceHintTextBox);
            this.Controls.Add(this.yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 101;
            this.Name = "G5_8_PublicationSourceView";
            this.Size = new System.Drawing.Size(205, 131);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label filmTitleLabel;
        private FTM.Shared.Controls.HintTextBox filmTitleHintTextBox;
        private System.Windows.Forms.Label numberOfRollsLabel;
        private FTM.Shared.Controls.HintTextBox numberOfRollsHintTextBox;
        private System.Windows.Forms.Label publisherLabel;
        private FTM.Shared.Controls.HintTextBox publisherHintTextBox;
        private System.Windows.Forms.Label publicationPlaceLabel;
        private FTM.Shared.Controls.HintTextBox publicationPlaceHintTextBox;
        private System.Windows.Forms.Label yearLabel;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;
    }
}
