// Stand-in for the DevExpress scheduler's report controls (DevExpress.XtraScheduler.Reporting):
// the scheduler report and the controls a calendar page is designed with (week cells, day-of-week
// headers, the interval caption, the small month calendar) over a print adapter's time interval.
// Plain: they lay out as the report's other controls do and print no calendar of their own; the
// page hooks their custom-draw events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraScheduler.Reporting
{
    public enum PrintColorSchema { FullColor }

    public class PrintColorSchemaOptions
    {
        public PrintColorSchema Appointment { get; set; }
        public PrintColorSchema Content { get; set; }
    }

    public class ReportViewBase : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ReportMonthView : ReportViewBase
    {
        public bool ExactlyOneMonth { get; set; }
        public int VisibleWeekCount { get; set; }
    }

    public class ReportViewCollection : List<ReportViewBase>
    {
        public void AddRange(ReportViewBase[] views) => base.AddRange(views);
    }

    /// <summary>
    /// Hands the report the time interval it prints.
    /// </summary>
    public class SchedulerStoragePrintAdapter : Component, ISupportInitialize
    {
        public TimeInterval TimeInterval { get; set; } = new TimeInterval();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// A report whose controls print a scheduler's time cells.
    /// </summary>
    public class XtraSchedulerReport : XtraReport
    {
        public SchedulerStoragePrintAdapter SchedulerAdapter { get; set; }
        public ReportViewCollection Views { get; } = new ReportViewCollection();
    }

    public class HorizontalWeek : XRControl
    {
        public bool CompressWeekend { get; set; }
        public PrintColorSchemaOptions PrintColorSchemas { get; } = new PrintColorSchemaOptions();
        public bool ShowMoreItems { get; set; }
        public ReportViewBase View { get; set; }
        public WeekViewAppointmentDisplayOptions AppointmentDisplayOptions { get; } = new WeekViewAppointmentDisplayOptions();
        public event CustomDrawObjectEventHandler CustomDrawTimeCell;
    }

    public class DayOfWeekHeaders : XRControl
    {
        public HorizontalWeek TimeCells { get; set; }
        public ReportViewBase View { get; set; }
        public event CustomDrawObjectEventHandler CustomDrawDayOfWeekHeader;
    }

    public class TimeIntervalInfo : XRControl
    {
        public HorizontalWeek TimeCells { get; set; }
    }

    public class CalendarControl : XRControl
    {
        public HorizontalWeek TimeCells { get; set; }
        public ReportViewBase View { get; set; }
    }
}
