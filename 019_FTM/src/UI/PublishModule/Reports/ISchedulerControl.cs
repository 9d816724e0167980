/*
 * The scheduler control used by reports: custom-draw events for time cells and weekday headers,
 * week-view appointment display options, and a settable time interval.
 */
using System;
using DevExpress.XtraScheduler;

namespace FTM.UI.PublishModule.Reports
{
	public interface ISchedulerControl
	{     
		event CustomDrawObjectEventHandler CustomDrawTimeCell;
		event CustomDrawObjectEventHandler CustomDrawDayOfWeekHeader;

		WeekViewAppointmentDisplayOptions AppointmentDisplayOptions { get; }

		void SetTimeInterval(DateTime b, DateTime e);
	}
}
