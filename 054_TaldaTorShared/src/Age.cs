using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// The time from one date to another in whole years, months and days, and in days. It runs
    /// from begin to end, so an end before the begin gives negative parts, unless absolute is set,
    /// which measures from the earlier date to the later. A missing month or day counts as January
    /// or the 1st, as the dates store them. Without a year on either date nothing is calculated.
    /// One date alone gives the age from it to today; Add and Subtract then put a number of
    /// years, months and days on that date, forward to give the end or back to give the start.
    /// </summary>
    public class Age : IAge
    {
        private int _years, _months, _days, _inDays;
        private bool _calculated;
        private SDNDate _start, _end;

        public Age(SDNDate date)
            : this(date, date == null ? null : new SDNDate(SDNDate.Encode(DateTime.Today)), false)
        {
        }

        public Age(SDNDate begin, SDNDate end)
            : this(begin, end, false)
        {
        }

        public Age(SDNDate begin, SDNDate end, bool absolute)
        {
            _start = begin;
            _end = end;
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

        public uint StartDateAsSDN
        {
            get { return _start == null ? 0u : _start.SerialDayNumber; }
        }

        public uint EndDateAsSDN
        {
            get { return _end == null ? 0u : _end.SerialDayNumber; }
        }

        public string StartDateAsString
        {
            get { return _start == null ? string.Empty : _start.ToString(); }
        }

        public string EndDateAsString
        {
            get { return _end == null ? string.Empty : _end.ToString(); }
        }

        /// <summary>
        /// The span becomes the start date and the date that many years, months and days later.
        /// </summary>
        public void Add(int years, int months, int days)
        {
            Recalculate(_start, Move(_start, years, months, days));
        }

        /// <summary>
        /// The span becomes the date that many years, months and days before the start, and the start.
        /// </summary>
        public void Subtract(int years, int months, int days)
        {
            Recalculate(Move(_start, -years, -months, -days), _start);
        }

        private void Recalculate(SDNDate begin, SDNDate end)
        {
            Age age = new Age(begin, end);
            _start = begin;
            _end = end;
            _years = age._years;
            _months = age._months;
            _days = age._days;
            _inDays = age._inDays;
            _calculated = age._calculated;
        }

        /// <summary>
        /// Whole months first, a day past the end of the month reached stopping at its last day,
        /// then the days. The date keeps its modifier (about, missing day...).
        /// </summary>
        private static SDNDate Move(SDNDate date, int years, int months, int days)
        {
            int y, m, d;
            SDNDate.FromSdn(date.SerialDayNumber, out y, out m, out d);
            int total = y * 12 + (m - 1) + years * 12 + months;
            int ny = (int)Math.Floor(total / 12.0), nm = total - ny * 12 + 1;
            int monthLength = (int)(SDNDate.ToSdn(nm == 12 ? ny + 1 : ny, nm == 12 ? 1 : nm + 1, 1) - SDNDate.ToSdn(ny, nm, 1));
            long sdn = SDNDate.ToSdn(ny, nm, Math.Min(d, monthLength)) + (long)days;
            return new SDNDate(SDNDate.Encode((uint)Math.Max(0, sdn), date.Modifier));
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

        /// <summary>
        /// The whole years; under a year the months, under a month the days, in the age formats.
        /// </summary>
        public override string ToString()
        {
            if (_years != 0)
                return _years.ToString();
            if (_months != 0)
                return string.Format(Properties.Resources.AgeMonthsFormat, _months);
            return string.Format(Math.Abs(_days) == 1 ? Properties.Resources.AgeDayFormat : Properties.Resources.AgeDaysFormat, _days);
        }
    }
}
