/*
 * Prints a person's timeline as a table of year and age, event name, and date and place, with an
 * optional icon column. InitializeFromOptions copies the icon settings and builds a PersonTimeline
 * from the options' root person unless one was already set. CreateDataSet wraps that timeline in a
 * one-item list, so DetailReport prints one Detail1 row per TimelineItems entry.
 * SetupReportSpecificSections applies the header and row fonts and lays out the columns from left
 * to right. At print time, each row label's BeforePrint handler restyles it by the event type
 * bound to its Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;

namespace FTM.UI.PublishModule.Reports
{
    public class TimelineReport : BaseReport
    {
        private System.ComponentModel.IContainer components = null;
        private XRLine xrLineHeader;
        private XRLabel xrLabelAgeHeader;
        private XRLabel xrLabelEventNameHeader;
        private XRLine xrLine1;
        private XRLabel xrLabelEventDatePlaceHeader;
        private XRLabel xrLabelEventName;
        private XRLabel xrLabelAge;
        private XRLabel xrLabelEventDatePlace;
        private XRLine xrLine2;
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        private XRPictureBox xrPictureBoxIcon;

        #region Public properties

        /// <summary>
        /// When false, the icon column is removed and the age column moves to the left edge.
        /// </summary>
        public bool ShowIcon { get; set; }
        /// <summary>
        /// An index that ReportUtils.GetThumbnailWidthFromIndex turns into a width; it is not a
        /// pixel size.
        /// </summary>
        public int ThumbnailImageSize { get; set; }
        /// <summary>
        /// Setting this before InitializeFromOptions keeps that timeline, and generation is
        /// skipped.
        /// </summary>
        public PersonTimeline Timeline { get; set; }

        #endregion

        public TimelineReport()
        {
            InitializeComponent();
            reportName = "TimelineReport";
            this.Name = PersonReportsResource.PersonReport_G_Timeline;
        }

        protected override void SetupReportSpecificSections()
        {
            TextOptions options;

            // format the headers text
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out options);
            ReportUtils.SetControlOptions(xrLabelAgeHeader, options);
            ReportUtils.SetControlOptions(xrLabelEventDatePlaceHeader, options);
            ReportUtils.SetControlOptions(xrLabelEventNameHeader, options);

            //format the text that is specific only for event
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Timeline_Individual, out options);
            ReportUtils.SetControlOptions(xrPictureBoxIcon, options, true);
            ReportUtils.SetControlOptions(xrLabelAge, options, true);
            ReportUtils.SetControlOptions(xrLabelEventDatePlace, options);
            ReportUtils.SetControlOptions(xrLabelEventName, options);
            // Removing the picture box from Detail1 keeps it out of every row, and the age columns
            // then start at x = 0.
            if (!ShowIcon)
            {
                xrLabelAgeHeader.Location = new Point(0, xrLabelAgeHeader.Location.Y);
                xrLabelAge.Location = new Point(0, xrLabelAge.Location.Y);
                Detail1.Controls.Remove(xrPictureBoxIcon);
            }
            else
            {
                // The icon is square, and the age columns start 5 units to the right of it.
                xrPictureBoxIcon.Width = ReportUtils.GetThumbnailWidthFromIndex(ThumbnailImageSize);
                xrPictureBoxIcon.Height = xrPictureBoxIcon.Width;
                xrLabelAgeHeader.Left = xrPictureBoxIcon.Right + 5;
                xrLabelAge.Left = xrPictureBoxIcon.Right + 5;
            }


            xrLineHeader.Width = width;
            xrLine1.Width = width;
            xrLine2.Width = width;

            // The dotted separator sits under whichever is lower, the icon or the event name.
            xrLine2.Top = Math.Max(xrPictureBoxIcon.Bottom, xrLabelEventName.Bottom);

            // Each column starts where the previous one ends. For example, if age is at 0 with
            // width 100 and name is 300 wide, date and place starts at 400 and stretches to width
            // minus 400.
            xrLabelEventNameHeader.Location = new Point(xrLabelAgeHeader.Location.X + xrLabelAgeHeader.Width, xrLabelEventNameHeader.Location.Y);
            xrLabelEventName.Location = new Point(xrLabelAge.Location.X + xrLabelAge.Width, xrLabelEventName.Location.Y);
            xrLabelEventDatePlaceHeader.Location = new Point(xrLabelEventNameHeader.Location.X + xrLabelEventNameHeader.Width, xrLabelEventDatePlaceHeader.Location.Y);
            xrLabelEventDatePlaceHeader.Width = width - xrLabelEventDatePlaceHeader.Location.X;
            xrLabelEventDatePlace.Location = new Point(xrLabelEventDatePlaceHeader.Location.X, xrLabelEventDatePlace.Location.Y);
            xrLabelEventDatePlace.Width = xrLabelEventDatePlaceHeader.Width;
            
        }

        protected override void CreateDataSet() 
        {
            base.CreateDataSet();
            // A single-item list makes the timeline the report's data source, so DetailReport's
            // DataMember "TimelineItems" selects its items.
            DataSource = new List<PersonTimeline>() { Timeline };
        }

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);
            TimelineReportOptions tOptions = options as TimelineReportOptions;
            if (tOptions != null)
            {
                // Asking for either event icons or thumbnails turns on the icon column.
                ShowIcon = tOptions.IncludeEventIcons || tOptions.UseThumbnails;
                ThumbnailImageSize = tOptions.ThumbnailImageSize;
                if (Timeline == null)
                {
                    Timeline = new PersonTimeline(tOptions.RootPerson, tOptions);
                    Timeline.Generate();
                }
            }
        }

        /// <summary>
        /// Handles BeforePrint for the three row labels, whose Tag is bound to
        /// TimelineItems.EventType. A null Tag is styled as Individual, and a sender that is not an
        /// XRLabel is ignored.
        /// </summary>
        private void timelineItem_BeforePaint(object sender, PrintEventArgs e)
        {
            XRLabel label = sender as XRLabel;
            if(label == null)
                return;
            TimelineEventType type = label.Tag != null ? (TimelineEventType)label.Tag : TimelineEventType.Individual;
            TextOptions opts;
            switch (type)
            {
                case TimelineEventType.Family:
                    fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Timeline_Family, out opts);
                    break;
                case TimelineEventType.Historic:
                    fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Timeline_Historical, out opts);
                    break;
                default:
                    fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Timeline_Individual, out opts);
                    break;
            }
            // The third argument is true only for the age label, matching how
            // SetupReportSpecificSections styles xrLabelAge.
            ReportUtils.SetControlOptions(label, opts, label.Name.Equals(xrLabelAge.Name));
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimelineReport));
            this.xrLine1 = new XRLine();
            this.xrLabelAgeHeader = new XRLabel();
            this.xrLabelEventNameHeader = new XRLabel();
            this.xrLabelEventDatePlaceHeader = new XRLabel();
            this.xrLine2 = new XRLine();
            this.xrLabelEventDatePlace = new XRLabel();
            this.xrLabelEventName = new XRLabel();
            this.xrLabelAge = new XRLabel();
            this.xrLineHeader = new XRLine();
            this.DetailReport = new DetailReportBand();
            this.Detail1 = new DetailBand();
            this.xrPictureBoxIcon = new XRPictureBox();
            ((ISupportInitialize)(this.dataSet)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new XRControl[] {
            this.xrLineHeader});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLineHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new XRControl[] {
            this.xrLine1,
            this.xrLabelAgeHeader,
            this.xrLabelEventNameHeader,
            this.xrLabelEventDatePlaceHeader});
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
            resources.ApplyResources(this.PageFooter, "PageFooter");
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseBackColor = false;
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPageNumber
            // 
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // xrLine1
            // 
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.Name = "xrLine1";
            // 
            // xrLabelAgeHeader
            // 
            resources.ApplyResources(this.xrLabelAgeHeader, "xrLabelAgeHeader");
            this.xrLabelAgeHeader.Name = "xrLabelAgeHeader";
            this.xrLabelAgeHeader.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAgeHeader.StylePriority.UseBackColor = false;
            this.xrLabelAgeHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelEventNameHeader
            // 
            resources.ApplyResources(this.xrLabelEventNameHeader, "xrLabelEventNameHeader");
            this.xrLabelEventNameHeader.Name = "xrLabelEventNameHeader";
            this.xrLabelEventNameHeader.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelEventNameHeader.StylePriority.UseBackColor = false;
            this.xrLabelEventNameHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelEventDatePlaceHeader
            // 
            resources.ApplyResources(this.xrLabelEventDatePlaceHeader, "xrLabelEventDatePlaceHeader");
            this.xrLabelEventDatePlaceHeader.Name = "xrLabelEventDatePlaceHeader";
            this.xrLabelEventDatePlaceHeader.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelEventDatePlaceHeader.StylePriority.UseBackColor = false;
            this.xrLabelEventDatePlaceHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLine2
            // 
            resources.ApplyResources(this.xrLine2, "xrLine2");
            this.xrLine2.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.StylePriority.UseForeColor = false;
            // 
            // xrLabelEventDatePlace
            // 
            this.xrLabelEventDatePlace.CanShrink = true;
            this.xrLabelEventDatePlace.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Tag", null, "TimelineItems.EventType"),
            new XRBinding("Text", null, "TimelineItems.EventDate")});
            resources.ApplyResources(this.xrLabelEventDatePlace, "xrLabelEventDatePlace");
            this.xrLabelEventDatePlace.Multiline = true;
            this.xrLabelEventDatePlace.Name = "xrLabelEventDatePlace";
            this.xrLabelEventDatePlace.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelEventDatePlace.StylePriority.UseBackColor = false;
            this.xrLabelEventDatePlace.BeforePrint += new PrintEventHandler(this.timelineItem_BeforePaint);
            // 
            // xrLabelEventName
            // 
            this.xrLabelEventName.CanShrink = true;
            this.xrLabelEventName.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Tag", null, "TimelineItems.EventType"),
            new XRBinding("Text", null, "TimelineItems.EventName")});
            resources.ApplyResources(this.xrLabelEventName, "xrLabelEventName");
            this.xrLabelEventName.Multiline = true;
            this.xrLabelEventName.Name = "xrLabelEventName";
            this.xrLabelEventName.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelEventName.StylePriority.UseBackColor = false;
            this.xrLabelEventName.BeforePrint += new PrintEventHandler(this.timelineItem_BeforePaint);
            // 
            // xrLabelAge
            // 
            this.xrLabelAge.CanShrink = true;
            this.xrLabelAge.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Tag", null, "TimelineItems.EventType"),
            new XRBinding("Text", null, "TimelineItems.YearAndAge")});
            resources.ApplyResources(this.xrLabelAge, "xrLabelAge");
            this.xrLabelAge.Multiline = true;
            this.xrLabelAge.Name = "xrLabelAge";
            this.xrLabelAge.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAge.StylePriority.UseBackColor = false;
            this.xrLabelAge.StylePriority.UseTextAlignment = false;
            this.xrLabelAge.BeforePrint += new PrintEventHandler(this.timelineItem_BeforePaint);
            // 
            // xrLineHeader
            // 
            this.xrLineHeader.LineWidth = 3;
            resources.ApplyResources(this.xrLineHeader, "xrLineHeader");
            this.xrLineHeader.Name = "xrLineHeader";
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new Band[] {
            this.Detail1});
            this.DetailReport.DataMember = "TimelineItems";
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new XRControl[] {
            this.xrPictureBoxIcon,
            this.xrLine2,
            this.xrLabelEventDatePlace,
            this.xrLabelEventName,
            this.xrLabelAge});
            resources.ApplyResources(this.Detail1, "Detail1");
            this.Detail1.Name = "Detail1";
            // 
            // xrPictureBoxIcon
            // 
            this.xrPictureBoxIcon.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Tag", null, "TimelineItems.EventType"),
            new XRBinding("Image", null, "TimelineItems.EventIcon")});
            resources.ApplyResources(this.xrPictureBoxIcon, "xrPictureBoxIcon");
            this.xrPictureBoxIcon.Name = "xrPictureBoxIcon";
            this.xrPictureBoxIcon.Sizing = ImageSizeMode.ZoomImage;
            // 
            // TimelineReport
            // 
            this.Bands.AddRange(new Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.DetailReport,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.DataSource = null;
            this.Version = "12.2";
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.DetailReport, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((ISupportInitialize)(this.dataSet)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
