using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace FTM.UI.PublishModule.Reports
{
    partial class DescendantGeneration
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DescendantGeneration));
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // GroupHeaderGeneration
            // 
            resources.ApplyResources(this.GroupHeaderGeneration, "GroupHeaderGeneration");
            this.GroupHeaderGeneration.Borders = BorderSide.Top;
            this.GroupHeaderGeneration.KeepTogether = true;
            this.GroupHeaderGeneration.RepeatEveryPage = true;
            this.GroupHeaderGeneration.StylePriority.UseBorderColor = false;
            this.GroupHeaderGeneration.StylePriority.UseBorders = false;
            // 
            // xrLabelGenerationNumber
            // 
            this.xrLabelGenerationNumber.StylePriority.UseBorders = false;
            this.xrLabelGenerationNumber.StylePriority.UseFont = false;
            this.xrLabelGenerationNumber.StylePriority.UseTextAlignment = false;
            // 
            // DescendantGeneration
            // 
            this.Bands.AddRange(new Band[] {
            this.Detail,
            this.GroupHeaderGeneration,
            this.DetailReport});
            this.Version = "9.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
