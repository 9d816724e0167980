/*
 * Prints one image as a report page, stretched over the printable area left after the margins and
 * any header or footer band. The constructor stores the image and book settings, builds the bands
 * in InitializeComponent, then SetupReport decides header and footer visibility and sizes the
 * picture box to fit. The image reaches the picture box only in BeforePrint. While printing, each
 * header or footer label formats its own text per page through a shared handler, or hides itself
 * when page numbers are turned off and its format contains one.
 */
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Reports
{
    public class BitmapReport : XtraReport
    {
        #region Components

        
        private System.ComponentModel.IContainer components;
        private DetailBand Detail;
        private PageFooterBand PageFooter;
        private XRPictureBox pictureBox;
        private PageHeaderBand PageHeader;
        private XRLine xrLineFooter;
        private XRLabel xrLabelHeader;
        protected XRLabel xrLabelFooter;

        #endregion

        #region Instance Members
        /// <summary>
        /// Added to the zero-based page index when formatting text, so an offset of 10 makes the
        /// first page format as page 10.
        /// </summary>
        public int PageNumberOffset { get; set; }
        private bool noPageNumber;
        private readonly BookProperties bookProperties;
        private readonly BookItemProperties bookItemProperties;
        private readonly string chapterTitle;
        private readonly int chapterNumber;
        private readonly Image image;
        public bool NoPageNumber
        {
            get { return noPageNumber; }
            set { noPageNumber = value; }
        }
        #endregion

        #region Constructor
        public BitmapReport(Image image, BookProperties bookProperties, BookItemProperties itemProperties,
            string chapterTitle, int chapterNumber)
        {
            this.bookItemProperties = itemProperties;
            this.bookProperties = bookProperties;
            this.chapterTitle = chapterTitle;
            this.chapterNumber = chapterNumber;
            this.image = image;

            // SetupReport reads the bands, labels and margins built here, so it must run second.
            InitializeComponent();
            SetupReport();
        }
        #endregion

        #region Setup
        private void SetupReport()
        {
            //Header.
            xrLabelHeader.Visible = bookItemProperties.IncludeHeader &&
                bookProperties.HeaderFormat != BookHeaderFooterFormat.NoHeadersOrFooters;
            xrLabelHeader.Font = bookProperties.HeaderFont;
            //Footer.
            xrLabelFooter.Visible = bookItemProperties.IncludeFooter &&
                bookProperties.FooterFormat != BookHeaderFooterFormat.NoHeadersOrFooters;
            xrLabelFooter.Font = bookProperties.FooterFont;
            //Footer and header bands.
            PageFooter.Visible = xrLabelFooter.Visible;
            PageHeader.Visible = xrLabelHeader.Visible;

            //Calculate width of content label.
            int width = PageWidth - Margins.Left - Margins.Right;
            pictureBox.Width = width;
            // With top and bottom margins of 50, a page height of 1100 gives 1000; a visible
            // footer (32) and header (17) then leave 951.
            int height = PageHeight - Margins.Top - Margins.Bottom;
            if (xrLabelFooter.Visible)
            {
                height -= PageFooter.Height;

            }
            if (xrLabelHeader.Visible)
            {
                height -= PageHeader.Height;
            }
            pictureBox.Height = height;
            pictureBox.KeepTogether = true;
            // Holds the picture at the computed height so it cannot grow past the space left on
            // the page.
            pictureBox.CanGrow = false;
            xrLabelFooter.Width = width;
            xrLabelHeader.Width = width;
        }
        #endregion

        #region Event Handlers
        private void HandleHeaderFooterPrintOnPage(object sender, PrintOnPageEventArgs e, BookHeaderFooterFormat format)
        {
            // Cancelling leaves the label off this page entirely, rather than printing it without
            // the number.
            if (noPageNumber && ReportUtils.FormatContainsPageNumber(format)) 
            {
                e.Cancel = true;
                return;
            }
            XRLabel label = sender as XRLabel;
            // The offset turns this report's page index into the page number printed for it.
            string text = ReportUtils.FormatBookHeaderFooter(e.PageIndex + PageNumberOffset, format, bookProperties.BookTitle,
                                                             chapterTitle, bookProperties.UseChapterPageNumbering,
                                                             chapterNumber, false);
            label.Text = text;
        }

        private void xrLabelHeader_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            HandleHeaderFooterPrintOnPage(sender, e, bookProperties.HeaderFormat);
        }

        private void xrLabelBookFooter_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            HandleHeaderFooterPrintOnPage(sender, e, bookProperties.FooterFormat);
        }

        private void BitmapReport_BeforePrint(object sender, PrintEventArgs e)
        {
            // The image is attached only when printing starts, not in the constructor.
            pictureBox.Image = image;
        }
        #endregion

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Initialize
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BitmapReport));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.pictureBox = new DevExpress.XtraReports.UI.XRPictureBox();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.xrLabelFooter = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineFooter = new DevExpress.XtraReports.UI.XRLine();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.xrLabelHeader = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pictureBox});
            this.Detail.Height = 25;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // pictureBox
            // 
            this.pictureBox.BorderWidth = 0;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
            this.pictureBox.StylePriority.UseBackColor = false;
            this.pictureBox.StylePriority.UseBorderWidth = false;
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelFooter,
            this.xrLineFooter});
            this.PageFooter.Height = 32;
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // xrLabelFooter
            // 
            resources.ApplyResources(this.xrLabelFooter, "xrLabelFooter");
            this.xrLabelFooter.Name = "xrLabelFooter";
            this.xrLabelFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelFooter.StylePriority.UseFont = false;
            this.xrLabelFooter.StylePriority.UseTextAlignment = false;
            this.xrLabelFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.xrLabelFooter.Visible = false;
            this.xrLabelFooter.PrintOnPage += new DevExpress.XtraReports.UI.PrintOnPageEventHandler(this.xrLabelBookFooter_PrintOnPage);
            // 
            // xrLineFooter
            // 
            this.xrLineFooter.BorderWidth = 1;
            resources.ApplyResources(this.xrLineFooter, "xrLineFooter");
            this.xrLineFooter.Name = "xrLineFooter";
            this.xrLineFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.xrLineFooter.StylePriority.UseBackColor = false;
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelHeader});
            this.PageHeader.Height = 17;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelHeader
            // 
            this.xrLabelHeader.CanShrink = true;
            resources.ApplyResources(this.xrLabelHeader, "xrLabelHeader");
            this.xrLabelHeader.Name = "xrLabelHeader";
            this.xrLabelHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelHeader.StylePriority.UseTextAlignment = false;
            this.xrLabelHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.xrLabelHeader.PrintOnPage += new DevExpress.XtraReports.UI.PrintOnPageEventHandler(this.xrLabelHeader_PrintOnPage);
            // 
            // BitmapReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.PageFooter,
            this.PageHeader});
            this.Margins = new System.Drawing.Printing.Margins(100, 100, 50, 50);
            this.Version = "8.2";
            this.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.BitmapReport_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
        #endregion
    }
}
