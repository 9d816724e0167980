namespace FTM.Sources.Views.Templates
{
	partial class G3_8_MemorialPlaqueSourceView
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
        System.Windows.Forms.Label cemeteryLabel;
        System.Windows.Forms.Label locationLabel;
        System.Windows.Forms.Label itemTypeFormatLabel;
        this.cemeteryHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.locationHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.itemTypeFormatHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        cemeteryLabel = new System.Windows.Forms.Label();
        locationLabel = new System.Windows.Forms.Label();
        itemTypeFormatLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G3_8_MemorialPlaqueSource";
            // 
            // cemeteryHintTextBox
            // 
            this.cemeteryHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Cemetery", true));
            this.cemeteryHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.cemeteryHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.cemeteryHintTextBox.HintText = null;
            this.cemeteryHintTextBox.LeaveOnEnter = true;
            this.cemeteryHintTextBox.Location = new System.Drawing.Point(101, 3);
            this.cemeteryHintTextBox.Name = "cemeteryHintTextBox";
            this.cemeteryHintTextBox.ResetTextOnEscape = true;
            this.cemeteryHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.cemeteryHintTextBox.TabIndex = 1;
            // 
            // cemeteryLabel
            // 
            cemeteryLabel.AutoSize = true;
            cemeteryLabel.Location = new System.Drawing.Point(3, 6);
            cemeteryLabel.Name = "cemeteryLabel";
            cemeteryLabel.Size = new System.Drawing.Size(54, 13);
            cemeteryLabel.TabIndex = 0;
            cemeteryLabel.Text = "Ceme&tery:";
            // 
            // locationHintTextBox
            // 
            this.locationHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Location", true));
            this.locationHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.locationHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.locationHintTextBox.HintText = null;
            this.locationHintTextBox.LeaveOnEnter = true;
            this.locationHintTextBox.Location = new System.Drawing.Point(101, 29);
            this.locationHintTextBox.Name = "locationHintTextBox";
            this.locationHintTextBox.ResetTextOnEscape = true;
            this.locationHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.locationHintTextBox.TabIndex = 3;
            // 
            // locationLabel
            // 
            locationLabel.AutoSize = true;
            locationLabel.Location = new System.Drawing.Point(3, 32);
            locationLabel.Name = "locationLabel";
            locationLabel.Size = new System.Drawing.Size(51, 13);
            locationLabel.TabIndex = 2;
            locationLabel.Text = "&Location:";
            // 
            // itemTypeFormatHintTextBox
            // 
            this.itemTypeFormatHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ItemType", true));
            this.itemTypeFormatHintTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.itemTypeFormatHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.itemTypeFormatHintTextBox.HintText = null;
            this.itemTypeFormatHintTextBox.LeaveOnEnter = true;
            this.itemTypeFormatHintTextBox.Location = new System.Drawing.Point(101, 55);
            this.itemTypeFormatHintTextBox.Name = "itemTypeFormatHintTextBox";
            this.itemTypeFormatHintTextBox.ResetTextOnEscape = true;
            this.itemTypeFormatHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.itemTypeFormatHintTextBox.TabIndex = 5;
            // 
            // itemTypeFormatLabel
            // 
            itemTypeFormatLabel.AutoSize = true;
            itemTypeFormatLabel.Location = new System.Drawing.Point(3, 58);
            itemTypeFormatLabel.Name = "itemTypeFormatLabel";
            itemTypeFormatLabel.Size = new System.Drawing.Size(87, 13);
            itemTypeFormatLabel.TabIndex = 4;
            itemTypeFormatLabel.Text = "&Item type/format:";
            // 
            // G3_8_MemorialPlaqueSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(cemeteryLabel);
            this.Controls.Add(this.cemeteryHintTextBox);
            this.Controls.Add(locationLabel);
            this.Controls.Add(this.locationHintTextBox);
            this.Controls.Add(itemTypeFormatLabel);
            this.Controls.Add(this.itemTypeFormatHintTextBox);
            this.LabelWidth = 101;
            this.Name = "G3_8_MemorialPlaqueSourceView";
            this.Size = new System.Drawing.Size(205, 79);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FTM.Shared.Controls.HintTextBox cemeteryHintTextBox;
        private FTM.Shared.Controls.HintTextBox locationHintTextBox;
        private FTM.Shared.Controls.HintTextBox itemTypeFormatHintTextBox;
    }
}
