using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

using DevExpress.XtraExport;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Printing;

using FTM.Charting.Shared.Models;
using FTM.Services.Data.ProxyWrappers;
using FTM.Shared;
using FTM.Shared.Fonts;
using FTM.Shared.Miscellaneous;
using FTM.UI.Authentication;
using FTM.UI.Common;
using FTM.UI.Common.ProgressProviders;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.UIConfig;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Document class for chart report presentations. Used when generating charts and handling
    /// UI events.
    /// </summary>
    public sealed class CalendarReportDocument : SelectedIndividualsReportDocument, IDisposable
    {
        #region Fields

        private Dictionary<DateTime, List<string>> _events;
        private CalendarReport _report;
        private bool disposed = false;
        private Font _font = FontFactory.CreateFont("Arial", 8);

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the Calendar report associated with the document
        /// </summary>
        public CalendarReport Report { 
            get { return _report; } 
            set {
                // Handlers are detached only when the report is set to null. A non-null value
                // attaches the draw handlers to its scheduler.
                if (value == null && _report != null)
                {
                    _report.SchedulerControl.CustomDrawTimeCell -=
                        SchedulerControl_CustomDrawTimeCell;
                    _report.SchedulerControl.CustomDrawDayOfWeekHeader -=
                        SchedulerControl_CustomDrawDayOfWeekHeader;
                }
                _report = value;
                if (_report != null)
                {
                    _report.SchedulerControl.CustomDrawTimeCell +=
                        SchedulerControl_CustomDrawTimeCell;
                    _report.SchedulerControl.CustomDrawDayOfWeekHeader +=
                        SchedulerControl_CustomDrawDayOfWeekHeader;
                }
            }
        }

        /// <summary>
        /// Gets the Scheduler Control from Current Report
        /// </summary>
        public SchedulerControl SchedulerControl { get { return _report.SchedulerControl; } }

        /// <summary>
        /// Gets the Storage from Current Report
        /// </summary>
        public SchedulerStorage Storage { get { return _report.Storage; } }

        #endregion

        #region Constructors

		/// <summary>
        /// Document constructor.
        /// </summary>
        /// <param name="reportOptions">Report Options</param>
        /// <param name="dbManager">Database Service</param>
        public CalendarReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            reportName = "CalendarReport";
        }
        #endregion

        /// <summary>
        /// Genrate Report Specific Data. In this case it is Calendar Report.
        /// </summary>
        protected override void GenerateReportSpecificData()
        {
            if (_report == null)
            {
                return;
            }

            // The previous dictionary is dropped and a new one is built, so the draw handler never
            // sees stale entries.
            if (_events != null)
            {
                _events.Clear();
            }

            _events = new Dictionary<DateTime, List<string>>();

            //clear the existing calendar resources even if we are not including any
            Storage.Resources.Clear();
            Storage.Resources.BeginUpdate();

            CalendarReportOptions options = (CalendarReportOptions) reportOptions;
            CalendarOptions calendarOptions = options.CalendarOptions;

            // update the font size from the control bar
            switch (options.FontSizeIndex)
            {
                case 0:
                    _font = FontFactory.CreateFont("Arial", 6);
                    break;
                case 1:
                    _font = FontFactory.CreateFont("Arial", 7);
                    break;
                case 2:
                    _font = FontFactory.CreateFont("Arial", 8);
                    break;
                case 3:
                    _font = FontFactory.CreateFont("Arial", 9);
                    break;
                case 4:
                    _font = FontFactory.CreateFont("Arial", 10);
                    break;
            }

            //don't draw an appointment border
            SchedulerControl.Appearance.Appointment.BorderColor = Color.Transparent;

            // Get the number of years going out if available.
            int years = Convert.ToInt32((calendarOptions.NumOfMonths / 12) + 1);

            DateTime start = new DateTime(calendarOptions.YearBegin,
                                          options.CalendarOptions.MonthBegin, 1);
            // end is the last day of the span. A start of Jan 1 2024 with NumOfMonths 12 gives Feb
            // 1... no: Jan 1 2025 minus one day, which is Dec 31 2024.
            DateTime end = start.AddMonths(calendarOptions.NumOfMonths).AddDays(-1);

            // Only the third print style is given the span, and only when it is a monthly style.
            if (2 < SchedulerControl.PrintStyles.Count)
            {
                MonthlyPrintStyle style = SchedulerControl.PrintStyles[2] as MonthlyPrintStyle;
                if (style != null)
                {
                    style.StartRangeDate = start;
                    style.EndRangeDate = end;
                }
            }

            SchedulerControl.Start = start;

            IFactType nameType = dbManager.FactTypes.Get(FactTypeID.Name);

            // Extract the names to include
            List<ReportUtils.PersonIDFactIDPair> nameList = ReportUtils.GetNameOptions(
                reportOptions.ItemsToIncludeOptions.IncludedItemsList);

            // When ages are shown, 250 units are reserved before the page width is split across
            // seven day columns.
            int columnWidth = calendarOptions.IncludeAgeInOutput ? 250 : 0;
            CompressedPersonNameFormatInfo pfi = new CompressedPersonNameFormatInfo(_font,
                    (_report.PageWidth - _report.Margins.Left - _report.Margins.Right - columnWidth)/7);

            // Create Person Name Formatting Info - also note for the "ForSort" formatting 
            // the AKA Name needs to be set on an individual basis below.
            // Once for all names for a person in that table
            // Further the Formatting must also include whether the Maiden Name should be included in Names 
            // as a parameter for future enhancement.

            PersonFormatInfo pfi1 = new PersonFormatInfo();
            pfi1.FamilyNamesInAllCaps = calendarOptions.LastNameAllCaps;

            PersonFormatInfo pfi2 = new PersonFormatInfo();
            pfi2.FamilyNamesInAllCaps = calendarOptions.LastNameAllCaps;
            
            PersonFormatInfo pfi3 = new PersonFormatInfo();
            pfi3.FamilyNamesInAllCaps = calendarOptions.LastNameAllCaps;

            PersonFormatInfo pfi4 = new PersonFormatInfo();
            pfi4.FamilyNamesInAllCaps = calendarOptions.LastNameAllCaps;

            PersonFormatInfo pfi5 = new PersonFormatInfo();
            pfi5.FamilyNamesInAllCaps = calendarOptions.LastNameAllCaps;

            // pfi5 stays without AKA so the married family name is taken as stored, which the
            // stripping below compares against.
            if (calendarOptions.UseAka)
            {
                pfi1.Options = pfi1.Options | PersonFormatInfo.FormatOptions.UseAkaFamilyName;
                pfi2.Options = pfi2.Options | PersonFormatInfo.FormatOptions.UseAkaFamilyName;
                pfi3.Options = pfi3.Options | PersonFormatInfo.FormatOptions.UseAkaFamilyName;
                pfi4.Options = pfi4.Options | PersonFormatInfo.FormatOptions.UseAkaFamilyName;
            }

            // Married names for birthdays affect only pfi1, which is used for people in a spouse
            // relationship.
            if (calendarOptions.UseMarriedNameBirthdays)
            { 
                pfi1.Options = pfi1.Options | PersonFormatInfo.FormatOptions.UseMarriedNameForWives;
            }

            if (calendarOptions.UseMarriedNameAnniversaries)
            {
                // It is case for husbands with wives named by spouse name
                pfi3.Options = pfi3.Options | PersonFormatInfo.FormatOptions.UseMarriedNameForWives;
                
                // It is case for wives when wives are named by spouse name.
                pfi5.Options = pfi5.Options | PersonFormatInfo.FormatOptions.UseMarriedNameForWives;
            }

            // Load the collection with the fact types we will include
            List<FactTypeID> ftlist = new List<FactTypeID>();
            if (calendarOptions.IncludeBirth)
            {
                ftlist.Add(FactTypeID.Birth);

                // Note: The Labels for appointments are index in reverse order: 
                // First  = Custom1;
                // Second = Custom2
                // .....
                Storage.Appointments.Labels[ftlist.Count - 1].Color = calendarOptions.ColorBirth;
            }

            if (calendarOptions.IncludeDeath)
            {
                ftlist.Add(FactTypeID.Death);
                Storage.Appointments.Labels[ftlist.Count - 1].Color = calendarOptions.ColorDeath;
            }

            if (calendarOptions.IncludeMarriage)
            {
                ftlist.Add(FactTypeID.Marriage);
                Storage.Appointments.Labels[ftlist.Count - 1].Color = calendarOptions.ColorMarriage;
            }

            List<int> marriageIDList = new List<int>();
            DateTime deathFact = DateTime.Now;
            bool validDate = false;
            bool deathDateValid = false;
            bool deathDateAssumed = false;

            // Each tuple holds the date, the type letter and the display text, and feeds the
            // optional full event list.
            List<Tuple<DateTime,string,string>> displayEvents = new List<Tuple<DateTime, string, string>>();
            // This first pass will load the dictionary
            foreach (IPerson selPerson in (reportOptions as SelectedIndividualReportOptions).PersonList)
            {
                // A cancel stops the person loop but still sorts and writes the events gathered so
                // far.
                if (CancelReportGeneration)
                    break;
                IRelationship relationship = null;
                IFact marriageFact = null;
                validDate = false;
                deathDateValid = false;
                deathDateAssumed = false;

                // see if I need to name this person's birth or if we have
                // already printed it
                if (selPerson.Birth != null &&
                    selPerson.Birth.Date != null &&
                    selPerson.Birth.Date is SDNDate)
                {
                    if (selPerson.Birth.Date.Year != null)
                    {
                        if (selPerson.Birth.Date.Month != null)
                        {
                            if (selPerson.Birth.Date.Day != null)
                            {
                                // Ignore fact if it will fall after the End Date
                                // of the report.
                                try
                                {
                                    validDate = true;
                                    DateTime dte = new DateTime(
                                        selPerson.Birth.Date.Year.Value,
                                        selPerson.Birth.Date.Month.Value,
                                        selPerson.Birth.Date.Day.Value
                                        );
                                    // A known birth date after the end of the span skips the whole
                                    // person, not just the birthday, because the continue applies
                                    // to the person loop.
                                    if (dte.Ticks > end.Ticks)
                                        continue;
                                }
                                catch (Exception ex) //just ignore this fact;
                                {
                                    validDate = false;
                                    // An impossible birth date, such as day 31 in a 30-day month,
                                    // also skips the whole person.
                                    continue;
                                }
                            }
                        }
                    }
                }


                // Don't include facts after end range and including facts during the end range are shown even 
                // when person died during that range.  We do this by normalizing what 'died' means to 
                // the beginning of the range for purposes of display.
                List<IFact> facts = new List<IFact>();
                if (calendarOptions.IncludeDeath)
                {
                    facts.Add(selPerson.Death);
                }

                // This code will only display birthdays and anniversaries if they occur during
                // the person's life that is do not show birthday if not alive yet; don't show
                // anniversaries after a person is dead.

                // First build facts for birth and death so we can tell when this person died.
                // Then step through years in range of report, and if marriage occurred during range
                // then 
                // The person is presumed alive unless we show he died on this report.

                if (calendarOptions.PrintOnlyIfAlive)
                {
                    // Build facts for birth and death so we can tell when this person died.
                    if (selPerson.Death != null &&
                        selPerson.Death.Date != null &&
                        selPerson.Death.Date is SDNDate)
                    {
                        deathDateValid = true;
                        try
                        {
                            // We just need the year of the death date.
                            if (selPerson.Death.Date.Year != null)
                            {
                                if (selPerson.Death.Date.Month != null)
                                {
                                    // With a month known, death is placed on the first of that
                                    // month, so events later in that month are treated as after
                                    // death.
                                    deathFact = new DateTime(selPerson.Death.Date.Year.Value,
                                      selPerson.Death.Date.Month.Value, 1);
                                }
                                else if ((selPerson.Death.Date.Modifier & DateModifier.After) ==
                                    DateModifier.After)
                                {
                                    // The date modifier sets how a year-only death date is pinned.
                                    // "After" uses Jan 1 of that year and "Before" uses Jan 1 of
                                    // the next year. "About" uses Dec 31 of the year before, and a
                                    // plain year uses Jan 1 of that year.
                                    deathFact = new DateTime(selPerson.Death.Date.Year.Value,
                                    1, 1);
                                }
                                else if ((selPerson.Death.Date.Modifier & DateModifier.Before) ==
                                    DateModifier.Before)
                                {
                                    deathFact = new DateTime(
                                        selPerson.Death.Date.Year.Value + 1,
                                    1, 1);
                                }
                                else if ((selPerson.Death.Date.Modifier & DateModifier.About) ==
                                    DateModifier.About)
                                {
                                    deathFact = new DateTime(
                                        selPerson.Death.Date.Year.Value - 1,
                                    12, 31);
                                }
                                else
                                {
                                    deathFact = new DateTime(
                                        selPerson.Death.Date.Year.Value,
                                        1, 1);
                                }
                                // A death before the span either suppresses the birthday
                                // (deathDateAssumed) when deaths are shown, or skips the person
                                // entirely when they are not.
                                if (deathFact.Ticks < start.Ticks)
                                {
                                    if (calendarOptions.IncludeDeath)
                                    {
                                        deathDateAssumed = true;
                                        //the fact will be forced to generate a calendar output of the persons birth date
                                    }
                                    else
                                        continue;
                                }
                            }
                            else if (calendarOptions.IncludeDeath)
                            {
                                // If a death has no year while deaths are shown, only the death
                                // entry is kept. With deaths hidden the person is skipped.
                                deathDateAssumed = true;
                            }
                            else
                                continue;
                        }
                        catch (Exception ex)
                        {
                            // An unbuildable death date skips the whole person.
                            deathDateValid = false;
                            // just ignore the death
                            continue;
                        }
                    }

                    // keywordDates mean the person is alive
                    if (selPerson.Death != null &&
                        selPerson.Death.Date != null &&
                        selPerson.Death.Date is KeywordDate &&
                        ((KeywordDate)selPerson.Death.Date).Keyword == DateKeyword.Living)
                    {
                        continue;
                    }
                    
                    // Only include the birthdate if their 'estimated' age is under 80.
                    // Note that this person my have other 'events' that may just be rendered.

                    if (validDate && !deathDateValid)
                    {
                        Date curDate = Date.CreateInstance(SDNDate.Encode(start));
                        Age currentAge = new Age((SDNDate)curDate, (SDNDate)selPerson.Birth.Date, true);
                        if (currentAge != null)
                        {
                            if (currentAge.Years > DataChecker.DeathAgeQuestionable)
                                continue;
                        }
                    }
                    
                }

                // Finish building facts for birth and death so we can tell when this person died.
                // Then step through years in range of report, and if marriage occurred during range
                // then need to see if this person could be alive during that range.
                // Note that any died facts already added are printed even though a
                // person would not have been alive.

                // Check to see if birthdays should be included
                if (!deathDateAssumed && calendarOptions.IncludeBirth)
                {
                    facts.Add(selPerson.Birth);
                }
                marriageFact = selPerson.Marriage;
                relationship = selPerson.GetPreferredRelationship();

                // we may not have a preferred relationship for this person, try to get one
                // from the db
                if (relationship == null && marriageFact != null)
                {
                    marriageFact = dbManager.Facts.Get(marriageFact.ID);

                    IOwned owner = marriageFact as IOwned;
                    if (owner != null)
                    {
                        relationship = owner.Owner as IRelationship;
                        if (relationship != null)
                        {
                            selPerson.SetPreferredRelationship(relationship);
                        }
                    }
                }

                // This name is used for birth and death entries. pfi1, which may carry married
                // names for wives, applies only to spouse relationships.
                string sorting = selPerson.ToString(
                    calendarOptions.UseAka ? "FL" : "FmL",
                    relationship != null && relationship.Nature == RelationshipNature.Spouse ? pfi1 : pfi2);

                // Only current marriages count. Divorced, separated and long-term relationships
                // are dropped, and so are marriages with a deceased spouse when that option is
                // set.
                if (calendarOptions.IncludeMarriage && marriageFact != null &&
                    relationship != null && relationship.Status != RelationshipStatus.Divorced &&
                    relationship.Status != RelationshipStatus.Separated &&
                    relationship.Status != RelationshipStatus.LongTermRelationship &&
                    !(calendarOptions.ExcludeDeceasedRelationships &&
                      relationship.Status == RelationshipStatus.MarriageWithSpouseDeceased))
                {
                    // only include this marriage and anniversary if it is new
                    if (!marriageIDList.Contains(marriageFact.ID))
                    {
                        marriageIDList.Add(marriageFact.ID);
                        facts.Add(marriageFact);
                    }
                    else
                    {
                        // relationship is cleared whenever the marriage is not used, so later
                        // marriage text is built only for a marriage added above.
                        marriageFact = null;
                        relationship = null;
                    }
                }
                else
                {
                    marriageFact = null;
                    relationship = null;
                }

                // insert the births, deaths and marriages
                foreach (IFact fact in facts)
                {
                    // A cancel inside the fact loop returns at once and writes no event list.
                    if (CancelReportGeneration)
                        return;

                    if (fact != null)
                    {
                        IFactType type = fact.Type;
                        // A fact is kept only if its type was enabled and its date has text.
                        // Private facts pass only when the options allow private facts.
                        if (ftlist.Contains(type.ID) &&
                            fact.Date != null && 
                            fact.Date.ToString() != String.Empty)
                        {
                            // Some situations there is no day in the date value
                            if (fact.Date.Month != null)
                            {
                                // Keyword dates and dates without a day cannot be placed on a
                                // calendar cell.
                                if (fact.Date.Day != null && !(fact.Date is KeywordDate))
                                {
                                    if(!fact.IsPrivate || reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts)
                                    {
                                        // Ignore fact if it will fall after the End Date
                                        // of the report.
                                        if (fact.Date.Year != null)
                                        {
                                            DateTime factDate;
                                            try
                                            {
                                                factDate = new DateTime(
                                                    fact.Date.Year.Value,
                                                    fact.Date.Month.Value,
                                                    fact.Date.Day.Value
                                                    );
                                            }
                                            catch
                                            {
                                                continue;
                                            }
                                            // A fact dated after the span has not happened yet, so
                                            // no anniversaries are produced for it.
                                            if (factDate.Ticks > end.Ticks)
                                                continue;
                                        }

                                        // Translate the given month/day into a date in each year
                                        // of the report. Feb 29 is moved to Feb 28 when the
                                        // year is not a leap year.
                                        string dateString = string.Empty;
                                        // The loop runs from YearBegin to YearBegin + years
                                        // inclusive. With NumOfMonths = 12, years = 2, so three
                                        // calendar years are tried and the range check below
                                        // discards those outside start..end.
                                        for (int year = 0; year <= years; year++)
                                        {
                                            if (CancelReportGeneration)
                                                break;

                                            int testYear = calendarOptions.YearBegin + year;
                                            bool dateAltered = false;
                                            dateString = string.Empty;
                                            DateTime dte;
                                            try
                                            {
                                                dte = new DateTime(
                                                    testYear,
                                                    fact.Date.Month.Value,
                                                    fact.Date.Day.Value
                                                    );
                                            }
                                            catch
                                            {
                                                // Only Feb 29 is rescued, by moving it to Feb 28 of
                                                // a non-leap year. Any other date that cannot be
                                                // built is skipped for that year. The "(Feb 29) "
                                                // prefix tells the reader the real day.
                                                if (fact.Date.Month.Value == 2 && fact.Date.Day.Value == 29)
                                                {
                                                    dte = new DateTime(
                                                        testYear, 2, 28
                                                        );
                                                    dateAltered = true;
                                                    dateString = String.Format("({0} 29) ", dte.ToString("MMM"));
                                                }
                                                else
                                                    continue;
                                            }

                                            // check if the date falls within our range
                                            if (dte.Ticks >= start.Ticks &&
                                                dte.Ticks <= end.Ticks)
                                            {

                                                // Throw away this fact if it occurs after deathFact,
                                                // when only printing birthdays and anniversaries of
                                                // living people
                                                if (!((!calendarOptions.IncludeDeath && calendarOptions.PrintOnlyIfAlive) && deathDateValid) ||
                                                    deathFact.Ticks >= dte.Ticks)
                                                {
                                                    Date dateObject = Date.CreateInstance(SDNDate.Encode(dte));
                                                    Age age = new Age((SDNDate)fact.Date, (SDNDate)dateObject, false);
                                                    
                                                    // When the year of the stored fact is calculated under a
                                                    // different calendar this age can become negative,
                                                    // so we check whether the age is positive
                                                    if (age.InDays >= 0)
                                                    {
                                                        // A Feb 29 fact shown on Feb 28 is one day short of
                                                        // its anniversary, so the year count is raised by
                                                        // one. For example, birth on 2000-02-29 shown on
                                                        // 2023-02-28 gives Age.Years 22, which is printed as
                                                        // 23.
                                                        int numYears = Convert.ToInt32(age.Years + (dateAltered ? 1 : 0));
                                                        string text = "";

                                                        // Test for a reasonable age of the person at this
                                                        // anniversary.
                                                        if (calendarOptions.PrintOnlyIfAlive &&
                                                            type.ID == FactTypeID.Marriage)
                                                        {
                                                            try
                                                            {
                                                                if (validDate && !deathDateValid)
                                                                {
                                                                    Date curDate1 = Date.CreateInstance(SDNDate.Encode(new DateTime(testYear, selPerson.Birth.Date.Month.Value, selPerson.Birth.Date.Day.Value)));
                                                                    Age checkAge = new Age((SDNDate)selPerson.Birth.Date, (SDNDate)curDate1, false);
                                                                    if (checkAge.Years + (dateAltered ? 1 : 0) > DataChecker.DeathAgeQuestionable)
                                                                        continue;
                                                                }
                                                                else
                                                                {
                                                                    if (numYears > 80 || deathDateValid)
                                                                        continue;
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                continue;
                                                            }

                                                        }

                                                        // A birthday is hidden once the age exceeds
                                                        // DataChecker.DeathAgeQuestionable, unless a death
                                                        // date is known.
                                                        if (!(calendarOptions.PrintOnlyIfAlive && 
                                                              !deathDateValid &&
                                                               type.ID == FactTypeID.Birth &&
                                                               numYears > DataChecker.DeathAgeQuestionable))
                                                        {
                                                            if (type.ID == FactTypeID.Birth)
                                                            {
                                                                // An age of zero is the birth year itself, so no
                                                                // count is appended.
                                                                if (!calendarOptions.IncludeAgeInOutput ||
                                                                    numYears == 0)
                                                                {
                                                                    text = "b:" + dateString + sorting;
                                                                }
                                                                else
                                                                {
                                                                    text = "b:" + dateString + sorting + " - " + numYears;
                                                                }
                                                            }
                                                            else if (type.ID == FactTypeID.Death)
                                                            {
                                                                if (!calendarOptions.IncludeYearsDeadInOutput ||
                                                                    numYears == 0)
                                                                {
                                                                    text = "d:" + dateString + sorting;
                                                                }
                                                                else
                                                                {
                                                                    text = "d:" + dateString + sorting + " - " + numYears;
                                                                }
                                                            }
                                                            else if (type.ID == FactTypeID.Marriage)
                                                            {
                                                                if (relationship.Primary != null && relationship.Secondary != null)
                                                                {
                                                                    string wife_name;
                                                                    bool include_married_name =
                                                                        calendarOptions.UseMarriedNameAnniversaries &&
                                                                        relationship.Nature == RelationshipNature.Spouse;

                                                                    // With AKA names the spouse's married family name is
                                                                    // cut from the end of the Secondary name when it
                                                                    // differs. This avoids printing the shared surname
                                                                    // twice, since the Primary name follows.
                                                                    if (calendarOptions.UseAka)
                                                                    {
                                                                        wife_name = relationship.Secondary.ToString("FL", pfi3);

                                                                        if (include_married_name)
                                                                        {
                                                                            string marriedFamilyName = relationship.Secondary.ToString("L", pfi5);
                                                                            if (String.Compare(marriedFamilyName, wife_name) != 0)
                                                                            {
                                                                                int index = wife_name.LastIndexOf(marriedFamilyName, StringComparison.CurrentCulture);
                                                                                if (index > -1)
                                                                                {
                                                                                    wife_name = wife_name.Remove(index); // Strip the common last name
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // When married names are used for a couple of
                                                                        // opposite sex, only the Secondary partner's given
                                                                        // name is printed, and a fixed label replaces an
                                                                        // empty one.
                                                                        if (include_married_name && relationship.Primary.Sex != relationship.Secondary.Sex)
                                                                        {
                                                                            wife_name = relationship.Secondary.ToString("ga", pfi3);
                                                                            if (String.IsNullOrEmpty(wife_name))
                                                                            {
                                                                                wife_name = GlobalStrings.CalendarReportNoGivenNameWifeLabel;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            wife_name = relationship.Secondary.ToString("FL", pfi4);
                                                                            if (String.IsNullOrEmpty(wife_name))
                                                                            {
                                                                                wife_name = GlobalStrings.CalendarReportNoGivenNameWifeLabel;
                                                                            }
                                                                        }
                                                                    }

                                                                    // The entry reads "Secondary and Primary". pfi3
                                                                    // formats both names.
                                                                    text = "a:" + dateString + wife_name + " " + GlobalStrings.AndString + " " + relationship.Primary.ToString(calendarOptions.UseAka ? "FL" : "FmL", pfi3);
                                                                }
                                                                else
                                                                {
                                                                    // If a partner is missing, the Unknown label stands
                                                                    // in for them.
                                                                    if (relationship.Secondary != null)
                                                                        text = "a:" + dateString + GlobalStrings.Unknown + " " + GlobalStrings.AndString + " " + relationship.Secondary.ToString("FmL", pfi3);
                                                                    else if (relationship.Primary != null)
                                                                        text = "a:" + dateString + GlobalStrings.Unknown + " " + GlobalStrings.AndString + " " + relationship.Primary.ToString("FmL", pfi3);
                                                                    else
                                                                        continue;
                                                                }

                                                                if (calendarOptions.IncludeYearInOutput && numYears > 0)
                                                                    text += (" - " + numYears);
                                                            }
                                                            else
                                                                text = sorting;

                                                            // finish off by adding the entry to the dictionary
                                                            List<string> list;
                                                            // Entries for the same day share one list, which the
                                                            // cell painter reads by date.
                                                            if (!_events.TryGetValue(dte, out list))
                                                            {
                                                                list = new List<string>();
                                                                _events.Add(dte, list);
                                                            }
                                                            list.Add(text);

                                                            // Split the event into components for the event list
                                                            String eventType = text.Substring(0, 1);
                                                            string personName = text.Substring(2);

                                                            displayEvents.Add(new Tuple<DateTime, string, string>(dte, eventType, personName));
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
            }

            // Sort the event list and output the strings
            displayEvents.Sort((Tuple<DateTime, string, string> e1, Tuple<DateTime, string, string> e2) =>
            {

                int result = e1.Item1.CompareTo(e2.Item1);
                // Secondary sort on the event type
                if (result == 0)
                {
                    result = e1.Item2.CompareTo(e2.Item2);
                }

                // Final sort on the name
                if (result == 0)
                {
                    result = e1.Item3.CompareTo(e2.Item3);
                }

                return result;
            });

            if (options.IncludeFullEventList)
            {
                // A month header is written before the first event of each new month. -1 ensures
                // the first event always gets one.
                int month = -1;

                foreach (Tuple<DateTime, string, string> current in displayEvents)
                {
                    xmlWriter.WriteStartElement("tabEvents");

                    // Only the month number is compared. This works because the list is sorted by
                    // full date.
                    if (current.Item1.Month != month)
                    {
                        string calTitle = String.Format("{0:MMMM} Calendar Events\n", current.Item1);
                        ReportUtils.WriteElement(xmlWriter, "colEventHeader", calTitle);
                    }

                    string eventDate = string.Format("{0:dd MMM yyyy}", current.Item1);
                    ReportUtils.WriteElement(xmlWriter, "colEventDate", eventDate);
                    ReportUtils.WriteElement(xmlWriter, "colEventType", current.Item2);
                    ReportUtils.WriteElement(xmlWriter, "colEventPerson", current.Item3);

                    xmlWriter.WriteEndElement(); // End <tabEvents> element

                    month = current.Item1.Month;
                }
            }
        }

        #region Event handlers
        /// <summary>Scheduler's Custom Draw Day Of Week Header Event.</summary>
        /// <param name="sender">The Sender object</param>
        /// <param name="e">Scheduler's evet argument objects</param>
        void SchedulerControl_CustomDrawDayOfWeekHeader(object sender, CustomDrawObjectEventArgs e)
        {
            CalendarReportOptions options = ((CalendarReportOptions)reportOptions);
            CalendarOptions calendarOptions = options.CalendarOptions;

            DayOfWeekHeader header = e.ObjectInfo as DayOfWeekHeader;
            if (header != null)
            {
                // The header draws its own left and bottom lines and gray fill, then marks the
                // event handled so the default header is not drawn.
                Rectangle rect = new Rectangle(header.Bounds.X, header.Bounds.Y, 1, header.Bounds.Height);
                e.Cache.DrawRectangle(Pens.Black, rect);
               
                rect = new Rectangle(header.Bounds.X, header.Bounds.Bottom - 1, header.Bounds.Width, 1);
                e.Cache.DrawRectangle(Pens.Black, rect);

                using (SolidBrush gray = new SolidBrush(Color.WhiteSmoke))
                {
                    rect = new Rectangle(
                        header.Bounds.X + 1,
                        header.Bounds.Y,
                        header.Bounds.Width - 1,
                        header.Bounds.Height - 1);
                    e.Cache.FillRectangle(gray, rect);
                }

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;

                using (Font font = FontFactory.CreateFont(
                    "Tahoma", 9, FontStyle.Bold))
                {
                    e.Cache.DrawString(header.Caption, font, Brushes.Black, header.Bounds, format);
                }

                e.Handled = true;
            }
        }

        /// <summary>Scheduler's Custom Draw Time Cell Event.</summary>
        /// <param name="sender">The Sender object</param>
        /// <param name="e">Scheduler's evet argument objects</param>
        void SchedulerControl_CustomDrawTimeCell(object sender, CustomDrawObjectEventArgs e)
        {
            CalendarReportOptions options = ((CalendarReportOptions)reportOptions);
            CalendarOptions calendarOptions = options.CalendarOptions;

            ObjectInfoArgs opArgs = (ObjectInfoArgs)e.ObjectInfo;
            SchedulerViewCellBase view = e.ObjectInfo as SchedulerViewCellBase;
            MonthSingleWeekCell cell = view as MonthSingleWeekCell;

            // Captions longer than two characters are replaced with "1", and cells with no caption
            // get no events.
            bool emptycell = String.IsNullOrEmpty(cell.Header.Caption);
            if (!emptycell && cell.Header.Caption.Length > 2) // Hack around DX and String formatting for lastnames.
            {
                cell.Header.Caption = "1";
            }

            // Left border, fill, entries, then bottom border are drawn in order, so the bottom
            // line stays over any entry band.
            Rectangle rect = new Rectangle(view.Bounds.X, view.Bounds.Y, 1, view.Bounds.Height);
            e.Cache.DrawRectangle(Pens.Black, rect);
     
            rect = new Rectangle(view.Bounds.X + 1, view.Bounds.Y, view.Bounds.Width - 1, view.Bounds.Height - 1);
            e.Cache.FillRectangle(calendarOptions.ColorCellMain, rect);

            List<string> list;
            if (!emptycell)
            {
                if (_events.TryGetValue(cell.Date, out list))
                {
                    if (list.Count > 0)
                    {
                        // Entries start 22 units down, below the day number.
                        int y_offset = 22;
                        int height = _font.Height;					// Holds the considered height value
                        int olderHeight = height;					// Holds the previous height given wrapping

                        bool birth = true;
                        bool death = false;
                        string s;

                        rect = new Rectangle(
                            view.Bounds.X + 2,
                            view.Bounds.Y + y_offset,
                            view.Bounds.Width - 3,
                            height);

                        // Each entry gets a band coloured by its type letter and sized to its
                        // wrapped text. The first entry that would pass the cell bottom ends the
                        // loop, and it and the rest are not drawn.
                        foreach (string str in list)
                        {
                            birth = str[0].Equals('b');
                            death = str[0].Equals('d');
                            s = str.Substring(2);

                            // Just taking a chance here since CalcText does not take into account word wrapping
                            SizeF size = e.Cache.CalcTextSize(s, _font, StringFormat.GenericDefault, rect.Width - 4);
                            height = Convert.ToInt32(size.Height); // Watch for casting issue here
                            rect.Height = height;

                            if (rect.Bottom > view.Bounds.Bottom)
                            {
                                break;
                            }

                            e.Cache.FillRectangle(birth ? calendarOptions.ColorBirth : (death ? calendarOptions.ColorDeath : calendarOptions.ColorMarriage), rect);

                            // The text is inset 2 units each side and 1 down. The next two calls
                            // undo the inset and move down by the text height plus one unit of
                            // gap.
                            rect.Offset(2, 1);
                            rect.Inflate(-2, 0);
                            e.Cache.DrawString(s, _font, Brushes.Black, rect, StringFormat.GenericDefault);

                            rect.Offset(-2, height + 1);
                            rect.Inflate(2, 0);
                        }
                    }
                }
            }

            rect = new Rectangle(view.Bounds.X, view.Bounds.Bottom - 1, view.Bounds.Width, 1);
            e.Cache.DrawRectangle(Pens.Black, rect);

            e.Handled = true;
        }
        #endregion

        /// <summary>
        /// Update reporting elements
        /// </summary>
        public override void SetupSavedElements()
        {
            if(_report != null)
            {
                // Saved margins and orientation go to the report before the base setup runs.
                _report.Margins = reportOptions.Margins;
                _report.Landscape = reportOptions.Landscape;
            }

            base.SetupSavedElements();
        }

        //
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed resources can be disposed.
        // If disposing equals false, nothing is released.
        void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, detach the scheduler event handlers.
                if (disposing)
                {
                    // disposed is set only when handlers were actually detached. With no report, a
                    // later Dispose will try again.
                    if (_report != null && _report.SchedulerControl != null)
                    {
                        _report.SchedulerControl.CustomDrawTimeCell -= SchedulerControl_CustomDrawTimeCell;
                        _report.SchedulerControl.CustomDrawDayOfWeekHeader -= SchedulerControl_CustomDrawDayOfWeekHeader;
                        disposed = true;
                    }
                }
            }
        }
    }
}
