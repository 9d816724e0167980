/*
 * Prints a month calendar as a report by placing a scheduler control inside the report's detail
 * band. The scheduler is set up as read-only, showing four weeks per page. Two flags, a divider
 * border and the full event list, come from the properties or from InitializeFromOptions. They are
 * read later in SetupReportSpecificSections, so they must be set before the report is generated.
 * GenerateReport sets up the report, fills its data and builds the document, reporting success
 * through the returned task. In book mode the book header and footer labels are hidden as well.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraScheduler.Printing;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;
using TimeRuler = DevExpress.XtraScheduler.TimeRuler;

#endregion

namespace FTM.UI.PublishModule.Reports
{
    public class CalendarReport : BaseReport
    {
        #region Members

        /// <summary>
        /// When true, the scheduler gets a flat border; when false, it gets no border.
        /// </summary>
        private bool _showDivider;
        /// <summary>
        /// When false, the events label is emptied at setup so its detail band prints no text.
        /// </summary>
        private bool _includeFullEventList;
        private IContainer components;
        private XRLine xrLineTitle;
        private WinControlContainer winControlContainer1;
        private DevExpress.XtraScheduler.SchedulerControl schedulerControl1;
        private DevExpress.XtraScheduler.SchedulerStorage schedulerStorage1;
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        public XRLabel xrLabelEvents;

        #endregion

        public CalendarReport()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            reportName = "CalendarReport";
            Name = OtherReportsResource.OtherReport_A_Calendar;

            // Runs after InitializeComponent because schedulerControl1 is only created there;
            // doing it earlier would throw a null reference.
            schedulerControl1.MonthView.AppointmentDisplayOptions.StartTimeVisibility =
                DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
            schedulerControl1.MonthView.AppointmentDisplayOptions.EndTimeVisibility =
                DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
        }

        #region Properties

        public DevExpress.XtraScheduler.SchedulerControl SchedulerControl
        {
            get { return schedulerControl1; }
        }

        public DevExpress.XtraScheduler.SchedulerStorage Storage
        {
            get { return schedulerStorage1; }
        }

        public bool ShowDivider
        {
            get { return _showDivider; }
            set { _showDivider = value; }
        }

        public bool IncludeFullEventList
        {
            get { return _includeFullEventList; }
            set { _includeFullEventList = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Any exception in the three steps is swallowed, so callers learn of failure only through
        /// a false result, never through an exception.
        /// </summary>
        public override Task GenerateReport()
        {
            try
            {
                SetupReport();


                // Fill the dataset with what will be the body of the report.
                CreateDataSet();
                // Create the document for preview.
                CreateDocument();
                return Task.FromResult(true);
            }
            catch (Exception)
            {
            }
            return Task.FromResult(false);
        }

        /// <summary>
        /// Hides every standard page decoration, since the calendar control fills the page itself.
        /// It also stretches the scheduler and both lines to the base report's width.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            // hiding unneeded print sections
            xrLabelReportTitle.Visible = false;
            xrLineTitle.Visible = false;
            xrLineFooter.Visible = false;
            xrLabelPageNumber.Visible = false;
            xrLabelDateTime.Visible = false;
            schedulerControl1.Width = width;
            xrLineTitle.Width = width;
            xrLineFooter.Width = width;

            schedulerControl1.BorderStyle = _showDivider
                ? DevExpress.XtraEditors.Controls.BorderStyles.Flat
                : DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

            // The label is only cleared, never filled here, so its text must already be set
            // elsewhere when the full list is wanted.
            if (!_includeFullEventList)
            {
                xrLabelEvents.Text = string.Empty;
            }
        }

        /// <summary>
        /// The base call comes first so the shared options are applied before the calendar-specific
        /// ones.
        /// </summary>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            // Set options that must be present
            base.InitializeFromOptions(options, dataManager);

            CalendarReportOptions opt = options as CalendarReportOptions;

            // For options of any other type, the two flags keep their current values, which are
            // false unless a property setter changed them.
            if (opt != null)
            {
                _showDivider = opt.ShowDivider;
                _includeFullEventList = opt.IncludeFullEventList;
            }
        }

        public override void SetupForBookMode(BookProperties bookProperties, BookItemProperties itemProperties,
                                              string chapterTitle, int chapterNumber)
        {
            base.SetupForBookMode(bookProperties, itemProperties, chapterTitle, chapterNumber);

            // Runs after the base setup so these labels stay hidden even if the base book-mode
            // setup shows them.
            xrLabelBookFooter.Visible = false;
            xrLabelBookHeader.Visible = false;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposal errors from the components are swallowed so that base.Dispose still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            catch (InvalidOperationException) { }
            catch (Exception) { }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var dailyPrintStyle1 = new DailyPrintStyle();
            var weeklyPrintStyle1 = new WeeklyPrintStyle();
            var monthlyPrintStyle1 = new MonthlyPrintStyle();
            var triFoldPrintStyle1 = new TriFoldPrintStyle();
            var calendarDetailsPrintStyle1 = new CalendarDetailsPrintStyle();
            var memoPrintStyle1 = new MemoPrintStyle();
            var timeRuler1 = new TimeRuler();
            var timeRuler2 = new TimeRuler();
            xrLineTitle = new XRLine();
            schedulerControl1 = new DevExpress.XtraScheduler.SchedulerControl();
            schedulerStorage1 = new DevExpress.XtraScheduler.SchedulerStorage(components);
            winControlContainer1 = new WinControlContainer();
            DetailReport = new DetailReportBand();
            Detail1 = new DetailBand();
            xrLabelEvents = new XRLabel();
            ((ISupportInitialize)(dataSet)).BeginInit();
            ((ISupportInitialize)(schedulerControl1)).BeginInit();
            ((ISupportInitialize)(schedulerStorage1)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            PageHeader.Controls.AddRange(new XRControl[] {
            xrLineTitle});
            PageHeader.HeightF = 36F;
            PageHeader.StylePriority.UseBackColor = false;
            PageHeader.Controls.SetChildIndex(xrLineTitle, 0);
            PageHeader.Controls.SetChildIndex(xrLabelReportTitle, 0);
            PageHeader.Controls.SetChildIndex(xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            Detail.Controls.AddRange(new XRControl[] {
            winControlContainer1});
            Detail.HeightF = 538F;
            Detail.KeepTogether = true;
            Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
            PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            xrLabelReportTitle.Text = "Calendar Report";
            // 
            // xrLabelBookFooter
            // 
            xrLabelBookFooter.StylePriority.UseBackColor = false;
            xrLabelBookFooter.StylePriority.UseFont = false;
            xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPageNumber
            // 
            xrLabelPageNumber.StylePriority.UseBackColor = false;
            xrLabelPageNumber.StylePriority.UseFont = false;
            xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            xrLabelDateTime.StylePriority.UseFont = false;
            xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // xrLineTitle
            // 
            xrLineTitle.BorderWidth = 3;
            xrLineTitle.LineWidth = 3;
            xrLineTitle.LocationFloat = new DevExpress.Utils.PointFloat(0F, 25F);
            xrLineTitle.Name = "xrLineTitle";
            xrLineTitle.SizeF = new SizeF(650F, 8F);
            // 
            // schedulerControl1
            // 
            schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Month;
            schedulerControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
                                       System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            schedulerControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            schedulerControl1.DragDropMode = DevExpress.XtraScheduler.DragDropMode.Manual;
            schedulerControl1.Location = new Point(0, 0);
            schedulerControl1.LookAndFeel.SkinName = "Money Twins";
            schedulerControl1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            schedulerControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            schedulerControl1.Name = "schedulerControl1";
            schedulerControl1.OptionsCustomization.AllowAppointmentCopy =
                DevExpress.XtraScheduler.UsedAppointmentType.None;
            schedulerControl1.OptionsCustomization.AllowAppointmentCreate =
                DevExpress.XtraScheduler.UsedAppointmentType.None;
            schedulerControl1.OptionsCustomization.AllowAppointmentDelete =
                DevExpress.XtraScheduler.UsedAppointmentType.None;
            schedulerControl1.OptionsCustomization.AllowAppointmentDrag =
                DevExpress.XtraScheduler.UsedAppointmentType.None;
            schedulerControl1.OptionsCustomization.AllowAppointmentDragBetweenResources =
                DevExpress.XtraScheduler.UsedAppointmentType.None;
            schedulerControl1.OptionsCustomization.AllowAppointmentEdit =
                DevExpress.XtraScheduler.UsedAppointmentType.None;
            schedulerControl1.OptionsCustomization.AllowAppointmentMultiSelect = false;
            schedulerControl1.OptionsCustomization.AllowAppointmentResize =
                DevExpress.XtraScheduler.UsedAppointmentType.None;
            schedulerControl1.OptionsCustomization.AllowDisplayAppointmentForm =
                DevExpress.XtraScheduler.AllowDisplayAppointmentForm.Never;
            schedulerControl1.OptionsCustomization.AllowInplaceEditor =
                DevExpress.XtraScheduler.UsedAppointmentType.None;
            schedulerControl1.OptionsPrint.PrintStyle =
                DevExpress.XtraScheduler.Printing.SchedulerPrintStyleKind.Monthly;
            monthlyPrintStyle1.AppointmentFont = new Font("Times New Roman", 8.25F, FontStyle.Regular,
                                                                          GraphicsUnit.Point, ((byte)(0)));
            monthlyPrintStyle1.AppointmentHeight = 15;
            monthlyPrintStyle1.CompressWeekend = false;
            monthlyPrintStyle1.EndRangeDate = new DateTime(2008, 12, 31, 0, 0, 0, 0);
            monthlyPrintStyle1.HeadingsFont = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point,
                                                                           ((byte)(0)));
            monthlyPrintStyle1.StartRangeDate = new DateTime(2008, 1, 1, 0, 0, 0, 0);
            monthlyPrintStyle1.UseDefaultRange = false;
            schedulerControl1.PrintStyles.Add(dailyPrintStyle1);
            schedulerControl1.PrintStyles.Add(weeklyPrintStyle1);
            schedulerControl1.PrintStyles.Add(monthlyPrintStyle1);
            schedulerControl1.PrintStyles.Add(triFoldPrintStyle1);
            schedulerControl1.PrintStyles.Add(calendarDetailsPrintStyle1);
            schedulerControl1.PrintStyles.Add(memoPrintStyle1);
            schedulerControl1.Size = new Size(624, 504);
            schedulerControl1.Start = new DateTime(2011, 11, 27, 0, 0, 0, 0);
            schedulerControl1.Storage = schedulerStorage1;
            schedulerControl1.TabIndex = 0;
            schedulerControl1.Text = "schedulerControl1";
            schedulerControl1.Views.DayView.Enabled = false;
            schedulerControl1.Views.DayView.TimeRulers.Add(timeRuler1);
            schedulerControl1.Views.MonthView.AppointmentDisplayOptions.ContinueArrowDisplayType =
                DevExpress.XtraScheduler.AppointmentContinueArrowDisplayType.Auto;
            schedulerControl1.Views.MonthView.CompressWeekend = false;
            schedulerControl1.Views.MonthView.NavigationButtonVisibility =
                DevExpress.XtraScheduler.NavigationButtonVisibility.Never;
            schedulerControl1.Views.MonthView.ShowMoreButtons = false;
            schedulerControl1.Views.MonthView.WeekCount = 4;
            schedulerControl1.Views.TimelineView.Enabled = false;
            schedulerControl1.Views.WeekView.Enabled = false;
            schedulerControl1.Views.WorkWeekView.Enabled = false;
            schedulerControl1.Views.WorkWeekView.TimeRulers.Add(timeRuler2);
            // 
            // schedulerStorage1
            // 
            schedulerStorage1.EnableReminders = false;
            schedulerStorage1.RemindersCheckInterval = 0;
            // 
            // winControlContainer1
            // 
            winControlContainer1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            winControlContainer1.Name = "winControlContainer1";
            winControlContainer1.SizeF = new SizeF(650F, 525F);
            winControlContainer1.WinControl = schedulerControl1;
            // 
            // DetailReport
            // 
            DetailReport.Bands.AddRange(new Band[] {
            Detail1});
            DetailReport.Level = 0;
            DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            Detail1.Controls.AddRange(new XRControl[] {
            xrLabelEvents});
            Detail1.HeightF = 16F;
            Detail1.Name = "Detail1";
            // 
            // xrLabelEvents
            // 
            xrLabelEvents.CanShrink = true;
            xrLabelEvents.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabelEvents.Multiline = true;
            xrLabelEvents.Name = "xrLabelEvents";
            xrLabelEvents.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            xrLabelEvents.SizeF = new SizeF(650F, 16F);
            // 
            // CalendarReport
            // 
            Bands.AddRange(new Band[] {
            PageHeader,
            Detail,
            ReportFooter,
            PageFooter,
            topMarginBand1,
            bottomMarginBand1,
            DetailReport});
            Version = "10.1";
            Controls.SetChildIndex(DetailReport, 0);
            Controls.SetChildIndex(bottomMarginBand1, 0);
            Controls.SetChildIndex(topMarginBand1, 0);
            Controls.SetChildIndex(PageFooter, 0);
            Controls.SetChildIndex(ReportFooter, 0);
            Controls.SetChildIndex(Detail, 0);
            Controls.SetChildIndex(PageHeader, 0);
            ((ISupportInitialize)(dataSet)).EndInit();
            ((ISupportInitialize)(schedulerControl1)).EndInit();
            ((ISupportInitialize)(schedulerStorage1)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
        }

        #endregion
    }
}
