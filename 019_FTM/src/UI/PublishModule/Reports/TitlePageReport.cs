/*
 * A title-page form of the rich-text report that keeps the inherited page size and takes only its
 * margins from the RTF. It also hides the footer line, page number and date labels.
 */
using System;
using System.ComponentModel;
using FTM.Charting.Shared.Utilities;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Reports
{
    public class TitlePageReport : TextItemReport
    {
        private System.ComponentModel.IContainer components = null;

        public TitlePageReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unlike TextItemReport, this leaves the paper kind, page width and page height untouched
        /// and sets only the margins and widths.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            string rtf = (xrRichText.Rtf == null) ? string.Empty : xrRichText.Rtf;
            Margins = RTFUtils.GetMargins(rtf);

            xrRichText.Width = PageWidth - Margins.Left - Margins.Right;
            xrLineFooter.Width = xrRichText.Width;
            xrLabelBookFooter.Width = xrRichText.Width;
        }

        protected override void CreateDataSet() { }

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            // Only the RTF is copied, through RichText; base.InitializeFromOptions is not called,
            // so PublicationID stays unset here.
            RichText = (options as TitlePageReportOptions).RichText;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)(this.xrRichText)).BeginInit();
            ((ISupportInitialize)(this.dataSet)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Height = 329;
            // 
            // xrLineFooter
            // 
            this.xrLineFooter.Visible = false;
            // 
            // xrLabelPageNumber
            // 
            this.xrLabelPageNumber.Visible = false;
            // 
            // xrLabelDateTime
            // 
            this.xrLabelDateTime.Visible = false;
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // TitlePageReport
            // 
            this.Version = "8.2";
            ((ISupportInitialize)(this.xrRichText)).EndInit();
            ((ISupportInitialize)(this.dataSet)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
