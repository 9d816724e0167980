/*
 * Prints one block of rich text as a report, taking its page size and margins from the RTF itself.
 * InitializeFromOptions copies the RTF from TextItemReportOptions into xrRichText.
 * SetupReportSpecificSections reads whatever RTF xrRichText holds at that point and uses it to
 * size the page, the margins and the widths of the text and footer controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Reports
{
    public class TextItemReport : BaseReport
    {
        private System.ComponentModel.IContainer components = null;
        protected XRRichText xrRichText;

        public TextItemReport()
        {
            InitializeComponent();
            this.Name = OtherReportsResource.OtherReport_B_TextItem;
        }

        /// <summary>
        /// Left empty so that no data source is built: the report's whole content is the RTF.
        /// </summary>
        protected override void CreateDataSet() 
        {
        }

        public String RichText
        {
            get { return xrRichText.Rtf; }
            set { xrRichText.Rtf = value; }
        }

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);
            PublicationID = options.PublicationID;
            // The options must be a TextItemReportOptions, or the as-cast yields null and reading
            // RichText throws.
            xrRichText.Rtf = (options as TextItemReportOptions).RichText;
        }

        /// <summary>
        /// The book item's publication, from the options; the book indexer keys its results by it.
        /// </summary>
        public PublicationID PublicationID { get; private set; }

        protected override void SetupReportSpecificSections()
        {
            // The paper kind is set to Custom so that the PageWidth and PageHeight assigned below
            // take effect.
            PaperKind = PaperKind.Custom;
            // A null RTF becomes an empty string, so RTFUtils always receives a string.
            string rtf = (xrRichText.Rtf == null) ? string.Empty : xrRichText.Rtf;

            int width = RTFUtils.GetPageWidth(rtf);
            int height = RTFUtils.GetPageHeight(rtf);

            // In tenths of a millimeter the RTF sizes are used directly, and -1 from RTFUtils
            // keeps the current size.
            if (ReportUnit == ReportUnit.TenthsOfAMillimeter)
            {
                PageWidth = (width == -1) ? PageWidth : width;
                PageHeight = (height == -1) ? PageHeight : height;
            }
            else
            {
                // In any other unit the RTF size is scaled by 0.393700787, so 2100 becomes 826; a
                // value of -1 leaves that dimension unchanged.
                if (width != -1)
                    PageWidth = (int)(width * 0.393700787); ;
                if (height != -1)
                    PageHeight = (int)(height * 0.393700787);
            }

            Margins = RTFUtils.GetMargins(rtf);

            // The text spans the printable width, and the footer line and label are set to match
            // it.
            xrRichText.Width = PageWidth - Margins.Left - Margins.Right;
            xrLineFooter.Width = xrRichText.Width;
            xrLabelBookFooter.Width = xrRichText.Width;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextItemReport));
            this.xrRichText = new XRRichText();
            ((ISupportInitialize)(this.dataSet)).BeginInit();
            ((ISupportInitialize)(this.xrRichText)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new XRControl[] {
            this.xrRichText});
            // 
            // ReportFooter
            // 
            this.ReportFooter.Visible = false;
            // 
            // xrLabelReportTitle
            // 
            this.xrLabelReportTitle.Visible = false;
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrRichText
            // 
            this.xrRichText.Location = new Point(0, 0);
            this.xrRichText.Name = "xrRichText";
            this.xrRichText.SerializableRtfString = resources.GetString("xrRichText.SerializableRtfString");
            this.xrRichText.Size = new Size(650, 100);
            // 
            // TextItemReport
            // 
            this.Version = "8.2";
            ((ISupportInitialize)(this.dataSet)).EndInit();
            ((ISupportInitialize)(this.xrRichText)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
