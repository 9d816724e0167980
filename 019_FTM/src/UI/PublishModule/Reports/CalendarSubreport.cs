/*
 * Lays out a printable one-month calendar page with DevExpress scheduler reporting, feeding
 * appointments through a print adapter and a month view. The view drives a week grid, day-of-week
 * headers, a small calendar and an interval caption. After construction, callers set the printed
 * range with SetTimeInterval, fill Storage, and call InitializeFromOptions to apply page setup and
 * a watermark. Custom-draw callbacks from the headers and time cells are relayed to the report's
 * own public events.
 */
using System;
using DevExpress.XtraPrinting.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Reports
{
    public class CalendarSubreport : DevExpress.XtraScheduler.Reporting.XtraSchedulerReport, ISchedulerControl
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraScheduler.Reporting.HorizontalWeek horizontalWeek1;
        private DevExpress.XtraScheduler.Reporting.DayOfWeekHeaders dayOfWeekHeaders1;
        private DevExpress.XtraScheduler.SchedulerStorage schedulerStorage1;
        private DevExpress.XtraScheduler.Reporting.SchedulerStoragePrintAdapter schedulerStoragePrintAdapter1;
        private DevExpress.XtraScheduler.Reporting.ReportMonthView reportMonthView1;
        private DevExpress.XtraScheduler.Reporting.TimeIntervalInfo timeIntervalInfo1;
        private DevExpress.XtraReports.UI.XRShape xrShape1;
        private DevExpress.XtraScheduler.Reporting.CalendarControl calendarControl1;

        public DevExpress.XtraScheduler.SchedulerStorage Storage => schedulerStorage1;

        public DevExpress.XtraScheduler.WeekViewAppointmentDisplayOptions AppointmentDisplayOptions => horizontalWeek1.AppointmentDisplayOptions;

        public void SetTimeInterval(DateTime b, DateTime e)
        {
            // This replaces the one-day default interval set in InitializeComponent; b is the
            // start and e the end.
            schedulerStoragePrintAdapter1.TimeInterval  = new DevExpress.XtraScheduler.TimeInterval(b,e);
        }

        public CalendarSubreport()
        {
            InitializeComponent();
            // Handlers can only be attached after InitializeComponent, because these controls are
            // created there.
            dayOfWeekHeaders1.CustomDrawDayOfWeekHeader += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.DayOfWeekHeaders1_CustomDrawDayOfWeekHeader);
            horizontalWeek1.CustomDrawTimeCell += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.HorizontalWeek1_CustomDrawTimeCell);
            reportMonthView1.ExactlyOneMonth = true;
        }

        public void InitializeFromOptions(BaseReportOptions options)
        {
            Landscape = options.Landscape;
            PaperKind = options.PaperSize.Kind;
            Margins = options.Margins;
            PrinterName = options.PrinterName;
            if (options.WatermarkImage != null)
            {
                ImageGadgetMetaData imgData = new ImageGadgetMetaData();
                // Converts a percentage into an opacity, so an ImageTransparency of 30 gives 1 -
                // 0.3 = 0.7.
                imgData.Transparency = 1f - options.ImageTransparency / 100f;
                imgData.FileName = options.BackgroundImagePath;

                try
                {
                    BackgroundImageGadget imageGadget = 
                        new BackgroundImageGadget(new System.Drawing.Bitmap(options.BackgroundImagePath), imgData, string.Empty);
                    Watermark.Image = imageGadget.Image;
                }
                catch (ArgumentException)
                {
                    Watermark.Image = null;
                }
                Watermark.ImageTiling = options.TiledImage;
                if (options.BackgroundImageLayout == LayoutPosition.CENTER)
                {
                    // in case of centered layout use special properties
                    Watermark.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
                    Watermark.ImageViewMode = ImageViewMode.Clip;
                }
                else
                {
                    Watermark.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    // Layouts other than centered are mapped to a view mode by ReportUtils and
                    // drawn from the middle of the page.
                    Watermark.ImageViewMode = ReportUtils.GetImageViewMode(options.BackgroundImageLayout);
                }
            }
        }

        private void DayOfWeekHeaders1_CustomDrawDayOfWeekHeader(object sender, DevExpress.XtraScheduler.CustomDrawObjectEventArgs e)
        {
            // The null-conditional call means a header draws normally when nothing has subscribed.
            CustomDrawDayOfWeekHeader?.Invoke(sender, e);
        }

        private void HorizontalWeek1_CustomDrawTimeCell(object sender, DevExpress.XtraScheduler.CustomDrawObjectEventArgs e)
        {
            CustomDrawTimeCell?.Invoke(sender, e);
        }

        public event DevExpress.XtraScheduler.CustomDrawObjectEventHandler CustomDrawTimeCell;
        public event DevExpress.XtraScheduler.CustomDrawObjectEventHandler CustomDrawDayOfWeekHeader;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every positioned control uses horizontalWeek1 as its time cells and reportMonthView1 as
        /// its view. The BeginInit and EndInit calls bracket the setup so the components apply
        /// their settings together. Because of the band's page break setting, each repeated Detail
        /// band after the first starts on a new page.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DevExpress.XtraReports.UI.DetailBand Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.timeIntervalInfo1 = new DevExpress.XtraScheduler.Reporting.TimeIntervalInfo();
            this.horizontalWeek1 = new DevExpress.XtraScheduler.Reporting.HorizontalWeek();
            this.reportMonthView1 = new DevExpress.XtraScheduler.Reporting.ReportMonthView();
            this.dayOfWeekHeaders1 = new DevExpress.XtraScheduler.Reporting.DayOfWeekHeaders();
            this.xrShape1 = new DevExpress.XtraReports.UI.XRShape();
            this.schedulerStorage1 = new DevExpress.XtraScheduler.SchedulerStorage(this.components);
            this.schedulerStoragePrintAdapter1 = new DevExpress.XtraScheduler.Reporting.SchedulerStoragePrintAdapter();
            this.calendarControl1 = new DevExpress.XtraScheduler.Reporting.CalendarControl();
            ((System.ComponentModel.ISupportInitialize)(this.reportMonthView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStoragePrintAdapter1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.calendarControl1,this.timeIntervalInfo1,
            this.dayOfWeekHeaders1,
            this.horizontalWeek1,
            this.xrShape1});
            Detail.Dpi = 100F;
            Detail.HeightF = 690F;
            Detail.Name = "Detail";
            Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            Detail.PageBreak = DevExpress.XtraReports.UI.PageBreak.BeforeBandExceptFirstEntry;
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // timeIntervalInfo1
            // 
            this.timeIntervalInfo1.Dpi = 100F;
            this.timeIntervalInfo1.LocationFloat = new DevExpress.Utils.PointFloat(9.999998F, 13.00001F);
            this.timeIntervalInfo1.Name = "timeIntervalInfo1";
            this.timeIntervalInfo1.SizeF = new System.Drawing.SizeF(622.7917F, 147.8333F);
            this.timeIntervalInfo1.TimeCells = this.horizontalWeek1;
            // 
            // horizontalWeek1
            // 
            this.horizontalWeek1.CompressWeekend = false;
            this.horizontalWeek1.Dpi = 100F;
            this.horizontalWeek1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 205.2917F);
            this.horizontalWeek1.Name = "horizontalWeek1";
            this.horizontalWeek1.PrintColorSchemas.Appointment = DevExpress.XtraScheduler.Reporting.PrintColorSchema.FullColor;
            this.horizontalWeek1.PrintColorSchemas.Content = DevExpress.XtraScheduler.Reporting.PrintColorSchema.FullColor;
            this.horizontalWeek1.ShowMoreItems = false;
            this.horizontalWeek1.SizeF = new System.Drawing.SizeF(998F, 441.9999F);
            this.horizontalWeek1.View = this.reportMonthView1;

            this.reportMonthView1.VisibleWeekCount = 4;
            // 
            // dayOfWeekHeaders1
            // 
            this.dayOfWeekHeaders1.Dpi = 100F;
            this.dayOfWeekHeaders1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 179.2917F);
            this.dayOfWeekHeaders1.Name = "dayOfWeekHeaders1";
            this.dayOfWeekHeaders1.SizeF = new System.Drawing.SizeF(998F, 26F);
            this.dayOfWeekHeaders1.TimeCells = this.horizontalWeek1;
            this.dayOfWeekHeaders1.View = this.reportMonthView1;
            // 
            // xrShape1
            // 
            this.xrShape1.BorderWidth = 0F;
            this.xrShape1.Dpi = 100F;
            this.xrShape1.LineWidth = 2;
            this.xrShape1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 5.000019F);
            this.xrShape1.Name = "xrShape1";
            DevExpress.XtraPrinting.Shape.ShapeRectangle sr = new DevExpress.XtraPrinting.Shape.ShapeRectangle();
            this.xrShape1.Shape = sr;
            this.xrShape1.SizeF = new System.Drawing.SizeF(998.2499F, 164.25F);
            this.xrShape1.StylePriority.UseBorderWidth = false;
            // 
            // schedulerStoragePrintAdapter1
            // 
            this.schedulerStoragePrintAdapter1.TimeInterval.Duration = System.TimeSpan.Parse("1.00:00:00");
            this.schedulerStoragePrintAdapter1.TimeInterval.Start = new System.DateTime(2020, 5, 4, 0, 0, 0, 0);

            //calendar
            this.calendarControl1.Dpi = 100F;
            this.calendarControl1.LocationFloat = new DevExpress.Utils.PointFloat(642.2917f, 19.83334f);
            this.calendarControl1.Name = "calendarControl1";
            this.calendarControl1.SizeF = new System.Drawing.SizeF(352.7083f, 142.7083f);
            this.calendarControl1.TimeCells = this.horizontalWeek1;
            this.calendarControl1.View = this.reportMonthView1;
            //
            // CalendarSubreport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            Detail});
            this.Landscape = true;
            this.Margins = new System.Drawing.Printing.Margins(48, 54, 100, 100);
            this.PageHeight = 850;
            this.PageWidth = 1100;
            this.SchedulerAdapter = this.schedulerStoragePrintAdapter1;
            this.Version = "15.2";
            this.Views.AddRange(new DevExpress.XtraScheduler.Reporting.ReportViewBase[] {
            this.reportMonthView1});
            ((System.ComponentModel.ISupportInitialize)(this.reportMonthView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStoragePrintAdapter1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
    }
}
