/*
 * Shared base for book index reports. It stores the book, book item, chapter name and chapter
 * number for subclasses. Its print handlers move the title to the top when no book header shows,
 * stretch a control to the printable page width, size a label to its text, and stretch a line
 * between a left and a right label. Subclasses must set leftHandLabel and rightHandLabel before
 * SizeDotsToFit is used. SetupReportSpecificSections adds nothing.
 */
using System.Drawing;
using DevExpress.XtraReports.UI;
using System.Drawing.Printing;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.Reports;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Reports
{
    public partial class BaseBookIndexReport : BaseReport
    {
        protected XRLabel leftHandLabel;
        protected XRLabel rightHandLabel;

        protected BookItemProperties bookItemProps;
        protected BookProperties bookProps;
        protected string chapterName;
        protected int chapterNo;

        /// <summary>
        /// Leaves the book fields null, the chapter name null and chapterNo at 0.
        /// </summary>
        public BaseBookIndexReport() { }

        public BaseBookIndexReport(BookItemProperties bookItemProps, BookProperties bookProps, string chapterName, int chapterNo)
        {
            this.bookItemProps = bookItemProps;
            this.bookProps = bookProps;
            this.chapterName = chapterName;
            this.chapterNo = chapterNo;
        }

        /// <summary>
        /// When the book header is hidden, the title takes its place at the top-left corner.
        /// </summary>
        protected override void OnBeforeTitlePrint(object sender, PrintEventArgs e)
        {
            if (!xrLabelBookHeader.Visible)
            {
                (sender as XRLabel).Location = new Point(0, 0);
            }
        }

        /// <summary>
        /// The printable width is the page width minus the left and right margins.
        /// </summary>
        protected void SizeToPage(object sender, PrintEventArgs e)
        {
            (sender as XRControl).Width = PageWidth - Margins.Left - Margins.Right;
        }

        protected void SizeToFitText(object sender, PrintEventArgs e)
        {
            XRLabel lbl = sender as XRLabel;

            ReportUtils.SizeXRControlToFitText(ReportUnit, lbl);

            // A label at least as wide as the report width is halved: with a width of 600 it
            // becomes 300.
            if (lbl.Width >= this.width)
            {
                lbl.Width = this.width / 2;
            }

            // A label not at the left edge is right-aligned: page 850, margins 100 each and a
            // label 200 wide give Left 450.
            if (lbl.Left != 0)
            {
                int lft = PageWidth - Margins.Right - Margins.Left - lbl.Width; 
                lbl.Left = lft;
            }
        }

        protected void SizeDotsToFit(object sender)
        {
            XRControl lineTile = sender as XRLine;

            //move the line tile
            int lineWidth = rightHandLabel.Left - leftHandLabel.Width;
            lineTile.Width = lineWidth;
            lineTile.Left = leftHandLabel.Width;
        }

        protected override void SetupReportSpecificSections()
        {
        }
        
    }
}
