using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// The time from one date to another in whole years, months and days, and in days. It runs
    /// from begin to end, so an end before the begin gives negative parts, unless absolute is set,
    /// which measures from the earlier date to the later. A missing month or day counts as January
    /// or the 1st, as the dates store them. Without a year on either date nothing is calculated.
    /// </summary>
    public class Age : IAge
    {
        private int _years, _months, _days, _inDays;
        private bool _calculated;

        public Age(SDNDate begin, SDNDate end, bool absolute)
        {
            if (begin == null || end == null || !begin.Year.HasValue || !end.Year.HasValue)
                return;
            int sign = 1;
            SDNDate from = begin, to = end;
            if (end.SerialDayNumber < begin.SerialDayNumber)
            {
                from = end;
                to = begin;
                sign = absolute ? 1 : -1;
            }
            int y1, m1, d1, y2, m2, d2;
            SDNDate.FromSdn(from.SerialDayNumber, out y1, out m1, out d1);
            SDNDate.FromSdn(to.SerialDayNumber, out y2, out m2, out d2);
            // Whole months first; a month past the begin day that the end month lacks stops at
            // its last day (31 Jan + 1 month is 28 Feb), and the days are counted from there.
            int total = (y2 - y1) * 12 + (m2 - m1);
            if (d2 < d1)
                total--;
            int ay = y1 + (m1 - 1 + total) / 12, am = (m1 - 1 + total) % 12 + 1;
            int monthLength = (int)(SDNDate.ToSdn(am == 12 ? ay + 1 : ay, am == 12 ? 1 : am + 1, 1) - SDNDate.ToSdn(ay, am, 1));
            int years = total / 12, months = total % 12;
            int days = (int)(to.SerialDayNumber - SDNDate.ToSdn(ay, am, Math.Min(d1, monthLength)));
            _years = sign * years;
            _months = sign * months;
            _days = sign * days;
            _inDays = sign * (int)(to.SerialDayNumber - from.SerialDayNumber);
            _calculated = true;
        }

        /// <summary>
        /// False when a date was missing or had no year; the parts are then 0.
        /// </summary>
        public bool WasCalculated
        {
            get { return _calculated; }
        }

        public int Years
        {
            get { return _years; }
        }

        public int Months
        {
            get { return _months; }
        }

        public int Days
        {
            get { return _days; }
        }

        public int InDays
        {
            get { return _inDays; }
        }
    }
}
