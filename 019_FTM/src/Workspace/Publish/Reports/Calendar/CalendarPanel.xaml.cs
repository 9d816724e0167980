/*
 * Draws a small month calendar through the report's layout renderer. It writes a month-and-year
 * title row, then a row of shortest weekday names rotated to the culture's first day of the week,
 * then the day numbers seven per row. The month comes from the bound calendar item and can be
 * shifted by one through the panel's Tag.
 */
using System;
using System.Windows;
using System.Windows.Media;
using FTM.Reports.Interfaces;
using FTM.Shared;

namespace FTM.Workspace.Publish.Reports.Calendar {
    public class CalendarPanel : System.Windows.Controls.Panel, FTM.Reports.IReportItemCustomRenderer {

	    public void RenderLayout(FTM.Reports.ILayoutResult renderer, GeneralTransform transform) {
            if (!(DataContext is CalendarItem item)) return;

            int year = item.Year;
			int month = item.Month;

			int offset = 0;
			var tag = this.Tag as string;
			// A Tag that is not a number counts as 0, and any other value is clamped to -1 or +1,
			// so the shift is never more than one month either way.
			if (tag != null) {
				if (!int.TryParse(tag, out offset)) offset = 0;

				if (offset < 0) offset = -1;
				else if (offset > 0) offset = 1;
			}

			// Wraps across the year: December with +1 becomes January of the next year, and
			// January with -1 becomes December of the previous one.
			month += offset;

			if (month > 12) {
				year++; month -= 12;
			}
			else if (month < 1) {
				year--; month += 12;
			}

			var formatInfo = CalendarItemPrototype.FormatInfo;

			int daysInMonth = DateTime.DaysInMonth(year, month);
			var firstDayDate = new DateTime(year, month, 1);
			int firstDayOfWeekDay = (int) firstDayDate.DayOfWeek;//0-based, Sunday, etc.

			int firstDayOfWeekMonth = (int) formatInfo.FirstDayOfWeek;

			double wdt = 10;
			double hdt = wdt * 1.2;

			//Rectangle each "cell" - headers and day cells
			Rect brect = transform.TransformBounds(new Rect(RenderSize));
			brect.Height = hdt;

			TextAttributes tt = new TextAttributes(
				Brushes.Black, wdt,
				new FontFamily(), FontStyles.Normal, FontWeights.Normal,
				FontStretches.Normal, TextAlignment.Right, TextTrimming.CharacterEllipsis, FontCapitals.Normal, null) {

				ForceLimitedWidth = true
			};

			// This is the column of day 1, counted from the culture's first weekday. A month
			// starting on Wednesday (3) with Monday (1) as first weekday gives (7 + 3 - 1) % 7 =
			// 2.
			var drawingDayNo = (7 + firstDayOfWeekDay - firstDayOfWeekMonth) % 7;

			//Text for the header
			string monthName = formatInfo.GetMonthName(month);
			string monthNameAndYear = string.Format("{0} {1}", formatInfo.GetMonthName(month), year).ToUpper();

			renderer.RenderText(monthNameAndYear, brect, tt);

			brect.Y += brect.Height;
			//Text for days of week
			Rect tbrect = brect;
			tbrect.Width /= 7;

			for (int i = 0; i < 7; i++) {
				string dow = formatInfo.ShortestDayNames[ (i + firstDayOfWeekMonth) % 7];
				renderer.RenderText(dow, tbrect, tt);
				tbrect.X += tbrect.Width;
			}

			//Now rectangle the days
			tbrect.Y += brect.Height + (wdt * .5);
			tbrect.X = brect.X + drawingDayNo * tbrect.Width;
			for (int d = 0; d < daysInMonth; d++) {
				renderer.RenderText((1 + d).ToString(), tbrect, tt);

				drawingDayNo++;
				tbrect.X += tbrect.Width;

				if (drawingDayNo >= 7) {
					drawingDayNo = 0;
					tbrect.X = brect.X;
					tbrect.Y += tbrect.Height;
				}
			}
	    }
	}
}
