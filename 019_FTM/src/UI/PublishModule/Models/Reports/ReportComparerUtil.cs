/*
 * Static comparison functions for sorting people and facts in reports, each returning a negative,
 * zero or positive int for use as a Comparison delegate. Name ordering compares family names, then
 * given names, then birth facts, moving to the next key only on a tie. The two date comparers read
 * nullable month, day and year parts from each fact's date, compare them in a fixed order, and
 * finish with the date object's own CompareTo. Missing names and birth facts sort before present
 * ones. The date comparers sort a missing date or part after a present one, except for the year
 * when youngestToOldest is set.
 */
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.UI.PublishModule.Models.Reports
{
    public static class ReportComparerUtil
    {
        public static int CompareLastNameAlphabetically(IPerson x, IPerson y)
        {
            // Dereferences both persons and their Name, so neither may be null.
            return CompareLastNameAlphabetically(x.Name, y.Name, x.Birth, y.Birth);
        }

        public static int CompareLastNameAlphabetically(IPersonName xName, IPersonName yName, IFact xBirth, IFact yBirth)
        {
            int compareValue = 0;

            string xFamilyName = xName.FamilyName;
            string yFamilyName = yName.FamilyName;

            // Null family names sort first: null against null is equal, null against any name
            // gives -1, and any name against null gives 1.
            if (xFamilyName == null)
            {
                if (yFamilyName == null)
                {
                    compareValue = 0;
                }
                else
                {
                    compareValue = -1;
                }
            }
            else if (yFamilyName == null)
            {
                compareValue = 1;
            }
            else
            {
                // string.CompareTo compares by the current culture, so the order can differ
                // between cultures. On a tie the given name decides, and birth dates are consulted
                // only if the given names tie as well.
                compareValue = xFamilyName.CompareTo(yFamilyName);
                if (compareValue == 0)
                {
                    compareValue = CompareFirstNamesAlphabetically(xName.GivenName, yName.GivenName);
                    if (compareValue == 0)
                    {
                        compareValue = CompareBirthDates(xBirth, yBirth);
                    }
                }
            }

            return compareValue;
        }

        /// <summary>
        /// Uses the same null rule as family names: a null given name sorts before any non-null
        /// one, including an empty string.
        /// </summary>
        public static int CompareFirstNamesAlphabetically(string xGivenName, string yGivenName)
        {
            int compareValue;
            if (xGivenName == null)
            {
                if (yGivenName == null)
                {
                    compareValue = 0;
                }
                else
                {
                    compareValue = -1;
                }
            }
            else
            {
                compareValue = yGivenName == null ? 1 : xGivenName.CompareTo(yGivenName);
            }

            return compareValue;
        }

        /// <summary>
        /// Produces three tiers: a missing birth fact sorts before a fact whose Date is null, which
        /// sorts before a dated fact; only two dated facts reach IDate.CompareTo.
        /// </summary>
        public static int CompareBirthDates(IFact xBirthFact, IFact yBirthFact)
        {
            int compareValue;
            if (xBirthFact == null)
            {
                if (yBirthFact == null)
                {
                    compareValue = 0;
                }
                else
                {
                    compareValue = -1;
                }
            }
            else if (yBirthFact == null)
            {
                compareValue = 1;
            }
            else if (xBirthFact.Date == null)
            {
                if (yBirthFact.Date == null)
                {
                    compareValue = 0;
                }
                else
                {
                    compareValue = -1;
                }
            }
            else
            {
                compareValue = yBirthFact.Date == null ? 1 : xBirthFact.Date.CompareTo(yBirthFact.Date);
            }

            return compareValue;
        }

        /// <summary>
        /// Compares the position in the calendar before the year, so birthdays line up by month and
        /// day. For example, 3 March of year 1900 sorts before 5 March of year 1850, because day 3
        /// beats day 5 before the years are looked at. A null fact or date, or a missing month, day
        /// or year, sorts after known values.
        /// </summary>
        public static int CompareDateByMonthDay(IFact xFact, IFact yFact)
        {
            int compareValue = 0;

            IDate xDate = xFact == null ? null : xFact.Date;
            IDate yDate = yFact == null ? null : yFact.Date;

            if (xDate == null)
            {
                compareValue = yDate == null ? 0 : 1;
            }
            else if (yDate == null)
            {
                compareValue = -1;
            }
            else
            {
                int? xMonth = xDate.Month;
                int? xDay = xDate.Day;
                int? xYear = xDate.Year;

                int? yMonth = yDate.Month;
                int? yDay = yDate.Day;
                int? yYear = yDate.Year;

                // First compare month day.
                if (xMonth == null)
                {
                    compareValue = yMonth == null ? 0 : 1;
                }
                else
                {
                    compareValue = yMonth == null ? -1 : xMonth.Value.CompareTo(yMonth.Value);
                }

                if (compareValue == 0)
                {
                    if (xDay == null)
                    {
                        compareValue = yDay == null ? 0 : 1;
                    }
                    else
                    {
                        compareValue = yDay == null ? -1 : xDay.Value.CompareTo(yDay.Value);
                    }
                }

                // Now compare by year.
                if (compareValue == 0)
                {
                    if (xYear == null)
                    {
                        compareValue = yYear == null ? 0 : 1;
                    }
                    else
                    {
                        compareValue = yYear == null ? -1 : xYear.Value.CompareTo(yYear.Value);
                    }
                }

                // Finally compare by complete date.
                if (compareValue == 0)
                {
                    // Reached only when month, day and year all tie, including when both sides
                    // lack them; the date's own CompareTo then decides any remaining order.
                    compareValue = yFact.Date == null ? -1 : xFact.Date.CompareTo(yFact.Date);
                }
            }
            return compareValue;
        }

        /// <summary>
        /// Orders by year, then month, then day, then the full date, with missing values after
        /// known ones at each step.
        /// </summary>
        public static int CompareDateByYearMonthDay(IFact xFact, IFact yFact, bool youngestToOldest)
        {
            int compareValue = 0;

            IDate xDate = xFact == null ? null : xFact.Date;
            IDate yDate = yFact == null ? null : yFact.Date;

            if (xDate == null)
            {
                compareValue = yDate == null ? 0 : 1;
            }
            else if (yDate == null)
            {
                compareValue = -1;
            }
            else
            {
                int? xMonth = xDate.Month;
                int? xDay = xDate.Day;
                int? xYear = xDate.Year;

                int? yMonth = yDate.Month;
                int? yDay = yDate.Day;
                int? yYear = yDate.Year;

                // First compare by year.
                if (xYear == null)
                {
                    compareValue = yYear == null ? 0 : 1;
                }
                else
                {
                    compareValue = yYear == null ? -1 : xYear.Value.CompareTo(yYear.Value);
                }

                //Reverse the direction if youngestToOldest
                compareValue *= youngestToOldest ? -1 : 1;

                // Then  month day.
                if (compareValue == 0)
                {
                    if (xMonth == null)
                    {
                        compareValue = yMonth == null ? 0 : 1;
                    }
                    else
                    {
                        compareValue = yMonth == null ? -1 : xMonth.Value.CompareTo(yMonth.Value);
                    }
                }

                // Then compare day.
                if (compareValue == 0)
                {
                    if (xDay == null)
                    {
                        compareValue = yDay == null ? 0 : 1;
                    }
                    else
                    {
                        compareValue = yDay == null ? -1 : xDay.Value.CompareTo(yDay.Value);
                    }
                }

                // Finally compare by complete date.
                if (compareValue == 0)
                {
                    compareValue = yFact.Date == null ? -1 : xFact.Date.CompareTo(yFact.Date);
                }
            }
            return compareValue;
        }
    }
}
