using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// A date held as a serial day number (the Julian day number of a proleptic Gregorian date)
    /// with its modifier flags: code = (sdn &lt;&lt; 9) | modifier. Missing parts are stored as
    /// January, the 1st and MaxYear, and marked with the Missing flags.
    /// </summary>
    public class SDNDate : Date
    {
        /// <summary>
        /// The largest year a code can hold; it also stands in for a missing year.
        /// </summary>
        public const int MaxYear = 6000;

        private const int MODIFIER_BITS = 9;
        private const uint MODIFIER_MASK = 0x1FF;
        private const DateModifier MISSING = DateModifier.YearMissing | DateModifier.MonthMissing | DateModifier.DayMissing;

        public SDNDate(uint code)
            : base(code)
        {
        }

        /// <summary>
        /// Keeps the day number of code and sets the given modifier.
        /// </summary>
        public SDNDate(uint code, DateModifier modifier)
            : base((code & ~MODIFIER_MASK) | ((uint)modifier & MODIFIER_MASK))
        {
        }

        public uint SerialDayNumber
        {
            get { return _code.Value >> MODIFIER_BITS; }
        }

        public override uint SortDate
        {
            get { return _code.Value; }
        }

        public override DateModifier Modifier
        {
            get { return (DateModifier)(_code.Value & MODIFIER_MASK); }
        }

        public override int? Year
        {
            get
            {
                if ((Modifier & DateModifier.YearMissing) != 0)
                    return null;
                int y, m, d;
                FromSdn(SerialDayNumber, out y, out m, out d);
                return y;
            }
        }

        public override int? Month
        {
            get
            {
                if ((Modifier & DateModifier.MonthMissing) != 0)
                    return null;
                int y, m, d;
                FromSdn(SerialDayNumber, out y, out m, out d);
                return m;
            }
        }

        public override int? Day
        {
            get
            {
                if ((Modifier & DateModifier.DayMissing) != 0)
                    return null;
                int y, m, d;
                FromSdn(SerialDayNumber, out y, out m, out d);
                return d;
            }
        }

        #region Encoding

        public static uint Encode(uint sdn, DateModifier modifier)
        {
            return (sdn << MODIFIER_BITS) | ((uint)modifier & MODIFIER_MASK);
        }

        public static uint Encode(int? year, int? month, int? day)
        {
            return Encode(year, month, day, DateModifier.None);
        }

        /// <summary>
        /// Missing parts are set from the nulls, whatever Missing flags the modifier carries. A
        /// day without a month is dropped.
        /// </summary>
        public static uint Encode(int? year, int? month, int? day, DateModifier modifier)
        {
            modifier &= ~MISSING;
            if (!year.HasValue)
                modifier |= DateModifier.YearMissing;
            if (!month.HasValue)
            {
                modifier |= DateModifier.MonthMissing;
                day = null;
            }
            if (!day.HasValue)
                modifier |= DateModifier.DayMissing;
            return Encode(ToSdn(year ?? MaxYear, month ?? 1, day ?? 1), modifier);
        }

        public static uint Encode(DateTime date)
        {
            return Encode(date.Year, date.Month, date.Day, DateModifier.None);
        }

        /// <summary>
        /// The mean day of the SDN dates given (others are skipped), as an exact date; null when
        /// none is an SDN date.
        /// </summary>
        public static SDNDate CalculateMean(params Date[] dates)
        {
            double sum = 0;
            int count = 0;
            foreach (Date date in dates)
            {
                SDNDate sdn = date as SDNDate;
                if (sdn != null && sdn.Year.HasValue)
                {
                    sum += sdn.SerialDayNumber;
                    count++;
                }
            }
            if (count == 0)
                return null;
            return new SDNDate(Encode((uint)Math.Round(sum / count), DateModifier.None));
        }

        /// <summary>
        /// Gregorian calendar date to Julian day number.
        /// </summary>
        public static uint ToSdn(int year, int month, int day)
        {
            long a = (14 - month) / 12;
            long y = (long)year + 4800 - a;
            long m = month + 12 * a - 3;
            long jdn = day + (153 * m + 2) / 5 + 365 * y + FloorDiv(y, 4) - FloorDiv(y, 100) + FloorDiv(y, 400) - 32045;
            return jdn < 0 ? 0u : (uint)jdn;
        }

        /// <summary>
        /// Julian day number to Gregorian calendar date.
        /// </summary>
        public static void FromSdn(uint sdn, out int year, out int month, out int day)
        {
            long a = (long)sdn + 32044;
            long b = (4 * a + 3) / 146097;
            long c = a - 146097 * b / 4;
            long d = (4 * c + 3) / 1461;
            long e = c - 1461 * d / 4;
            long m = (5 * e + 2) / 153;
            day = (int)(e - (153 * m + 2) / 5 + 1);
            month = (int)(m + 3 - 12 * (m / 10));
            year = (int)(100 * b + d - 4800 + m / 10);
        }

        private static long FloorDiv(long a, long b)
        {
            return a >= 0 ? a / b : -((-a + b - 1) / b);
        }

        #endregion
    }
}
