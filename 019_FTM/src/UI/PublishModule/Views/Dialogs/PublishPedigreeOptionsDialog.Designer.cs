namespace FTM.UI.PublishModule.Views.Dialogs
{
    partial class PublishPedigreeOptionsDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelTotalGenerations;
        private System.Windows.Forms.Label labelPerPage;
        private FTM.UI.Common.NumericUpDownEx numericUpDownGenerations;
        private FTM.UI.Common.NumericUpDownEx numericUpDownGenerationsPerPage;
        private System.Windows.Forms.Label labelGenerations;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.CheckBox chkUseSilhouettes;
        private System.Windows.Forms.CheckBox chkIncludeThumbnails;
        private System.Windows.Forms.CheckBox chkIncludeSources;
        private System.Windows.Forms.CheckBox chkIncludeEmpty;
        private System.Windows.Forms.Button btnHelp;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishPedigreeOptionsDialog));
            this.labelTotalGenerations = new System.Windows.Forms.Label();
            this.labelPerPage = new System.Windows.Forms.Label();
            this.numericUpDownGenerations = new FTM.UI.Common.NumericUpDownEx();
            this.numericUpDownGenerationsPerPage = new FTM.UI.Common.NumericUpDownEx();
            this.labelGenerations = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkUseSilhouettes = new System.Windows.Forms.CheckBox();
            this.chkIncludeThumbnails = new System.Windows.Forms.CheckBox();
            this.chkIncludeSources = new System.Windows.Forms.CheckBox();
            this.chkIncludeEmpty = new System.Windows.Forms.CheckBox();
            this.btnHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerationsPerPage)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTotalGenerations
            // 
            resources.ApplyResources(this.labelTotalGenerations, "labelTotalGenerations");
            this.labelTotalGenerations.Name = "labelTotalGenerations";
            // 
            // labelPerPage
            // 
            resources.ApplyResources(this.labelPerPage, "labelPerPage");
            this.labelPerPage.Name = "labelPerPage";
            // 
            // numericUpDownGenerations
            // 
            this.numericUpDownGenerations.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numericUpDownGenerations, "numericUpDownGenerations");
            this.numericUpDownGenerations.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.numericUpDownGenerations.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownGenerations.MouseWheelEnabled = true;
            this.numericUpDownGenerations.Name = "numericUpDownGenerations";
            this.numericUpDownGenerations.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // numericUpDownGenerationsPerPage
            // 
            this.numericUpDownGenerationsPerPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numericUpDownGenerationsPerPage, "numericUpDownGenerationsPerPage");
            this.numericUpDownGenerationsPerPage.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.numericUpDownGenerationsPerPage.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownGenerationsPerPage.MouseWheelEnabled = true;
            this.numericUpDownGenerationsPerPage.Name = "numericUpDownGenerationsPerPage";
            this.numericUpDownGenerationsPerPage.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // labelGenerations
            // 
            resources.ApplyResources(this.labelGenerations, "labelGenerations");
            this.labelGenerations.Name = "labelGenerations";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // chkUseSilhouettes
            // 
            resources.ApplyResources(this.chkUseSilhouettes, "chkUseSilhouettes");
            this.chkUseSilhouettes.Checked = true;
            this.chkUseSilhouettes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseSilhouettes.Name = "chkUseSilhouettes";
            this.chkUseSilhouettes.UseVisualStyleBackColor = true;
            // 
            // chkIncludeThumbnails
            // 
            resources.ApplyResources(this.chkIncludeThumbnails, "chkIncludeThumbnails");
            this.chkIncludeThumbnails.Checked = true;
            this.chkIncludeThumbnails.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeThumbnails.Name = "chkIncludeThumbnails";
            this.chkIncludeThumbnails.UseVisualStyleBackColor = true;
            this.chkIncludeThumbnails.CheckedChanged += new System.EventHandler(this.chkIncludeThumbnails_CheckedChanged);
            // 
            // chkIncludeSources
            // 
            resources.ApplyResources(this.chkIncludeSources, "chkIncludeSources");
            this.chkIncludeSources.Name = "chkIncludeSources";
            this.chkIncludeSources.UseVisualStyleBackColor = true;
            // 
            // chkIncludeEmpty
            // 
            resources.ApplyResources(this.chkIncludeEmpty, "chkIncludeEmpty");
            this.chkIncludeEmpty.Name = "chkIncludeEmpty";
            this.chkIncludeEmpty.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // PublishPedigreeOptionsDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.chkIncludeEmpty);
            this.Controls.Add(this.chkIncludeSources);
            this.Controls.Add(this.chkIncludeThumbnails);
            this.Controls.Add(this.chkUseSilhouettes);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.labelTotalGenerations);
            this.Controls.Add(this.labelPerPage);
            this.Controls.Add(this.numericUpDownGenerations);
            this.Controls.Add(this.numericUpDownGenerationsPerPage);
            this.Controls.Add(this.labelGenerations);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishPedigreeOptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerationsPerPage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
