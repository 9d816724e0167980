/*
 * Lays out one descendant's entry: a header band with the biography rich text, an optional
 * descendant-number label and an optional photo, then one nested spouse subreport per spouse
 * relationship. Init applies fonts, drops the number label for Ahnentafel and Register numbering,
 * and sizes the photo and biography against the given width. It also binds a single-item data
 * source and stacks the spouse subreports vertically. The created wrappers are tracked so that
 * Dispose can release them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Reports
{
    public class DescendantDataSubreport : DevExpress.XtraReports.UI.XtraReport
    {
        #region fields
        /// <summary>
        /// XRSubreport wrappers created by Init; Dispose uses this list to dispose each wrapper and
        /// its DescendantSpouseSubreport source.
        /// </summary>
        private List<XRSubreport> _subReports;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextBio;
        private DevExpress.XtraReports.UI.XRLabel xrLabelDescendantNumber;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailBand DetailSpouse;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox;
        #endregion fields

        #region constructors
        public DescendantDataSubreport()
        {
            InitializeComponent();
            _subReports = new List<XRSubreport>();
        }
        #endregion constructors

        #region public methods
        public void Init(DescendantReportData reportData, int width, FontOptions fontOptions, DescendantNumberingSystem numberingSystem)
        {
            TextOptions textOptions;
            
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            ReportUtils.SetControlOptions(xrRichTextBio, textOptions, false);

            // This runs before InitPictureBox, which reads xrRichTextBio.Left. With the label
            // removed, the biography starts at 0 and the photo layout is computed from there.
            if ((numberingSystem == DescendantNumberingSystem.Ahnentafel) ||
                (numberingSystem == DescendantNumberingSystem.Register))
            {
                xrLabelDescendantNumber.Visible = false;
                GroupHeader.Controls.Remove(xrLabelDescendantNumber);
                xrRichTextBio.Left = 0;
                xrRichTextBio.Width = width;
            }
            else
            {
                ReportUtils.SetControlOptions(xrLabelDescendantNumber, textOptions, true);
            }

            InitPictureBox(reportData, width);

            // Wrapping the one record in a list gives the report a single data row, so the bound
            // fields print once.
            IList<DescendantReportData> list = new List<DescendantReportData>() {reportData};
            DataSource = list;

            // offset places each spouse subreport at the running total of earlier heights; for
            // example, heights of 30 give y positions 0, 30 and 60. An empty SpouseRelationships
            // adds no subreports.
            int offset = 0;
            foreach (var spouseRelationship in reportData.SpouseRelationships)
            {
                var subReport = new DescendantSpouseSubreport();
                subReport.Init(spouseRelationship, width, fontOptions, numberingSystem);

                var report = new XRSubreport();
                report.ReportSource = subReport;
                report.Location = new Point(0, offset);

                DetailSpouse.Controls.Add(report);
                _subReports.Add(report);
                offset += report.Height;
            }
        }
        #endregion public methods

        #region non-public methods
        /// <summary>
        /// Fits the photo and biography side by side within width, with a 5-unit gap. For example,
        /// with width 600, bio Left 0 and a photo 100 wide, the bio becomes 495 wide. On the left
        /// the photo sits at 0 and the bio moves to 105; on the right the photo starts at 500. Both
        /// layouts end at 600.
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
                    xrRichTextBio.Left = xrPictureBox.Right + 5;
                }
                else
                {
                    xrPictureBox.Left = xrRichTextBio.Right + 5;
                }

                // A header exactly as tall as the photo grows by 5, so it ends up taller than the
                // photo.
                if (GroupHeader.Height == xrPictureBox.Height)
                {
                    GroupHeader.Height += 5;
                }
            }
            else
            {
                // Without a photo, the biography takes all the width from its Left, and the
                // picture box is removed from the header.
                xrRichTextBio.Width = width - xrRichTextBio.Left;
                GroupHeader.Controls.Remove(xrPictureBox);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Each spouse source is disposed before its wrapper. Nulling _subReports makes a
            // repeated Dispose skip this loop.
            if (disposing)
            {
                DataSource = null;
                
                if (_subReports != null)
                {
                    foreach (var subReport in _subReports)
                    {
                        if (subReport.ReportSource != null)
                        {
                            subReport.ReportSource.Dispose();
                        }
                        subReport.ReportSource = null;
                        subReport.Dispose();
                    }
                    _subReports.Clear();
                    _subReports = null;
                }
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DescendantDataSubreport));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrRichTextBio = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelDescendantNumber = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailSpouse = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrPictureBox = new DevExpress.XtraReports.UI.XRPictureBox();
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
            // xrLabelDescendantNumber
            // 
            resources.ApplyResources(this.xrLabelDescendantNumber, "xrLabelDescendantNumber");
            this.xrLabelDescendantNumber.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DescendantNumber")});
            this.xrLabelDescendantNumber.Name = "xrLabelDescendantNumber";
            this.xrLabelDescendantNumber.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelDescendantNumber.StylePriority.UseBackColor = false;
            this.xrLabelDescendantNumber.StylePriority.UseTextAlignment = false;
            this.xrLabelDescendantNumber.WordWrap = false;
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailSpouse});
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // DetailSpouse
            // 
            resources.ApplyResources(this.DetailSpouse, "DetailSpouse");
            this.DetailSpouse.Name = "DetailSpouse";
            // 
            // GroupHeader
            // 
            this.GroupHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictureBox,
            this.xrRichTextBio,
            this.xrLabelDescendantNumber});
            resources.ApplyResources(this.GroupHeader, "GroupHeader");
            this.GroupHeader.Name = "GroupHeader";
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
            // DescendantDataSubreport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.DetailReport,
            this.GroupHeader,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Margins = new System.Drawing.Printing.Margins(100, 100, 50, 50);
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextBio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion Designer generated code
        #endregion non-public methods
    }
}
