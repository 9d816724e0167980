/*
 * Converts SDN dates between double-date and single-date form, and parses typed date text. The two
 * converters set or clear the FenberaDoubleDate modifier flag on the date's start and, for a
 * DateRange, on its End. They then rebuild the date through Date.CreateInstance. ValidateDate
 * parses through one shared DateAuthority and turns chosen parse errors into null, or into a date
 * built from the error's FirstDate and SecondDate when the DateDoubleDateDecision setting allows
 * it.
 */
using System;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.UI.Common
{
    public static class DateExtensions
    {
        /// <summary>
        /// One static DateAuthority serves every ValidateDate call, so all parsing in the process
        /// goes through the same instance.
        /// </summary>
        private static DateAuthority s_dauth = new DateAuthority();

        /// <summary>
        /// Rebuilds the date with the FenberaDoubleDate flag added to its modifier; a null date
        /// gives null.
        /// </summary>
        static public SDNDate ToDoubleDate(this SDNDate dt)
        {
            if (dt == null)
                return null;

            uint firstSdn = dt.SerialDayNumber;
            // OR keeps every other modifier bit and adds the flag, so applying it to a date that
            // already has the flag changes nothing.
            DateModifier firstMod = dt.Modifier | DateModifier.FenberaDoubleDate;
            // Encode packs the serial day number and modifier into the single uint form that
            // Date.CreateInstance takes.
            uint firstDate = SDNDate.Encode(firstSdn, firstMod);

            // Stays null for a non-range date, so CreateInstance receives only the first encoded
            // value.
            uint? secondDate = null;
            // For a range, the End date is encoded the same way, so both ends carry the same flag
            // state.
            if (dt is DateRange)
            {
                uint secondSdn = ((DateRange)dt).End.SerialDayNumber;
                DateModifier secondMod = ((DateRange)dt).End.Modifier | DateModifier.FenberaDoubleDate;
                secondDate = SDNDate.Encode(secondSdn, secondMod);
            }

            // The as cast yields null if CreateInstance returns something that is not an SDNDate.
            return Date.CreateInstance(firstDate, secondDate) as SDNDate;
        }

        static public SDNDate ToSingleDate(this SDNDate dt)
        {
            if (dt == null)
                return null;

            uint firstSdn = dt.SerialDayNumber;
            // AND with the complement clears only that flag and leaves the other modifier bits as
            // they were; a date without the flag is unchanged.
            DateModifier firstMod = dt.Modifier & ~DateModifier.FenberaDoubleDate;
            uint firstDate = SDNDate.Encode(firstSdn, firstMod);

            uint? secondDate = null;
            if (dt is DateRange)
            {
                uint secondSdn = ((DateRange)dt).End.SerialDayNumber;
                DateModifier secondMod = ((DateRange)dt).End.Modifier & ~DateModifier.FenberaDoubleDate;
                secondDate = SDNDate.Encode(secondSdn, secondMod);
            }

            return Date.CreateInstance(firstDate, secondDate) as SDNDate;
        }

        /// <summary>
        /// Parses typed date text. Returns null for null or empty text and for the parse errors
        /// listed below, except where the double-date setting supplies a date. Any other parse
        /// error is rethrown to the caller.
        /// </summary>
        static public IDate ValidateDate(this string s)
        {
            IDate d = null;
            // The body runs at most once, because a successful parse sets d and every error path
            // either breaks or throws.
            while (!string.IsNullOrEmpty(s) && d == null)
            {
                try
                {
                    d = s_dauth.ParseDate(s);
                }
                catch (DateParseException ex)
                {
                    // The error carries the FirstDate and SecondDate that the double-date cases
                    // use to build a result.
                    DateParseError e = ex.Error;

                    switch (ex.Error.Reason)
                    {

                        case DateParseErrorType.DateIsOneDigitYear:
                        case DateParseErrorType.DateIsTwoDigitYear:
                            // Every setting value listed here only breaks, so a one- or two-digit
                            // year error returns null.
                            switch (Settings.Default.OneTwoDigitYear)
                            {
                                case DateAuthority.Century.Referenced:
                                    break;
                                case DateAuthority.Century.Prompt:
                                    break;
                                case DateAuthority.Century.Assumed:
                                    break;
                            }
                            break;
                        case DateParseErrorType.DateCouldBeDoubleDateButIsntAllowed:
                            switch (Settings.Default.DateDoubleDateDecision)
                            {
                                case DateAuthority.DoubleDate.Prompt:
                                    break;
                                case DateAuthority.DoubleDate.Single:
                                    d = Date.CreateInstance(e.FirstDate, e.SecondDate);
                                    break;
                                case DateAuthority.DoubleDate.Double:
                                    Date d1 = Date.CreateInstance(e.FirstDate, e.SecondDate);
                                    d = ToDoubleDate(d1 as SDNDate);
                                    break;
                            }
                            break;

                        case DateParseErrorType.TooManyYears:
                        case DateParseErrorType.FirstIsNotRange:
                        case DateParseErrorType.SecondIsNotRange:
                        case DateParseErrorType.NoDayNumber:
                        case DateParseErrorType.NoMonthNumber:
                        case DateParseErrorType.NoMonthName:
                        case DateParseErrorType.DayInvalid:
                        case DateParseErrorType.InvalidDate:
                        case DateParseErrorType.DayMissing:
                        case DateParseErrorType.Missing:
                            break;
                        // The bare throw rethrows the same DateParseException with its stack trace
                        // kept.
                        default:
                            throw;
                    }
                    // Leaves the loop; unless the double-date setting supplied a date, d is still
                    // null, so a handled parse error reaches the caller as null.
                    break;
                }
            }

            return d;
        }
    }
}
