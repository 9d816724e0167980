using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace FTM.UI.PublishModule.Reports
{
    partial class GenerationReport
    {
        private System.ComponentModel.IContainer components;
        protected DetailBand Detail;
        protected GroupHeaderBand GroupHeaderGeneration;
        protected XRLabel xrLabelGenerationNumber;
        protected DetailReportBand DetailReport;
        protected DetailBand DetailGeneration;
        private TopMarginBand topMarginBand1;
        private BottomMarginBand bottomMarginBand1;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerationReport));
            this.Detail = new DetailBand();
            this.GroupHeaderGeneration = new GroupHeaderBand();
            this.xrLabelGenerationNumber = new XRLabel();
            this.DetailReport = new DetailReportBand();
            this.DetailGeneration = new DetailBand();
            this.topMarginBand1 = new TopMarginBand();
            this.bottomMarginBand1 = new BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.Name = "Detail";
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // GroupHeaderGeneration
            // 
            resources.ApplyResources(this.GroupHeaderGeneration, "GroupHeaderGeneration");
            this.GroupHeaderGeneration.Controls.AddRange(new XRControl[] {
            this.xrLabelGenerationNumber});
            this.GroupHeaderGeneration.Name = "GroupHeaderGeneration";
            this.GroupHeaderGeneration.StylePriority.UseBackColor = false;
            // 
            // xrLabelGenerationNumber
            // 
            resources.ApplyResources(this.xrLabelGenerationNumber, "xrLabelGenerationNumber");
            this.xrLabelGenerationNumber.Borders = BorderSide.Top;
            this.xrLabelGenerationNumber.Name = "xrLabelGenerationNumber";
            this.xrLabelGenerationNumber.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelGenerationNumber.StylePriority.UseBackColor = false;
            this.xrLabelGenerationNumber.StylePriority.UseBorders = false;
            this.xrLabelGenerationNumber.StylePriority.UseFont = false;
            this.xrLabelGenerationNumber.StylePriority.UseTextAlignment = false;
            this.xrLabelGenerationNumber.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelGenerationNumber_BeforePrint);
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new Band[] {
            this.DetailGeneration});
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // DetailGeneration
            // 
            resources.ApplyResources(this.DetailGeneration, "DetailGeneration");
            this.DetailGeneration.Name = "DetailGeneration";
            // 
            // topMarginBand1
            // 
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // bottomMarginBand1
            // 
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // GenerationReport
            // 
            this.Bands.AddRange(new Band[] {
            this.Detail,
            this.GroupHeaderGeneration,
            this.DetailReport,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
