// Stand-in for the DevExpress scheduler (DevExpress.XtraScheduler): the scheduler control the
// calendar report hosts, its storage, views, customization and print options, and the events
// the calendar page hooks to draw its cells. Plain: it keeps what it is set to and draws nothing
// of its own; the calendar's text is the project's.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraScheduler.Printing;

namespace DevExpress.XtraScheduler
{
    public enum SchedulerViewType { Month }
    public enum DragDropMode { Manual }
    public enum UsedAppointmentType { None }
    public enum AllowDisplayAppointmentForm { Never }
    public enum AppointmentTimeVisibility { Never }
    public enum AppointmentContinueArrowDisplayType { Auto }
    public enum NavigationButtonVisibility { Never }

    public class CustomDrawObjectEventArgs : EventArgs { }

    public delegate void CustomDrawObjectEventHandler(object sender, CustomDrawObjectEventArgs e);

    /// <summary>
    /// A span of time: its start and length.
    /// </summary>
    public class TimeInterval
    {
        internal TimeInterval() { }
        public TimeInterval(DateTime start, DateTime end) { Start = start; Duration = end - start; }
        public DateTime Start { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public class TimeRuler { }

    public class TimeRulerCollection : List<TimeRuler> { }

    public class WeekViewAppointmentDisplayOptions
    {
        public AppointmentTimeVisibility StartTimeVisibility { get; set; }
        public AppointmentTimeVisibility EndTimeVisibility { get; set; }
        public AppointmentContinueArrowDisplayType ContinueArrowDisplayType { get; set; }
    }

    public class SchedulerViewBase
    {
        public bool Enabled { get; set; } = true;
    }

    public class DayView : SchedulerViewBase
    {
        public TimeRulerCollection TimeRulers { get; } = new TimeRulerCollection();
    }

    public class WorkWeekView : DayView { }

    public class WeekView : SchedulerViewBase { }

    public class TimelineView : SchedulerViewBase { }

    public class MonthView : SchedulerViewBase
    {
        public WeekViewAppointmentDisplayOptions AppointmentDisplayOptions { get; } = new WeekViewAppointmentDisplayOptions();
        public bool CompressWeekend { get; set; } = true;
        public NavigationButtonVisibility NavigationButtonVisibility { get; set; }
        public bool ShowMoreButtons { get; set; } = true;
        public int WeekCount { get; set; } = 5;
    }

    public class SchedulerViewRepository
    {
        public DayView DayView { get; } = new DayView();
        public WorkWeekView WorkWeekView { get; } = new WorkWeekView();
        public WeekView WeekView { get; } = new WeekView();
        public MonthView MonthView { get; } = new MonthView();
        public TimelineView TimelineView { get; } = new TimelineView();
    }

    public class SchedulerOptionsCustomization
    {
        public UsedAppointmentType AllowAppointmentCopy { get; set; }
        public UsedAppointmentType AllowAppointmentCreate { get; set; }
        public UsedAppointmentType AllowAppointmentDelete { get; set; }
        public UsedAppointmentType AllowAppointmentDrag { get; set; }
        public UsedAppointmentType AllowAppointmentDragBetweenResources { get; set; }
        public UsedAppointmentType AllowAppointmentEdit { get; set; }
        public UsedAppointmentType AllowAppointmentResize { get; set; }
        public UsedAppointmentType AllowInplaceEditor { get; set; }
        public bool AllowAppointmentMultiSelect { get; set; }
        public AllowDisplayAppointmentForm AllowDisplayAppointmentForm { get; set; }
    }

    public class SchedulerOptionsPrint
    {
        public SchedulerPrintStyleKind PrintStyle { get; set; }
    }

    /// <summary>
    /// Holds the appointments a scheduler shows (none in the stand-in).
    /// </summary>
    public class SchedulerStorage : Component, ISupportInitialize
    {
        public SchedulerStorage(IContainer container) { container?.Add(this); }
        public bool EnableReminders { get; set; } = true;
        public int RemindersCheckInterval { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// The scheduler control: a plain control that keeps its views and options.
    /// </summary>
    [ToolboxItem(false)]
    public class SchedulerControl : Control, ISupportInitialize
    {
        public SchedulerViewRepository Views { get; } = new SchedulerViewRepository();
        public MonthView MonthView => Views.MonthView;
        public SchedulerViewType ActiveViewType { get; set; }
        public new XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public DragDropMode DragDropMode { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public SchedulerOptionsPrint OptionsPrint { get; } = new SchedulerOptionsPrint();
        public SchedulerPrintStyleCollection PrintStyles { get; } = new SchedulerPrintStyleCollection();
        public DateTime Start { get; set; }
        public SchedulerStorage Storage { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraScheduler.Printing
{
    using System.Drawing;

    public enum SchedulerPrintStyleKind { Monthly }

    public class SchedulerPrintStyle
    {
        public Font AppointmentFont { get; set; }
        public Font HeadingsFont { get; set; }
        public DateTime StartRangeDate { get; set; }
        public DateTime EndRangeDate { get; set; }
        public bool UseDefaultRange { get; set; } = true;
    }

    public class DailyPrintStyle : SchedulerPrintStyle { }
    public class WeeklyPrintStyle : SchedulerPrintStyle { }
    public class TriFoldPrintStyle : SchedulerPrintStyle { }
    public class CalendarDetailsPrintStyle : SchedulerPrintStyle { }
    public class MemoPrintStyle : SchedulerPrintStyle { }

    public class MonthlyPrintStyle : SchedulerPrintStyle
    {
        public int AppointmentHeight { get; set; }
        public bool CompressWeekend { get; set; } = true;
    }

    public class SchedulerPrintStyleCollection : List<SchedulerPrintStyle> { }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Flat, NoBorder }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat }

    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public LookAndFeelStyle Style { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}
