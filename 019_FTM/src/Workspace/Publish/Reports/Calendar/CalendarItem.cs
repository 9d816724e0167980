/*
 * Builds the data behind one month of the calendar report: a fixed grid of six weeks by seven
 * days, filled from the column of the month's first day and the month's length. The cell colour
 * comes from the context's calendar options. Weeks and days the month does not reach stay null,
 * and the two visibility properties hide the fifth and sixth rows when the month needs fewer.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using FTM.Reports.Interfaces;

namespace FTM.Workspace.Publish.Reports.Calendar {
	public class CalendarItem : FTM.Reports.ReportDataItemGeneric<CalendarContext> {
		private readonly int _weeksCount;

		public override string DataTemplateKey { get { return "CalendarItem"; } }

		public string Title { get; internal set; }
		public string[] Weekdays { get; }

		public WeekInfo[] Weeks { get; }

		public int Year { get; internal set; }
		public int Month { get; internal set; }

		public Brush CellBackground { get; private set; }

        public Visibility Week4Visibility {
			get { return _weeksCount <= 4 ? Visibility.Collapsed : Visibility.Visible; }
		}

        public Visibility Week5Visibility {
			get { return _weeksCount <= 5 ? Visibility.Collapsed : Visibility.Visible; }
		}

		public double CalendarHeight { get { return ContentHeightMax - 1; } }

		internal CalendarItem(int firstWeekDay, int numDays, int idx, CalendarContext ctx) : base(idx, ctx) {
			Weekdays = new string[7];

			// This is the number of rows the month touches: a month starting in column 5 with 31
			// days gives 1 + (5 + 30) / 7 = 6.
			_weeksCount = 1 + (firstWeekDay + numDays - 1) / 7;
			Weeks = new WeekInfo[6];

			var drawingColor = ctx.CalendarOptions.ColorCellMain;
			// A nearly transparent colour (alpha 0 or 1) gives no brush. Any other colour has its
			// alpha dropped, so the brush is opaque.
			CellBackground = drawingColor.A < 2
				? null
				: new SolidColorBrush(Color.FromRgb(
					drawingColor.R, drawingColor.G, drawingColor.B));
			CellBackground?.Freeze();

			int weekIdx = 0;

			// dayIdx is the column, starting at firstWeekDay. After column 6 it wraps to 0 and a
			// new week begins. i is the zero-based day, stored as day 1 + i.
			int dayIdx = firstWeekDay;
			for (int i = 0; i < numDays; i++) {
				var week = this.Weeks[weekIdx];

				if (week == null) {
					week = new WeekInfo();
					this.Weeks[weekIdx] = week;
				}

				var day = week.Days[dayIdx];

				if (day == null) {
					day = new DayInfo(i);
					week.Days[dayIdx] = day;
				}

				dayIdx++;
				if (dayIdx >= 7) {
					dayIdx = 0;
					weekIdx++;
				}
			}
		}

		public class DayInfo {
            public int Day { get; }
            public string DayString => this.Day.ToString();
            
            public System.Collections.Generic.List<Event> Events { get; internal set; }

			public Brush CellBackground { get; internal set; }

            internal DayInfo(int dayIdx) {
                Day = 1 + dayIdx;
			}
		}

		public class WeekInfo {
			public DayInfo[] Days { get; }

			internal WeekInfo() {
				Days = new DayInfo[7];
			}
		}

		public class Event {
			public enum Type {
				Birth,
				Death,
				Marriage,
			}

			public Type EventType { get; internal set; }
			public string Text { get; internal set; }

            internal TextAttributes TextAttributes { get; set; }
            internal SolidColorBrush Background { get; set; }
		}
	}
}
