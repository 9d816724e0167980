/*
 * Lays out one person's entry as a single-row DevExpress report: a descendant number label, a
 * birth order label, a rich-text biography and an optional photo. A caller runs one of the Init
 * overloads, which applies the body text options to the three text controls, removes controls that
 * are not needed, sizes the bio and photo against the given width, and binds a one-item list. At
 * print time the BeforePrint handlers shrink the number label to its text and push the birth order
 * label and bio right when the number text is wider than its slot.
 */
using FTM.Charting.Shared.Indexers;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace FTM.UI.PublishModule.Reports
{
    public class ChildReport : DevExpress.XtraReports.UI.XtraReport
    {
        #region Member Variables

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRLabel xrLabelDescendantNumber;
        private DevExpress.XtraReports.UI.XRLabel xrLabelBirthOrder;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextBio;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ChildReport class.
        /// </summary>
        public ChildReport()
        {
            this.InitializeComponent();
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Besides the setup done by the other overload, this hides and removes the birth order
        /// label when the data has no birth order. For the Descendancy and KSRandWC systems it also
        /// drops the descendant number label and moves the bio to that label's left edge. It must
        /// run before InitPictureBox, which reads the bio's Left to size and place the photo.
        /// </summary>
        public void Init(GenealogyReportData reportData, int width, FontOptions fontOptions,
            DescendantNumberingSystem numberingSystem)
        {
            TextOptions options;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
            ReportUtils.SetControlOptions(this.xrRichTextBio, options, false);
            ReportUtils.SetControlOptions(this.xrLabelBirthOrder, options, true);
            ReportUtils.SetControlOptions(this.xrLabelDescendantNumber, options, true);
            //If there is no birth order, don't show it
            if (reportData != null)
            {
                if (string.IsNullOrEmpty(reportData.BirthOrderNumber))
                {
                    xrLabelBirthOrder.Visible = false;
                    Detail.Controls.Remove(this.xrLabelBirthOrder);
                }
            }
            if (numberingSystem == DescendantNumberingSystem.Descendancy || numberingSystem == DescendantNumberingSystem.KSRandWC)
            {
                Detail.Controls.Remove(this.xrLabelDescendantNumber);
                xrRichTextBio.Left = xrLabelDescendantNumber.Left;
                // Stretches the bio from its new Left to the given width, e.g. width 600 and Left
                // 20 give 580.
                xrRichTextBio.Width = Math.Abs(width - xrRichTextBio.Left);
            }
            InitPictureBox(reportData, width);
            // A one-element list makes the detail band print exactly once for this person.
            IList<GenealogyReportData> source = new List<GenealogyReportData>();
            source.Add(reportData);
            DataSource = source;
        }

        /// <summary>
        /// Same setup without the numbering-system rules, so both labels stay in the band whatever
        /// the data holds.
        /// </summary>
        public void Init(GenealogyReportData reportData, int width, FontOptions fontOptions)
        {
            TextOptions options;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
            ReportUtils.SetControlOptions(xrRichTextBio, options, false);
            ReportUtils.SetControlOptions(xrLabelBirthOrder, options, true);
            ReportUtils.SetControlOptions(xrLabelDescendantNumber, options, true);

            InitPictureBox(reportData, width);      
            var source = new List<GenealogyReportData>() { reportData };
            DataSource = source;
        }

        /// <summary>
        /// With a photo, the bio gives up the photo's width plus a 5-unit gap, e.g. width 600, bio
        /// Left 40 and photo width 100 give a bio width of 455. A left photo takes the bio's old
        /// Left and the bio starts 5 past the photo's right edge, while a right photo starts 5 past
        /// the bio's right edge. A band exactly as tall as the photo grows by 5 so entries don't
        /// touch. Without a photo the bio fills to the width and the picture box is removed.
        /// </summary>
        private void InitPictureBox(GenealogyReportData reportData, int width)
        {
            if (reportData.IncludePhoto)
            {
                xrPictureBox.Width = reportData.PhotoSize.Width;
                xrPictureBox.Height = reportData.PhotoSize.Height;
                xrRichTextBio.Width = width - xrRichTextBio.Left - reportData.PhotoSize.Width - 5;
                if (reportData.PhotoPosition == ImagePosition.Left)
                {
                    xrPictureBox.Left = xrRichTextBio.Left;
                    xrRichTextBio.Left = (xrPictureBox.Right + 5);
                }
                else
                {
                    xrPictureBox.Left = xrRichTextBio.Right + 5;
                }

                //Add Spacing between entries
                if (Detail.Height == xrPictureBox.Height)
                    Detail.Height += 5;
            }
            else
            {
                xrRichTextBio.Width = width - xrRichTextBio.Left;
                Detail.Controls.Remove(xrPictureBox);
            }
        }

        /// <summary>
        /// Fits the number label to its text before each print, so the birth order handler measures
        /// from a label whose size matches what is shown.
        /// </summary>
        private void xrLabelDescendantNumber_BeforePrint(object sender, PrintEventArgs e)
        {
            // Calculate width of text and snug size to that
            ReportUtils.SizeXRControlToFitText(ReportUnit, sender as DevExpress.XtraReports.UI.XRControl);
        }

        /// <summary>
        /// Moves the birth order label right when the numbering text, measured from the number
        /// label's Left, reaches the birth order label, then trims the bio so the label does not
        /// overlap it. Rows with an empty number leave the layout unchanged.
        /// </summary>
        private void xrLabelBirthOrder_BeforePrint(object sender, PrintEventArgs e)
        {
            //Get the control, upon its first print
            var label = sender as DevExpress.XtraReports.UI.XRControl;
            //Get the current person we are printing
            var report = GetCurrentRow() as GenealogyReportData;
            if (report != null)
            {
                //Get the numbering style we are dealing with
                //If generational number, file number or next of kin
                var num = report.GenealogicalNumberingSystemNumber;
                //Only deal with those that do not have it blank. If we don't have it.. we are bound to go outside the column boundaries and wreck havoc
                if (!string.IsNullOrEmpty(num))
                {
                    //Get the width accurate to pixel.
                    var width = ReportUtils.MeasureWidthOfTextStringForReport(ReportUnit, num, xrLabelBirthOrder.Font);
                    //When we hit the boundaries.. we can adjust the order to be at least least the actual width of the text value
                    //The padding will help it not run into the boundary
                    if ((width + xrLabelDescendantNumber.Left) >= label.Left)
                    {
                        // Places the label 4 units past the end of the number text, e.g. number
                        // Left 0, text width 30 and label Left 25 give a new Left of 34.
                        label.Left += ((xrLabelDescendantNumber.Left + width) - label.Left) + 4;
                        //After it goes over, adjust out of the space it will take from the text area..
                        //So be accurate and adjust the width to be exact to that space
                        if ((label.Left + label.Width) >= xrRichTextBio.Left)
                        {
                            // Overlap between the label's right edge and the bio: the bio then
                            // starts at that edge and loses that much width, e.g. a label ending
                            // at 84 and a bio at Left 80, width 500 become bio Left 84, width 496.
                            var left = Math.Abs(((label.Left + label.Width) - xrRichTextBio.Left));
                            xrRichTextBio.Left = label.Left + label.Width;
                            xrRichTextBio.Width = Math.Abs(xrRichTextBio.Width - left);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the bound list before the container and the base report are disposed.
                this.DataSource = null;
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChildReport));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPictureBox = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrRichTextBio = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelBirthOrder = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelDescendantNumber = new DevExpress.XtraReports.UI.XRLabel();
            this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextBio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictureBox,
            this.xrRichTextBio,
            this.xrLabelBirthOrder,
            this.xrLabelDescendantNumber});
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // xrPictureBox
            // 
            this.xrPictureBox.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPictureBox.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Image", null, "Photo")});
            resources.ApplyResources(this.xrPictureBox, "xrPictureBox");
            this.xrPictureBox.Name = "xrPictureBox";
            this.xrPictureBox.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictureBox.StylePriority.UseBorders = false;
            // 
            // xrRichTextBio
            // 
            resources.ApplyResources(this.xrRichTextBio, "xrRichTextBio");
            this.xrRichTextBio.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "PersonIds"),
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "Bio")});
            this.xrRichTextBio.Name = "xrRichTextBio";
            this.xrRichTextBio.SerializableRtfString = ((string)(resources.GetObject("xrRichTextBio.SerializableRtfString")));
            this.xrRichTextBio.StylePriority.UseBackColor = false;
            // 
            // xrLabelBirthOrder
            // 
            resources.ApplyResources(this.xrLabelBirthOrder, "xrLabelBirthOrder");
            this.xrLabelBirthOrder.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "BirthOrderNumber")});
            this.xrLabelBirthOrder.Name = "xrLabelBirthOrder";
            this.xrLabelBirthOrder.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelBirthOrder.StylePriority.UseBackColor = false;
            this.xrLabelBirthOrder.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelBirthOrder_BeforePrint);
            // 
            // xrLabelDescendantNumber
            // 
        
            resources.ApplyResources(this.xrLabelDescendantNumber, "xrLabelDescendantNumber");
            this.xrLabelDescendantNumber.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "GenealogicalNumberingSystemNumber")});
            this.xrLabelDescendantNumber.Name = "xrLabelDescendantNumber";
            this.xrLabelDescendantNumber.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelDescendantNumber.StylePriority.UseBackColor = false;
            this.xrLabelDescendantNumber.StylePriority.UsePadding = false;
            this.xrLabelDescendantNumber.StylePriority.UseTextAlignment = false;
            this.xrLabelDescendantNumber.WordWrap = false;
            this.xrLabelDescendantNumber.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelDescendantNumber_BeforePrint);
            // 
            // topMarginBand1
            // 
            resources.ApplyResources(this.topMarginBand1, "topMarginBand1");
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // bottomMarginBand1
            // 
            resources.ApplyResources(this.bottomMarginBand1, "bottomMarginBand1");
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // ChildReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Margins = new System.Drawing.Printing.Margins(100, 100, 50, 50);
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextBio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
