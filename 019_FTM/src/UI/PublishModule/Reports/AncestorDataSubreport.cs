/*
 * Builds the printed block for one ancestor: a group header with the ancestor number, a biography
 * rich-text box and an optional photo, then one child-list subreport per parent-child record,
 * stacked in the detail band. Init must be called after construction. It applies body text
 * options, lays out the photo, binds the single AncestorReportData as data source and creates the
 * child subreports. At print time the BeforePrint handlers size the number label to its text and
 * shift the biography to the right of it. Dispose releases every child subreport that Init
 * created.
 */
using System.Drawing;
using System.Collections;
using DevExpress.XtraReports.UI;
using System.Drawing.Printing;
using System.Collections.Generic;
using FTM.UI.PublishModule.Models.Reports;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Reports
{
    public partial class AncestorDataSubreport : XtraReport
    {
        /// <summary>
        /// Every XRSubreport added in Init, kept so Dispose can dispose its ReportSource and then
        /// the subreport itself.
        /// </summary>
        private List<XRSubreport> _subReports;

        public AncestorDataSubreport()
        {
            InitializeComponent();
            _subReports = new List<XRSubreport>();
        }

        public void Init(AncestorReportData reportData, int width, FontOptions fontOptions)
        {
            //Make sure the "Info" white space fits
            //the width of the Page
            TextOptions options;
            // TryGetValue leaves options null when there is no Report_Body entry, and that null is
            // passed on to SetControlOptions as is.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);

            ReportUtils.SetControlOptions(xrRichTextBio, options);
            ReportUtils.SetControlOptions(xrLabelAncestorNumber, options);

            InitPictureBox(reportData, width);

            // Wrapping the one record in a list gives a one-row data source, so the bindings to
            // Photo, AhnentafelNumber, Bio and PersonIds all resolve against this ancestor.
            IList<AncestorReportData> dataList = new List<AncestorReportData>(){reportData};
            DataSource = dataList;

            // Running Y for stacking: with subreport heights 40 and 60, they land at Y 0 and 40,
            // and a third would land at 100.
            int childInfoY = 0;
            foreach (ParentChildInfo parChildInfo in reportData.ParentChildrenInformation)
            {
                ChildListSubreport childSub = new ChildListSubreport();
                childSub.Init(parChildInfo,
                              width,
                              fontOptions);

                XRSubreport subreport  = new XRSubreport();
                subreport.ReportSource = childSub;                    
                subreport.Location = new Point(0, childInfoY);
                XRSubreport infoPieceBox = subreport; 
                                
                DetailChild.Controls.Add(infoPieceBox);
                this._subReports.Add(infoPieceBox);

                childInfoY += infoPieceBox.Height;
            }
        }

        private void InitPictureBox(GenealogyReportData reportData, int width)
        {
            if (reportData.IncludePhoto)
            {
                //Add the image
                xrPictureBox.Width = reportData.PhotoSize.Width;
                xrPictureBox.Height = reportData.PhotoSize.Height;

                // The bio shrinks to leave room for the photo plus a 5-unit gap: with width 600,
                // bio Left 30 and a photo 100 wide, the bio becomes 465 wide.
                xrRichTextBio.Width = width - xrRichTextBio.Left - reportData.PhotoSize.Width - 5;

                // After puts the photo at the bio's old left edge and moves the bio 5 units past
                // the photo; any other position places the photo 5 units right of the bio.
                if (reportData.PhotoPosition == ImagePosition.After)
                {
                    xrPictureBox.Left = xrRichTextBio.Left;
                    xrRichTextBio.Left = xrPictureBox.Right + 5;
                }
                else
                {
                    xrPictureBox.Left = xrRichTextBio.Right + 5;
                }

                // When the photo exactly fills the header height, 5 is added so the header ends up
                // taller than the picture.
                if (GroupHeader.Height == xrPictureBox.Height)
                {
                    GroupHeader.Height += 5;
                }
            }
            else
            {
                // Without a photo the bio takes all the width right of its left edge, and the
                // bound picture box is taken out of the header.
                xrRichTextBio.Width = width - xrRichTextBio.Left;
                GroupHeader.Controls.Remove(xrPictureBox); //Remove the photo place holder
            }
        }

        private void xrLabelDescendantNumber_BeforePrint(object sender, PrintEventArgs e)
        {
            ReportUtils.SizeXRControlToFitText(ReportUnit, sender as XRControl);   
        }

        private void xrRichTextSummary_BeforePrint(object sender, PrintEventArgs e)
        {
            // A row value that is not a string, or is empty, leaves the bio at its designed
            // position.
            string ancestorNumber = GetCurrentColumnValue("AhnentafelNumber") as string;
            if (string.IsNullOrEmpty(ancestorNumber))
            {
                return;
            }

            //move bio text to make room for the ancestor number at the start of the line.
            int xLocation = ReportUtils.MeasureWidthOfTextStringForReport(this.ReportUnit, ancestorNumber,
                                                                          xrLabelAncestorNumber.Font);

            XRRichText xrRichText = sender as XRRichText;
            // The bio moves only when the measured number text reaches its left edge: text 35 wide
            // with bio Left 30 moves the bio to Left 39.
            if (xrRichText != null && xLocation >= xrRichText.Left)
            {
                //Move it far enough away from the label
                xrRichText.Left = xLocation + 4;
                xrRichText.Width = xrRichText.Width - xrRichText.Left;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_subReports != null)
                {
                    // Each source report is disposed and detached before its subreport is
                    // disposed.
                    foreach (XRSubreport subReport in _subReports)
                    {
                        if (subReport.ReportSource != null)
                            subReport.ReportSource.Dispose();
                        subReport.ReportSource = null;
                        subReport.Dispose();
                    }
                    _subReports.Clear();
                    _subReports = null;
                }

                // Drops the reference to the one-item list bound in Init.
                DataSource = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
    }
}
