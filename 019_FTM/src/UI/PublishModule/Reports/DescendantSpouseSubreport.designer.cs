using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using ChartingModel = FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Reports
{
    partial class DescendantSpouseSubreport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Backing Members

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextBio;
        private DevExpress.XtraReports.UI.DetailBand DetailChild;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_subReportsCreated != null)
                {
                    foreach (var sr in _subReportsCreated)
                    {
                        if (sr.ReportSource != null)
                        {
                            sr.ReportSource.Dispose();
                        }
                        sr.ReportSource = null;
                        sr.Dispose();
                    }
                    _subReportsCreated.Clear();
                    _subReportsCreated = null;
                }
                this.DataSource = null;
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DescendantSpouseSubreport));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrRichTextBio = new DevExpress.XtraReports.UI.XRRichText();
            this.GroupHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailChild = new DevExpress.XtraReports.UI.DetailBand();
            this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextBio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // xrRichTextBio
            // 
            resources.ApplyResources(this.xrRichTextBio, "xrRichTextBio");
            this.xrRichTextBio.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "Bio"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "PersonIds")});
            this.xrRichTextBio.Name = "xrRichTextBio";
            this.xrRichTextBio.SerializableRtfString = resources.GetString("xrRichTextBio.SerializableRtfString");
            this.xrRichTextBio.StylePriority.UseBackColor = false;
            // 
            // GroupHeader
            // 
            resources.ApplyResources(this.GroupHeader, "GroupHeader");
            this.GroupHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrRichTextBio});
            this.GroupHeader.Name = "GroupHeader";
            this.GroupHeader.StylePriority.UseBackColor = false;
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailChild});
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // DetailChild
            // 
            resources.ApplyResources(this.DetailChild, "DetailChild");
            this.DetailChild.Name = "DetailChild";
            // 
            // topMarginBand1
            // 
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // bottomMarginBand1
            // 
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // DescendantSpouseSubreport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.GroupHeader,
            this.DetailReport,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextBio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
