/*
 * Prints one spouse's block of the family group sheet: a name and spouse-type header, a facts
 * subreport, an other-information subreport and an optional thumbnail. The parent fills the inner
 * subreports through Facts and OtherSpouseInfo, then calls SetupReportSpecificSections. That
 * method sizes the header around the thumbnail choice and passes the resulting widths on. The
 * picture's BeforePrint handler looks up each bound person to choose a photo, silhouette or blank
 * image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using FTM.Charting.Shared.Models;
using FTM.Shared.Controls;

using FTM.UI.Controls;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;

using TaldaTor.Shared.Interfaces;

using Microsoft.Practices.CompositeUI;

using FTM.Shared;
using TaldaTor.Shared;
using FTM.UI.Extra;

namespace FTM.UI.PublishModule.Reports
{
    public class FGSSpouseReport : FGSClickableReport
    {
        bool includeBlankFacts;
        bool useSilhouettes;
        /// <summary>
        /// Created in the constructor and attached as ReportSource of the facts and
        /// other-information controls.
        /// </summary>
        readonly FGSSpouseFactSection fgsFactSection;
        readonly FGSSpouseOtherInfoReport otherInfoReport;

        public FGSSpouseReport()
        {
            InitializeComponent();

            fgsFactSection = new FGSSpouseFactSection();
            otherInfoReport = new FGSSpouseOtherInfoReport();

            this.xrSubreportFacts.ReportSource = fgsFactSection;
            this.xrSubreportParentSpouseInfo.ReportSource = otherInfoReport;
            RegisterClickableReportItem(xrDataSpouseName);
        }

        public List<FormattedFact> Facts
        {
            set { this.fgsFactSection.DataSource = value; }
        }

        /// <summary>
        /// Wraps the spouse in a one-item list for the other-information subreport.
        /// </summary>
        public FGSSpouse OtherSpouseInfo
        {
            set { this.otherInfoReport.DataSource = new List<FGSSpouse> { value }; }
        }

        /// <summary>
        /// Hides the base method of the same name. Text options under key 10 go to the spouse-type
        /// and name labels; a missing key leaves textOptions null, and null is passed on.
        /// </summary>
        new public void SetupReportSpecificSections(bool includeThumbnails, bool includeOtherSpouses, bool includeBlankFacts, FontOptions fontOptions, int width, bool includeSectionDividers, Margins margins, bool useSilhouettes)
        {
            this.Margins = margins;
            TextOptions textOptions;
            fontOptions.TextOptionsDictionary.TryGetValue(10, out textOptions);
            ReportUtils.SetControlOptions(this.xrLabelSpouseType, textOptions, false);
            ReportUtils.SetControlOptions(this.xrDataSpouseName, textOptions, false);

            this.xrPictureBoxSpouse.Visible = includeThumbnails;
            // Subreports take the full width and the picture box is removed; the header changes by
            // picture height minus both subreport heights, e.g. 100 - 30 - 20 shrinks it by 50.
            if (!includeThumbnails)
            {
                this.xrSubreportFacts.Width = width - this.xrSubreportFacts.Left;
                this.xrSubreportParentSpouseInfo.Width = width - this.xrSubreportParentSpouseInfo.Left;
                ReportHeader.Controls.Remove(this.xrPictureBoxSpouse);
                this.ReportHeader.Height -= this.xrPictureBoxSpouse.Height - this.xrSubreportFacts.Height - this.xrSubreportParentSpouseInfo.Height;
            }
            else
            {
                // e.g. width 650, picture 100 and facts Left 10 give facts width 540 and picture
                // Left 550, just right of the facts.
                this.xrSubreportFacts.Width = width - this.xrPictureBoxSpouse.Width - this.xrSubreportFacts.Left;
                this.xrSubreportParentSpouseInfo.Width = width - this.xrPictureBoxSpouse.Width - this.xrSubreportParentSpouseInfo.Left;
                this.xrPictureBoxSpouse.Left = this.xrSubreportFacts.Left + this.xrSubreportFacts.Width;
            }

            // Runs after the widths above are final, since the inner subreports are sized from
            // them.
            this.fgsFactSection.SetupReportSpecificSections(fontOptions, this.xrSubreportFacts.Width);
            this.otherInfoReport.SetupReportSpecificSections(fontOptions, includeSectionDividers, includeOtherSpouses, includeBlankFacts, this.xrSubreportParentSpouseInfo.Width);

            this.xrDataSpouseName.Width = width - this.xrDataSpouseName.Left;
            this.xrLine1.Width = width;
            this.xrLine2.Width = width;

            this.includeBlankFacts = includeBlankFacts;
            // Stored for the BeforePrint handler, which runs later during printing.
            this.useSilhouettes = useSilhouettes;
        }

        /// <summary>
        /// Tag holds the bound PersonId and must be a boxed int. Resetting to the transparent image
        /// first keeps one record's picture from carrying over. A photo thumbnail wins, then a
        /// silhouette by sex when silhouettes are on; otherwise the picture stays transparent.
        /// </summary>
        private void xrPictureBoxSpouse_BeforePrint(object sender, PrintEventArgs e)
        {
            XRPictureBox pictureBox = sender as XRPictureBox;
            int personId = (int)pictureBox.Tag;

            pictureBox.Image = GlobalResources.transparent;
            if (PersonID.None != (PersonID)personId)
            {
                IPerson person = this.dbManager.People.Get((int)personId);
                if (person != null)
                {
                    if (person.Photo != null && person.Photo.Thumbnail != null)
                    {
                        pictureBox.Image = person.Photo.Thumbnail;
                    }
                    else if ((person.Sex == Sex.Male) && useSilhouettes)
                    {
                        pictureBox.Image = GlobalResources.silhouette_male;
                    }
                    else if ((Sex.Female == person.Sex) && useSilhouettes)
                    {
                        pictureBox.Image = GlobalResources.silhouette_female;
                    }
                    else if (useSilhouettes)
                    {
                        pictureBox.Image = GlobalResources.silhouette_unknown;
                    }
                }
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
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        /// <summary>
        /// Its Tag is bound to PersonId, which the BeforePrint handler reads.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBoxSpouse;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        private DevExpress.XtraReports.UI.XRRichText xrDataSpouseName;
        private DevExpress.XtraReports.UI.XRLabel xrLabelSpouseType;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportFacts;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportParentSpouseInfo;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FGSSpouseReport));
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.xrSubreportParentSpouseInfo = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrPictureBoxSpouse = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrSubreportFacts = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrDataSpouseName = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelSpouseType = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSpouseName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Height = 0;
            resources.ApplyResources(this.Detail, "Detail");
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new XRControl[] {
            this.xrSubreportParentSpouseInfo,
            this.xrPictureBoxSpouse,
            this.xrSubreportFacts,
            this.xrLine2,
            this.xrDataSpouseName,
            this.xrLabelSpouseType,
            this.xrLine1});
            this.ReportHeader.Height = 129;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // xrSubreportParentSpouseInfo
            // 
            resources.ApplyResources(this.xrSubreportParentSpouseInfo, "xrSubreportParentSpouseInfo");
            this.xrSubreportParentSpouseInfo.Name = "xrSubreportParentSpouseInfo";
            // 
            // xrPictureBoxSpouse
            // 
            this.xrPictureBoxSpouse.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "PersonId", "")});
            resources.ApplyResources(this.xrPictureBoxSpouse, "xrPictureBoxSpouse");
            this.xrPictureBoxSpouse.Name = "xrPictureBoxSpouse";
            this.xrPictureBoxSpouse.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictureBoxSpouse.StylePriority.UseBackColor = false;
            this.xrPictureBoxSpouse.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBoxSpouse_BeforePrint);
            // 
            // xrSubreportFacts
            // 
            this.xrSubreportFacts.CanShrink = true;
            resources.ApplyResources(this.xrSubreportFacts, "xrSubreportFacts");
            this.xrSubreportFacts.Name = "xrSubreportFacts";
            // 
            // xrLine2
            // 
            resources.ApplyResources(this.xrLine2, "xrLine2");
            this.xrLine2.Name = "xrLine2";
            // 
            // xrDataSpouseName
            // 
            this.xrDataSpouseName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "Name", ""),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "PersonId", ""),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "PersonId", "")});
            resources.ApplyResources(this.xrDataSpouseName, "xrDataSpouseName");
            this.xrDataSpouseName.Name = "xrDataSpouseName";
            this.xrDataSpouseName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataSpouseName.SerializableRtfString = resources.GetString("xrDataSpouseName.SerializableRtfString");
            this.xrDataSpouseName.StylePriority.UseBackColor = false;
            this.xrDataSpouseName.StylePriority.UseFont = false;
            // 
            // xrLabelSpouseType
            // 
            resources.ApplyResources(this.xrLabelSpouseType, "xrLabelSpouseType");
            this.xrLabelSpouseType.CanShrink = true;
            this.xrLabelSpouseType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SpouseTypeDisplayable", "{0}:")});
            this.xrLabelSpouseType.Name = "xrLabelSpouseType";
            this.xrLabelSpouseType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSpouseType.StylePriority.UseFont = false;
            // 
            // xrLine1
            // 
            this.xrLine1.BorderWidth = 3;
            this.xrLine1.LineWidth = 3;
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.Name = "xrLine1";
            // 
            // FGSSpouseReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.ReportHeader});
            this.Margins = new System.Drawing.Printing.Margins(100, 100, 50, 50);
            this.Version = "8.3";
            this.Controls.SetChildIndex(this.ReportHeader, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSpouseName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion
    }
}
