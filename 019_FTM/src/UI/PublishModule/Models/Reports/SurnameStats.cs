/*
 * Computes surname statistics for a report. GenerateData collects the distinct lower-cased
 * surnames of the given people and can widen the set to everyone in the database sharing those
 * surnames. For each surname it then tallies a count, males, females and the earliest and latest
 * birth year. Results are sorted by surname, or by count on request, and DataSource hands out a
 * copy together with summed totals. Surnames are grouped case-insensitively, and people with a
 * null family name are skipped.
 */
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using TaldaTor.Shared.Interfaces;
using System;
using System.Linq;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class SurnameStats : IReportBindable
    {
        private readonly IDataService dataService;
        private System.Collections.Generic.List<SurnameInfo> surnameInformation;
        private System.Collections.Generic.List<string> selectedSurnames;
        /// <summary>
        /// Set of selected lower-cased surnames, used for its keys only; every value is null.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> surnameLookup;

        private readonly bool sortBySurnameCount;
        private readonly bool countOnlyIncIndividuals;

        /// <summary>
        /// Starts as the given people; when countOnlyIncIndividuals is false, GenerateData replaces
        /// it with every database person sharing their surnames.
        /// </summary>
        private System.Collections.Generic.IList<IDbPerson> _personList;

        public SurnameStats(IDataService dataService, bool sortBySurnameCount, bool countOnlyIncIndividuals, System.Collections.Generic.IList<IPerson> personList)
        {
            this.surnameInformation = new System.Collections.Generic.List<SurnameInfo>();
            this.dataService = dataService;
            this.surnameLookup = new System.Collections.Generic.Dictionary<string, object>();
            this.sortBySurnameCount = sortBySurnameCount;
            this.countOnlyIncIndividuals = countOnlyIncIndividuals;
            // Only people of type BaseManaged23<IDbPerson> are kept, unwrapped to their Record;
            // any other IPerson implementation is dropped.
            this._personList = personList.OfType<BaseManaged23<IDbPerson>>().Select(a => a.Record).ToList();
        }

        private void UpdateSurnameInformation()
        {
            // selectedSurnames comes from GetSurnameList, which is distinct, so Add never meets a
            // duplicate key; GenerateData must set it before this method runs.
            this.surnameLookup = new System.Collections.Generic.Dictionary<string, object>(this.selectedSurnames.Count);
            foreach (string surname in this.selectedSurnames)
            {
                this.surnameLookup.Add(surname, null);
            }

            if (this.countOnlyIncIndividuals == false)
            {
                _personList = BuildAllPersonListWithSelectedSurnames();
            }

            this.surnameInformation = new System.Collections.Generic.List<SurnameInfo>(_personList.Count);

            System.Collections.Generic.Dictionary<string, SurnameInfo> surnameDictionary = new System.Collections.Generic.Dictionary<string, SurnameInfo>();
            foreach (IDbPerson person in _personList)
            {
                string personSurname = person.FamilyName;
                if (personSurname == null)
                {
                    continue;
                }
                string personSurnameLower = personSurname.ToLower();

                // A year is taken only when a birth date exists; a year equal to SDNDate.MaxYear
                // is treated as no year, so it never moves the earliest or latest bounds.
                int? encounterYear = (person.BirthDate == null) ? null : person.BirthDateYear;
                if ((int?)encounterYear == TaldaTor.Shared.SDNDate.MaxYear)
                {

                    encounterYear = null;
                }
                // The grouping key is the lower-cased surname, so "Ab" and "AB" share one entry,
                // whose displayed Surname is the spelling of the first person met.
                if (surnameDictionary.ContainsKey(personSurnameLower))
                {
                    SurnameInfo surnameInfo = surnameDictionary[personSurnameLower];
                    surnameInfo.Count++;
                    if (encounterYear != null)
                    {
                        // Check if this is an earlier encounter date.
                        if (surnameInfo.EarliestYearEncountered == null || (encounterYear < surnameInfo.EarliestYearEncountered))
                            surnameInfo.EarliestYearEncountered = encounterYear;

                        if (surnameInfo.MostRecentYearEncountered == null || (encounterYear > surnameInfo.MostRecentYearEncountered))
                            surnameInfo.MostRecentYearEncountered = encounterYear;
                    }

                    // Sex "0" counts as male and "1" as female; any other value adds to Count
                    // only, so Count can exceed males plus females.
                    if (person.Sex == "0")
                    {
                        surnameInfo.NumberOfMales++;
                    }
                    if (person.Sex == "1")
                    {
                        surnameInfo.NumberOfFemales++;
                    }
                }
                else
                {
                    SurnameInfo surnameInfo = new SurnameInfo();
                    surnameInfo.Surname = personSurname;
                    surnameInfo.Count = 1;
                    // The first person seeds both year bounds with its year, or with null; a later
                    // person with a year fills a null bound.
                    surnameInfo.EarliestYearEncountered = encounterYear == null ? (int?)null : (int?)encounterYear;
                    surnameInfo.MostRecentYearEncountered = encounterYear == null ? (int?)null : (int?)encounterYear;
                    if (person.Sex == "0")
                    {
                        surnameInfo.NumberOfMales++;
                    }
                    if (person.Sex == "1")
                    {
                        surnameInfo.NumberOfFemales++;
                    }
                    surnameDictionary.Add(personSurnameLower, surnameInfo);
                }
            }

            this.surnameInformation.AddRange(surnameDictionary.Values);
            // Sorts alphabetically first. When sortBySurnameCount is set, the second sort replaces
            // this order with one that breaks count ties alphabetically on its own.
            this.surnameInformation.Sort(CompareSurname);

            if (this.sortBySurnameCount)
            {
                this.surnameInformation.Sort(CompareBySurnameCount);
            }
        }

        private static int CompareSurname(SurnameInfo x, SurnameInfo y)
        {
            return String.Compare(x.Surname, y.Surname, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Orders by descending count, then by surname: counts of 5 for B, 5 for A and 2 for C give
        /// A, B, C.
        /// </summary>
        private static int CompareBySurnameCount(SurnameInfo x, SurnameInfo y)
        {
            int ret = x.Count.CompareTo(y.Count);
            if (ret == 0)
            {
                ret = SurnameStats.CompareSurname(x, y);
            }
            else
            {
                ret = -ret;
            }

            return ret;
        }

        private System.Collections.Generic.IList<IDbPerson> BuildAllPersonListWithSelectedSurnames()
        {
            // A data service that is not a DataManager yields an empty list, which leaves the
            // report with no surnames.
            var dm = dataService as DataManager;
            if (dm == null)
            {
                return new System.Collections.Generic.List<IDbPerson>();
            }
            // Lower-cases each database family name before the lookup, so differences in case
            // still match.
            return dm.NextDB.DbPersonManager.GetAll().Where(p => p != null && p.FamilyName != null && this.surnameLookup.ContainsKey(p.FamilyName.ToLower())).ToList();
        }

        private static System.Collections.Generic.List<string> GetSurnameList(System.Collections.Generic.IEnumerable<IDbPerson> personList)
        {
            // Lower-cases the names, drops null and empty ones, and removes duplicates, giving the
            // keys that UpdateSurnameInformation groups by.
            return personList.Select(person =>
                        { return person.FamilyName == null ? null : person.FamilyName.ToLower(); })
                                .Where(familyNameLower => !string.IsNullOrEmpty(familyNameLower))
                                .Distinct().ToList();
        }

        public object DataSource
        {
            // Each read builds a new container with a copied list and freshly summed totals, so
            // callers cannot reorder the internal list; before GenerateData the list is empty and
            // the totals are zero.
            get { return new SurnameInformationContainer { SurnameInfos = new System.Collections.Generic.List<SurnameInfo>(this.surnameInformation), SurnameTotals = this.CalculateSurnameTotals() }; }
        }

        private SurnameStatsTotals CalculateSurnameTotals()
        {
            int totalSurnames = 0;
            int maleSurnameCount = 0;
            int femaleSurnameCount = 0;

            foreach (SurnameInfo surnameInfo in this.surnameInformation)
            {
                // TotalSurnames sums the per-surname counts, which is the number of people
                // tallied, not the number of distinct surnames.
                totalSurnames += surnameInfo.Count;
                femaleSurnameCount += surnameInfo.NumberOfFemales;
                maleSurnameCount += surnameInfo.NumberOfMales;
            }

            return new SurnameStatsTotals { TotalSurnames = totalSurnames, TotalSurnameFemale = femaleSurnameCount, TotalSurnameMale = maleSurnameCount };
        }

        public void GenerateData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            selectedSurnames = GetSurnameList(_personList);
            this.UpdateSurnameInformation();
        }

        public void SetupSavedElements()
        { }

        public sealed class SurnameInfo
        {
            private string surname;
            private int count;
            private int numberOfMales;
            private int numberOfFemales;
            private int? earliestYearEncountered;
            private int? mostRecentYearEncountered;

            /// <summary>
            /// Both years start at 0 here, but UpdateSurnameInformation always overwrites them with
            /// a year or null.
            /// </summary>
            public SurnameInfo()
            {
                this.surname = String.Empty;
                this.count = 0;
                this.numberOfMales = 0;
                this.numberOfFemales = 0;
                this.earliestYearEncountered = 0;
                this.mostRecentYearEncountered = 0;
            }

            public string Surname
            {
                get { return surname; }
                set { surname = value; }
            }

            public int Count
            {
                get { return count; }
                set { count = value; }
            }

            public int NumberOfMales
            {
                get { return numberOfMales; }
                set { numberOfMales = value; }
            }

            public int NumberOfFemales
            {
                get { return numberOfFemales; }
                set { numberOfFemales = value; }
            }

            public int? EarliestYearEncountered
            {
                get { return earliestYearEncountered; }
                set { earliestYearEncountered = value; }
            }

            public int? MostRecentYearEncountered
            {
                get { return mostRecentYearEncountered; }
                set { mostRecentYearEncountered = value; }
            }
        }

        public sealed class SurnameInformationContainer
        {
            private System.Collections.Generic.List<SurnameInfo> surnameInformationList;
            private SurnameStatsTotals surnameTotals;

            public System.Collections.Generic.List<SurnameInfo> SurnameInfos
            {
                get { return surnameInformationList; }
                set { surnameInformationList = value; }
            }

            public SurnameStatsTotals SurnameTotals
            {
                get { return surnameTotals; }
                set { surnameTotals = value; }
            }
        }

        public struct SurnameStatsTotals
        {
            private int totalSurnames;
            private int totalSurnameMale;
            private int totalSurnameFemale;

            public int TotalSurnames
            {
                get { return totalSurnames; }
                set { totalSurnames = value; }
            }

            public int TotalSurnameMale
            {
                get { return totalSurnameMale; }
                set { totalSurnameMale = value; }
            }

            public int TotalSurnameFemale
            {
                get { return totalSurnameFemale; }
                set { totalSurnameFemale = value; }
            }
        }

    }
}
