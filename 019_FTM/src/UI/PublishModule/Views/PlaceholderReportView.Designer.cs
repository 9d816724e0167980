namespace FTM.UI.PublishModule.Views
{
    partial class PlaceholderReportView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaceholderReportView));
            this.labelNumPages = new System.Windows.Forms.Label();
            this.numericUpDownNumPages = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumPages)).BeginInit();
            this.SuspendLayout();
            // 
            // labelNumPages
            // 
            resources.ApplyResources(this.labelNumPages, "labelNumPages");
            this.labelNumPages.Name = "labelNumPages";
            // 
            // numericUpDownNumPages
            // 
            resources.ApplyResources(this.numericUpDownNumPages, "numericUpDownNumPages");
            this.numericUpDownNumPages.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDownNumPages.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownNumPages.Name = "numericUpDownNumPages";
            this.numericUpDownNumPages.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownNumPages.ValueChanged += new System.EventHandler(this.numericUpDownNumPages_ValueChanged);
            // 
            // PlaceholderReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.numericUpDownNumPages);
            this.Controls.Add(this.labelNumPages);
            this.Name = "PlaceholderReportView";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumPages)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.Windows.Forms.Label labelNumPages;
        private System.Windows.Forms.NumericUpDown numericUpDownNumPages;

        #endregion
    }
}
