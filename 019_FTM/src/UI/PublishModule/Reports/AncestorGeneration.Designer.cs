namespace FTM.UI.PublishModule.Reports
{
    partial class AncestorGeneration
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // xrLabelGenerationNumber
            // 
            this.xrLabelGenerationNumber.StylePriority.UseFont = false;
            this.xrLabelGenerationNumber.StylePriority.UseTextAlignment = false;
            // 
            // AncestorGeneration
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
                this.Detail,
                this.GroupHeaderGeneration,
                this.DetailReport});
            this.Version = "9.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
