/*
 * Builds the data for a calendar report. For each person in the context's lookup it gathers the
 * birth, death and marriage facts that the calendar options select. It filters people and facts
 * against the date window and the alive-only rules. It then files one FactInfo for each yearly
 * recurrence that lands in the window, under an integer day key. The window starts on the first
 * day of MonthBegin in YearBegin and lasts NumOfMonths months. Fact data is prepared first for
 * people and then for their relationships, and all the per-person work runs inside the innermost
 * preparation callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;

using FTM.Workspace.Publish.Reports.Calendar;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Age = TaldaTor.Shared.Age;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class CalendarReportDocument
    {
        private IDataService _dbManager;
        private CalendarContext _context;

        /// <summary>
        /// The context must not be null by the time GenerateData runs, because that method reads
        /// CalendarOptions, DataService, PersonsLookup and ItemsOptions through it without checks.
        /// </summary>
        public CalendarReportDocument(CalendarContext context)
        {
            _context = context;
            _dbManager = _context?.DataService;
        }

        public static int KeyFromDate(DateTime dt)
        {
            return KeyFromDate(dt.Year, dt.Month, dt.Day);
        }

        /// <summary>
        /// Packs a date into a sortable integer of the form yyyymmdd. For example, 2024, 3, 5 gives
        /// 5 + 300 + 20240000 = 20240305. Month and day must stay below 100 for GetDateFromKey to
        /// recover them.
        /// </summary>
        public static int KeyFromDate(int year, int month, int day)
        {
            return day + 100 * month + 10000 * year;
        }

        /// <summary>
        /// Reverses KeyFromDate by integer division and remainder: 20240305 / 10000 = 2024,
        /// (20240305 % 10000) / 100 = 3, and 20240305 % 100 = 5.
        /// </summary>
        public static void GetDateFromKey(int key, out int year, out int month, out int day)
        {
            year = key / 10000;
            month = (key % 10000) / 100;
            day = key % 100;
        }

        /// <summary>
        /// One calendar entry: the fact, its person, the yearly count and a display prefix.
        /// Relationship is set from the person's included marriage for every fact of that person,
        /// not only the marriage fact. It is null when no marriage passed the checks.
        /// </summary>
        public class FactInfo
        {
            public IFact Fact { get; set; }
            public IPerson Person { get; set; }
            public IRelationship Relationship { get; set; }
            public int AgeYear { get; set; }
            public string DatePrefix { get; set; }
        }

        /// <summary>
        /// Returns null when the data service's relationship or fact managers lack the needed
        /// interfaces. Otherwise it returns a dictionary keyed by KeyFromDate whose lists keep the
        /// order in which people and facts were visited. After cancellation the partly filled
        /// dictionary is still returned.
        /// </summary>
        public Dictionary<int, List<FactInfo>> GenerateData(CancellationToken cancellationToken)
        {
            var factsByDay = new Dictionary<int, List<FactInfo>>();
            var calendarOptions = _context.CalendarOptions;
            // Sets how many years past YearBegin the recurrence loop tries. With NumOfMonths = 12
            // this is 12 / 12 + 1 = 2, so the loop tries YearBegin, YearBegin + 1 and YearBegin +
            // 2, and the window check drops whatever falls outside.
            var yearsDiff = Convert.ToInt32(calendarOptions.NumOfMonths / 12) + 1;
            var dtBegin = new DateTime(calendarOptions.YearBegin, _context.CalendarOptions.MonthBegin, 1);
            // The last day of the window. For example, YearBegin 2023, MonthBegin 7 and
            // NumOfMonths 12 give a window from 2023-07-01 to 2024-06-30.
            var dtEnd = dtBegin.AddMonths(calendarOptions.NumOfMonths).AddDays(-1);
            // Only facts whose type ID is in this set are turned into entries.
            var factTypes = new HashSet<FactTypeID>();

            if (calendarOptions.IncludeBirth)
            {
                factTypes.Add(FactTypeID.Birth);
            }

            if (calendarOptions.IncludeDeath)
            {
                factTypes.Add(FactTypeID.Death);
            }

            if (calendarOptions.IncludeMarriage)
            {
                factTypes.Add(FactTypeID.Marriage);
            }

            // Holds the IDs of marriage facts already added, across all people, so that a marriage
            // shared by two people in the lookup is listed once.
            var marriageIds = new List<int>();
            // These values live outside the callbacks. The three booleans are reset for each
            // person at the top of the person loop.
            var dtDeath = DateTime.Now;
            var hasBirthDate = false;
            var hasDeathDate = false;
            var onlyDoDeath = false;

            if (!(_dbManager.Relationships is IFtmRelationshipManager relMgr) || !(_dbManager.Facts is IFtmFactPrepareManager factsManager))
            {
                return null;
            }

            // Person facts are prepared for these type IDs, and relationship facts below are
            // prepared for marriage only.
            var preparedFactTypes = new List<int> { 1, (int)FactTypeID.Birth, (int)FactTypeID.Death };
            var relationshipsPreparedFactTypes = new List<int> { (int)FactTypeID.Marriage, };

            var personLookup = _context.PersonsLookup;
            var personIds = personLookup.Keys.ToList();
            var relationships = relMgr.GetPeopleRelationships(personIds);

            // The per-person loop runs inside the relationship preparation callback, which itself
            // runs inside the people preparation callback. The relationships fetched above feed
            // the relationship ID list here.
            factsManager.PreparePeopleFactBox((IDictionary<int, IPerson>)personLookup, preparedFactTypes, true, true, peopleFactBox =>
            {
                // Flattens every person's relationships into one distinct list of relationship
                // IDs.
                var factRelationshipIds = relationships.Values.SelectMany(a => a).Select(a => (int)a.ID).Distinct().ToList();
                factsManager.PrepareRelationshipsFactBox(factRelationshipIds, relationshipsPreparedFactTypes, true, true, relationshipsFactbox =>
                {
                    foreach (var personKV in personLookup)
                    {
                        // Returning here leaves the callback, so factsByDay keeps whatever was
                        // added so far.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }

                        var person = personKV.Value;
                        hasBirthDate = false;
                        hasDeathDate = false;
                        onlyDoDeath = false;

                        // A birth counts as known only when it is an SDNDate with year, month and
                        // day all present.
                        if (person.Birth != null && person.Birth.Date is SDNDate birthDate)
                        {
                            if (birthDate.Year.HasValue && birthDate.Month.HasValue && birthDate.Day.HasValue)
                            {
                                try
                                {
                                    // The flag is set before the DateTime is built. If the
                                    // constructor throws on an impossible date, the catch resets
                                    // the flag and skips the whole person.
                                    hasBirthDate = true;
                                    var birthDay = new DateTime(birthDate.Year.Value, birthDate.Month.Value, birthDate.Day.Value);
                                    // A person born after the window ends is skipped entirely.
                                    if (birthDay.Ticks > dtEnd.Ticks)
                                    {
                                        continue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    /// Here may be an exception, not to worry
                                    hasBirthDate = false;
                                    continue;
                                }
                            }
                        }

                        var factsTmp = new List<IFact>();

                        // Death is added first and may be null; null facts are filtered out in the
                        // fact loop.
                        if (calendarOptions.IncludeDeath)
                        {
                            factsTmp.Add(person.Death);
                        }

                        // With PrintOnlyIfAlive, people dead before the window either contribute
                        // only their death fact (when deaths are included) or are skipped.
                        if (calendarOptions.PrintOnlyIfAlive)
                        {
                            if (person.Death != null && person.Death.Date is SDNDate sdndata)
                            {
                                hasDeathDate = true;
                                try
                                {
                                    // A death with no year cannot be placed, so it is treated like
                                    // a death before the window.
                                    if (!sdndata.Year.HasValue)
                                    {
                                        if (calendarOptions.IncludeDeath)
                                        {
                                            onlyDoDeath = true;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        // Turns a partial death date into one DateTime. A known
                                        // month gives the first of that month. Otherwise "after
                                        // 1950" gives 1951-01-01, "before 1950" gives 1949-12-31,
                                        // and about or plain 1950 gives 1950-01-01.
                                        if (sdndata.Month.HasValue)
                                        {
                                            dtDeath = new DateTime(sdndata.Year.Value, sdndata.Month.Value, 1);
                                        }
                                        else if ((sdndata.Modifier & DateModifier.About) == DateModifier.About)
                                        {
                                            dtDeath = new DateTime(sdndata.Year.Value, 1, 1);
                                        }
                                        else if ((sdndata.Modifier & DateModifier.After) == DateModifier.After)
                                        {
                                            dtDeath = new DateTime(sdndata.Year.Value + 1, 1, 1);
                                        }
                                        else if ((sdndata.Modifier & DateModifier.Before) == DateModifier.Before)
                                        {
                                            dtDeath = new DateTime(sdndata.Year.Value - 1, 12, 31);
                                        }
                                        else
                                        {
                                            dtDeath = new DateTime(sdndata.Year.Value, 1, 1);
                                        }
                                        // A death before the window start means the person was not
                                        // alive during it.
                                        if (dtDeath.Ticks < dtBegin.Ticks)
                                        {
                                            if (calendarOptions.IncludeDeath)
                                            {
                                                onlyDoDeath = true;
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    /// Here may be an exception, not to worry
                                    hasDeathDate = false;
                                    continue;
                                }
                            }
                            else if (person.Death != null && person.Death.Date is KeywordDate keyWordDate && keyWordDate.Keyword == DateKeyword.DeathOutOfFocus)
                            {
                                continue;
                            }

                            // With a full birth date but no death date, the person's age at the
                            // window start is computed. Anyone older than
                            // DataChecker.DeathAgeQuestionable is skipped.
                            if (hasBirthDate && !hasDeathDate)
                            {
                                var dateToBegin = Date.CreateInstance(SDNDate.Encode(dtBegin));
                                var age = new Age((SDNDate)dateToBegin, (SDNDate)person.Birth.Date, true);
                                if (age != null && age.Years > DataChecker.DeathAgeQuestionable)
                                {
                                    continue;
                                }
                            }
                        }

                        // onlyDoDeath keeps the birth fact out, so a person dead before the window
                        // shows only the death.
                        if (!onlyDoDeath)
                        {
                            if (calendarOptions.IncludeBirth)
                            {
                                factsTmp.Add(person.Birth);
                            }
                        }

                        var marriage = person.Marriage;

                        // When there is no preferred relationship but a marriage fact exists, the
                        // fact is reloaded through the fact manager and its owner is used as the
                        // relationship.
                        var rel = person.GetPreferredRelationship();
                        if (rel == null && marriage != null)
                        {
                            marriage = ((ManagerBase<FactID, IFact, FactData>)_dbManager.Facts).Get(marriage.ID);
                            if (marriage is IOwned iOwned)
                            {
                                rel = iOwned.Owner as IRelationship;
                            }
                        }

                        // Divorced and engaged relationships never add a marriage. Deceased ones
                        // are dropped only when ExcludeDeceasedRelationships is set.
                        if (calendarOptions.IncludeMarriage && marriage != null && rel != null &&
                                rel.Status != RelationshipStatus.Divorced &&
                                rel.Status != RelationshipStatus.DivorcedSubMax &&
                                rel.Status != RelationshipStatus.Engaged &&
                                (!calendarOptions.ExcludeDeceasedRelationships ||
                                 rel.Status != RelationshipStatus.Deceased))
                        {
                            // If the same marriage ID was already added through another person,
                            // both marriage and rel are cleared, so this person's entries carry no
                            // relationship.
                            if (!marriageIds.Contains((int)marriage.ID))
                            {
                                marriageIds.Add((int)marriage.ID);
                                factsTmp.Add(marriage);
                            }
                            else
                            {
                                marriage = null;
                                rel = null;
                            }
                        }
                        else
                        {
                            marriage = null;
                            rel = null;
                        }

                        foreach (var fact in factsTmp)
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }

                            if (fact != null)
                            {
                                var factType = fact.Type;
                                if (factTypes.Contains(factType.ID))
                                {
                                    // A fact needs a date with a non-empty string form, a month
                                    // and a day, and must not be a keyword date. Without a month
                                    // and day it has no recurring calendar day.
                                    if (fact.Date != null && fact.Date.ToString() != string.Empty)
                                    {
                                        if (fact.Date.Month.HasValue &&
                                            fact.Date.Day.HasValue &&
                                            !(fact.Date is KeywordDate))
                                        {
                                            // Private facts are left out unless the items options
                                            // include them.
                                            if (fact.IsPrivate && !_context.ItemsOptions.FactsIncludePrivateFacts)
                                            {
                                                continue;
                                            }

                                            // A fact with a known year that falls after the window
                                            // is skipped. A fact without a year goes straight to
                                            // the recurrence loop.
                                            if (fact.Date.Year.HasValue)
                                            {
                                                DateTime factDay;
                                                try
                                                {
                                                    factDay = new DateTime(fact.Date.Year.Value, fact.Date.Month.Value, fact.Date.Day.Value);
                                                }
                                                catch
                                                {
                                                    continue;
                                                }
                                                if (factDay.Ticks > dtEnd.Ticks)
                                                {
                                                    continue;
                                                }
                                            }

                                            var traceYear = 0;
                                            var strPrefix = string.Empty;
                                            // Tries the fact's month and day in each year from
                                            // YearBegin to YearBegin + yearsDiff.
                                            for (var i = 0; i <= yearsDiff; ++i)
                                            {
                                                if (cancellationToken.IsCancellationRequested)
                                                {
                                                    break;
                                                }

                                                var tempYear = calendarOptions.YearBegin + i;
                                                var dnew_useFeb = false;
                                                strPrefix = string.Empty;
                                                DateTime dnew;
                                                try
                                                {
                                                    // Building the date throws when the day does not
                                                    // exist in tempYear.
                                                    dnew = new DateTime(tempYear, fact.Date.Month.Value, fact.Date.Day.Value);
                                                }
                                                catch
                                                {
                                                    // A 29 February fact in a non-leap year is shown on
                                                    // 28 February. The prefix carries the current
                                                    // culture's abbreviated month name with 29, and one
                                                    // is added to the yearly count below.
                                                    if (fact.Date.Month.Value == 2 && fact.Date.Day.Value == 29)
                                                    {
                                                        dnew = new DateTime(tempYear, 2, 28);
                                                        dnew_useFeb = true;
                                                        strPrefix = "(" + dnew.ToString("MMM") + " 29) ";
                                                    }
                                                    else
                                                    {
                                                        // Any other impossible day is skipped for that year
                                                        // only.
                                                        continue;
                                                    }
                                                }


                                                if (dnew.Ticks >= dtBegin.Ticks)
                                                {
                                                    if (dnew.Ticks <= dtEnd.Ticks)
                                                    {
                                                        // When deaths are not included and PrintOnlyIfAlive
                                                        // is set, a recurrence after the recorded death is
                                                        // dropped.
                                                        if (((!calendarOptions.IncludeDeath && calendarOptions.PrintOnlyIfAlive) && hasDeathDate && dtDeath.Ticks < dnew.Ticks) == false)
                                                        {
                                                            var dateAge = Date.CreateInstance(SDNDate.Encode(dnew));
                                                            var age = new Age((SDNDate)fact.Date, (SDNDate)dateAge, false);
                                                            // A recurrence is kept only when the Age from the
                                                            // fact's date to the recurrence reports non-negative
                                                            // InDays.
                                                            if (age.InDays >= 0)
                                                            {
                                                                // The yearly count for the entry, taken from the Age
                                                                // years and raised by one on the 28 February
                                                                // substitute.
                                                                traceYear = age.Years + (dnew_useFeb ? 1 : 0);

                                                                if (calendarOptions.PrintOnlyIfAlive)
                                                                {
                                                                    // Under PrintOnlyIfAlive, a marriage recurrence is
                                                                    // checked against the person's life. With a known
                                                                    // birth and no death date, the person's age at their
                                                                    // birthday in tempYear must not exceed
                                                                    // DataChecker.DeathAgeQuestionable. Otherwise the
                                                                    // recurrence is dropped when the yearly count
                                                                    // exceeds 80 or a death date is known.
                                                                    if (fact.Type.ID == FactTypeID.Marriage)
                                                                    {
                                                                        try
                                                                        {
                                                                            if (hasBirthDate && !hasDeathDate)
                                                                            {
                                                                                // A birthday that does not exist in tempYear throws
                                                                                // here, and the catch drops this year's marriage
                                                                                // recurrence.
                                                                                var dnewBirth = Date.CreateInstance(SDNDate.Encode(new DateTime(tempYear, person.Birth.Date.Month.Value, person.Birth.Date.Day.Value)));
                                                                                var age2 = new Age((SDNDate)person.Birth.Date, (SDNDate)dnewBirth, false);
                                                                                var age2Year = age2.Years + (dnew_useFeb ? 1 : 0);

                                                                                if (age2Year > DataChecker.DeathAgeQuestionable)
                                                                                {
                                                                                    continue;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if (traceYear > 80 || hasDeathDate)
                                                                                {
                                                                                    continue;
                                                                                }
                                                                            }
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            continue;
                                                                        }
                                                                    }

                                                                    // A birth recurrence is dropped when no death date
                                                                    // is known and the yearly count exceeds
                                                                    // DataChecker.DeathAgeQuestionable.
                                                                    if (fact.Type.ID == FactTypeID.Birth)
                                                                    {
                                                                        if (!hasDeathDate && traceYear > DataChecker.DeathAgeQuestionable)
                                                                        {
                                                                            continue;
                                                                        }
                                                                    }
                                                                }

                                                                if (fact.Type.ID == FactTypeID.Marriage)
                                                                {
                                                                    // A marriage needs at least one partner on its
                                                                    // relationship to be listed.
                                                                    if (rel?.Primary == null &&
                                                                        rel?.Secondary == null)
                                                                    {
                                                                        continue;
                                                                    }
                                                                }

                                                                // The list for a day is created on first use, so
                                                                // every key in the result has at least one entry.
                                                                var key = KeyFromDate(dnew);
                                                                if (!factsByDay.TryGetValue(key, out List<FactInfo> lstFacts))
                                                                {
                                                                    lstFacts = new List<FactInfo>();
                                                                    factsByDay.Add(key, lstFacts);
                                                                }

                                                                var fi = new FactInfo
                                                                {
                                                                    Fact = fact,
                                                                    Person = person,
                                                                    Relationship = rel,
                                                                    AgeYear = traceYear,
                                                                    DatePrefix = strPrefix,
                                                                };
                                                                lstFacts.Add(fi);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
            });
            // Waits for pending finalizers and then forces a full collection before the result is
            // returned.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            return factsByDay;
        }
    }
}
