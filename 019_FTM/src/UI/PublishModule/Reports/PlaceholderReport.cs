/*
 * Prints an empty one-band report whose footer follows the book's rules for numbering preliminary
 * pages.
 */
using System;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models;
using TaldaTor.Shared;
using System.Drawing.Printing;
using System.ComponentModel;

namespace FTM.UI.PublishModule.Reports
{
    public class PlaceholderReport : BaseReport
    {
        private IContainer components;

        public PlaceholderReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This report has nothing of its own to style.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {

        }
        protected override void xrLabelBookFooter_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            // On a preliminary page, the footer shows pagenumberOffset in lower-case roman
            // numerals when the book asks for them, and is cancelled otherwise. Other pages use
            // the base footer. Example: an offset of 4 with roman numbering prints "iv".
            if (isPreliminaryPage && bookProps.UseRomanNumbersForPreliminaries)
            {
                (sender as XRLabel).Text = RomanNumerals.FromInteger((int)pagenumberOffset).ToLower();
            }
            else if (isPreliminaryPage && !bookProps.UseRomanNumbersForPreliminaries)
            {
                e.Cancel = true;
            }
            else
            {
                base.xrLabelBookFooter_PrintOnPage(sender, e);
            }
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
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // PlaceholderReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail});
            this.Version = "8.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        
    }
}
