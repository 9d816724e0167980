namespace FTM.UI.PublishModule.Views.Dialogs
{
    partial class PublishReportOptionsDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.CheckBox chkShowBlended;
        private System.Windows.Forms.CheckBox chkShowThumbnails;
        private System.Windows.Forms.CheckBox chkIncludeSources;
        private System.Windows.Forms.CheckBox chkIncludePrivateFacts;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishReportOptionsDialog));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkShowBlended = new System.Windows.Forms.CheckBox();
            this.chkShowThumbnails = new System.Windows.Forms.CheckBox();
            this.chkIncludeSources = new System.Windows.Forms.CheckBox();
            this.chkIncludePrivateFacts = new System.Windows.Forms.CheckBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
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
            // chkShowBlended
            // 
            resources.ApplyResources(this.chkShowBlended, "chkShowBlended");
            this.chkShowBlended.Checked = true;
            this.chkShowBlended.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowBlended.Name = "chkShowBlended";
            this.chkShowBlended.UseVisualStyleBackColor = true;
            // 
            // chkShowThumbnails
            // 
            resources.ApplyResources(this.chkShowThumbnails, "chkShowThumbnails");
            this.chkShowThumbnails.Checked = true;
            this.chkShowThumbnails.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowThumbnails.Name = "chkShowThumbnails";
            this.chkShowThumbnails.UseVisualStyleBackColor = true;
            // 
            // chkIncludeSources
            // 
            resources.ApplyResources(this.chkIncludeSources, "chkIncludeSources");
            this.chkIncludeSources.Name = "chkIncludeSources";
            this.chkIncludeSources.UseVisualStyleBackColor = true;
            // 
            // chkIncludePrivateFacts
            // 
            resources.ApplyResources(this.chkIncludePrivateFacts, "chkIncludePrivateFacts");
            this.chkIncludePrivateFacts.Name = "chkIncludePrivateFacts";
            this.chkIncludePrivateFacts.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // PublishReportOptionsDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.chkIncludePrivateFacts);
            this.Controls.Add(this.chkIncludeSources);
            this.Controls.Add(this.chkShowThumbnails);
            this.Controls.Add(this.chkShowBlended);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishReportOptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
