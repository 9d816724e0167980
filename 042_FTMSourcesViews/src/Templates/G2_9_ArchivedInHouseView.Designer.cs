namespace FTM.Sources.Views.Templates
{
    partial class G2_9_ArchivedInHouseView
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.organizationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            this.collectionHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
            System.Windows.Forms.Label organizationLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label collectionLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G2_9_ArchivedInHouse";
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
            // collectionLabel
            // 
            collectionLabel.AutoSize = true;
            collectionLabel.Location = new System.Drawing.Point(3, 32);
            collectionLabel.Name = "collectionLabel";
            collectionLabel.Size = new System.Drawing.Size(56, 13);
            collectionLabel.TabIndex = 2;
            collectionLabel.Text = "Co&llection:";
            // 
            // organizationHintTextBox
            // 
            this.organizationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Organization", true));
            this.organizationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.organizationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.organizationHintTextBox.LeaveOnEnter = true;
            this.organizationHintTextBox.Location = new System.Drawing.Point(78, 3);
            this.organizationHintTextBox.Name = "organizationHintTextBox";
            this.organizationHintTextBox.ResetTextOnEscape = true;
            this.organizationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.organizationHintTextBox.TabIndex = 1;
            // 
            // collectionHintTextBox
            // 
            this.collectionHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Collection", true));
            this.collectionHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.collectionHintTextBox.LeaveOnEnter = true;
            this.collectionHintTextBox.Location = new System.Drawing.Point(78, 29);
            this.collectionHintTextBox.Name = "collectionHintTextBox";
            this.collectionHintTextBox.ResetTextOnEscape = true;
            this.collectionHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.collectionHintTextBox.TabIndex = 3;
            // 
            // G2_9_ArchivedInHouseView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(organizationLabel);
            this.Controls.Add(this.organizationHintTextBox);
            this.Controls.Add(collectionLabel);
            this.Controls.Add(this.collectionHintTextBox);
            this.LabelWidth = 78;
            this.Name = "G2_9_ArchivedInHouseView";
            this.Size = new System.Drawing.Size(182, 53);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FTM.Shared.Controls.HintTextBox organizationHintTextBox;
        private FTM.Shared.Controls.HintTextBox collectionHintTextBox;
    }
}
