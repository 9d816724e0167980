using FTM.UI.PublishModule.Utilities;
namespace FTM.UI.PublishModule.Reports
{
    partial class DescendantReport
    {
        private DevExpress.XtraReports.UI.XRLine xrLineTitle;
        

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

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DescendantReport));
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineTitle});
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
            resources.ApplyResources(this.PageFooter, "PageFooter");
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            this.xrLabelReportTitle.StylePriority.UseBackColor = false;
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseBackColor = false;
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPageNumber
            // 
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            this.xrLineTitle.LineWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.Name = "xrLineTitle";
            // 
            // DescendantReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
