/*
 * Compare functions for sorting people and dated facts in report output, all returning the usual
 * negative, zero or positive result. CompareLastNameAlphabetically compares family names first. On
 * a tie it compares given names through CompareFirstNamesAlphabetically, and on a further tie it
 * compares birth facts through CompareBirthDates. The optional NamesCache lets a sort read each
 * person's name once per ID instead of once per comparison. The two date comparers order facts by
 * month-day-year or by year-month-day, and both put facts with no date after dated ones.
 */
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.Reports;
using System.Collections.Generic;
using System;

namespace FTM.Workspace.Publish.Reports {
    public static class ReportComparerUtil {
        /// <summary>
        /// This public class is NOT ThreadSafe !
        /// It serves to cache person names
        /// </summary>
        public class NamesCache : INamesCache {
            /// <summary>
            /// Keyed by person ID and never pruned, so the first name read for an ID is returned
            /// for the life of the cache, even if that person's name changes later.
            /// </summary>
            private Dictionary<int, IPersonName> _cache = new Dictionary<int, IPersonName>();

            /// <summary>
            /// On a miss it reads p.Name, stores it under p.ID and returns it. On a hit it returns
            /// the stored name without touching p.Name.
            /// </summary>
            public IPersonName NameForPerson(IPerson p) {
                IPersonName name;
                if (!_cache.TryGetValue(p.ID, out name)) {
                    name = p.Name;
                    _cache[p.ID] = name;
                }
                return name;
            }
        }

        public interface INamesCache {
            IPersonName NameForPerson(IPerson p);
        }

        /// <summary>
        /// With a null namesCache each call reads x.Name and y.Name directly. A null family name
        /// sorts before any non-null one, and two null family names count as equal without
        /// comparing any further keys. Example: Smith/Ann against Smith/Bob ties on family name, so
        /// the given-name step decides and returns a negative value.
        /// </summary>
        public static int CompareLastNameAlphabetically(IPerson x, IPerson y, INamesCache namesCache) {
            int ret = 0;
            IPersonName xName = namesCache != null ? namesCache.NameForPerson(x) : x.Name;
            IPersonName yName = namesCache != null ? namesCache.NameForPerson(y) : y.Name;

            string xFamilyName = xName.FamilyName;
            string yFamilyName = yName.FamilyName;

            if (xFamilyName == null && yFamilyName == null) 
                ret = 0;
            else if (xFamilyName == null)
                ret = -1;
            else if (yFamilyName == null)
                ret = 1;
            else {
                // string.CompareTo uses culture-sensitive comparison with the current culture, so
                // the order of names can change with the culture setting.
                ret = xFamilyName.CompareTo(yFamilyName);

                if (ret == 0)
                    ret = CompareFirstNamesAlphabetically(xName.GivenName, yName.GivenName);

                if (ret == 0)
                    ret = CompareBirthDates(x.Birth, y.Birth);
            }
            return ret;
        }

        public static int CompareFirstNamesAlphabetically(string xGivenName, string yGivenName) {
            int ret = 0;
           
            if (xGivenName == null && yGivenName == null)
                ret = 0;
            else if (xGivenName == null)
                ret = -1;
            else if (yGivenName == null)
                ret = 1;
            else {
                ret = xGivenName.CompareTo(yGivenName);
            }
            return ret;
        }

        /// <summary>
        /// A missing fact sorts first, and so does a fact without a date, in the same way as null
        /// names in the comparers above. This is the opposite of the two date comparers below,
        /// which put undated facts last.
        /// </summary>
        public static int CompareBirthDates(IFact xBirthFact, IFact yBirthFact) {
            int ret = 0;
            if (xBirthFact == null && yBirthFact == null)
                ret = 0;
            else if (xBirthFact == null)
                ret = -1;
            else if (yBirthFact == null)
                ret = 1;
            else if (xBirthFact.Date == null && yBirthFact.Date == null)
                ret = 0;
            else if (xBirthFact.Date == null)
                ret = -1;
            else if (yBirthFact.Date == null)
                ret = 1;
            else {
                ret = xBirthFact.Date.CompareTo(yBirthFact.Date);
            }

            return ret;
        }

        /// <summary>
        /// Groups facts by calendar position, because the month decides first. Example: 10 January
        /// 1950 sorts before 3 March 1900, since month 1 &lt; 3, and the years are only reached
        /// when month and day tie. A null fact or date sorts after any dated fact, and within dates
        /// a missing month, day or year sorts after a present one.
        /// </summary>
        public static int CompareDateByMonthDay(IFact xFact, IFact yFact) {
            int ret = 0;

            IDate xDate = xFact == null ? null : xFact.Date;
            IDate yDate = yFact == null ? null : yFact.Date;
            if (xDate == null) {
                ret = yDate == null ? 0 : 1;
            }
            else if (yDate == null) {
                ret = -1;
            }
            else {
                var leftMonth = xDate.Month;
                var leftDay = xDate.Day;
                var leftYear = xDate.Year;
                var rightMonth = yDate.Month;
                var rightDay = yDate.Day;
                var rightYear = yDate.Year;
                //Compare Month
                if (!leftMonth.HasValue)
                    ret = rightMonth.HasValue ? 1 : 0;
                else
                    ret = !rightMonth.HasValue ? -1 : leftMonth.Value.CompareTo(rightMonth.Value);
                //Compare Day
                if (ret == 0) {
                    if (!leftDay.HasValue)
                        ret = rightDay.HasValue ? 1 : 0;
                    else
                        ret = !rightDay.HasValue ? -1 : leftDay.Value.CompareTo(rightDay.Value);
                }
                //Compare Year
                if (ret == 0) {
                    if (!leftYear.HasValue)
                        ret = rightYear.HasValue ? 1 : 0;
                    else
                        ret = !rightYear.HasValue ? -1 : leftYear.Value.CompareTo(rightYear.Value);
                }
                //If all three are the same, sort by exact date
                if (ret == 0)
                    ret = yDate == null ? -1 : xDate.CompareTo(yDate);
            }
            return ret;
        }

        // If Ascending = Youngest -> Oldest
        public static int CompareDateByYearMonthDay(IFact xFact, IFact yFact, bool youngestToOldest) {
            int ret = 0;

            IDate xDate = xFact == null ? null : xFact.Date;
            IDate yDate = yFact == null ? null : yFact.Date;
            if (xDate == null) {
                ret = yDate == null ? 0 : 1;
            }
            else if (yDate == null) {
                ret = -1;
            }
            else {
                var leftMonth = xDate.Month;
                var leftDay = xDate.Day;
                var leftYear = xDate.Year;
                var rightMonth = yDate.Month;
                var rightDay = yDate.Day;
                var rightYear = yDate.Year;

                //Compare Year
                if (!leftYear.HasValue)
                    ret = rightYear.HasValue ? 1 : 0;
                else
                    ret = !rightYear.HasValue ? -1 : leftYear.Value.CompareTo(rightYear.Value);

                //Compare Month
                if (ret == 0) {
                    if (!leftMonth.HasValue)
                        ret = rightMonth.HasValue ? 1 : 0;
                    else
                        ret = !rightMonth.HasValue ? -1 : leftMonth.Value.CompareTo(rightMonth.Value);
                }

                //Compare Day
                if (ret == 0) {
                    if (!leftDay.HasValue)
                        ret = rightDay.HasValue ? 1 : 0;
                    else
                        ret = !rightDay.HasValue ? -1 : leftDay.Value.CompareTo(rightDay.Value);
                }

                //If all three are the same, sort by exact date
                if (ret == 0)
                    ret = yDate == null ? -1 : xDate.CompareTo(yDate);

                // Reverse if ordering is ascending.
                ret *= youngestToOldest ? -1 : 1;
            }
            return ret;
        }
    }
}
