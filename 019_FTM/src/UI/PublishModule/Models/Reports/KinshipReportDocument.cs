/*
 * Produces the XML rows of a kinship report relative to the options' root person.
 * GenerateReportSpecificData gathers the chosen people and can add an AKA copy for each one with a
 * preferred AFN fact. It sorts them by last name and gets one or all kinships per person from
 * IKinshipManager, reusing two per-person caches. Each kinship becomes a PersonKinshipInfo kept
 * both in encounter order and grouped by civil degree. WriteSortedKinships or a plain loop then
 * emits one tabKinship element per entry through WriteKinship. The caches outlive a single
 * generation and are managed by ClearKinshipCache, UpdateKinshipCache and DeleteFromCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using DevExpress.XtraReports.UI;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

using Fam = TaldaTor.Shared.Interfaces;


namespace FTM.UI.PublishModule.Models.Reports
{
    public class KinshipReportDocument : SelectedIndividualsReportDocument
    {
        /// <summary>
        /// Kinship calculator taken from the data service in the constructor; every kinship, canon
        /// degree and civil degree in the report comes from it.
        /// </summary>
        private readonly Fam.IKinshipManager _kinship;

        // KinshipReportDocument
        private Dictionary<Fam.PersonID, IKinship[]> _kinshipMultiplesCache;  
        /// <summary>
        /// Both caches are keyed by person ID alone. The closest-kinship cache serves reports with
        /// ShowMultiple off and the multiples cache serves them with it on, so switching that
        /// option fills the other cache rather than reusing entries.
        /// </summary>
        private Dictionary<Fam.PersonID, IKinship> _closestKinshipCache;

        public KinshipReportDocument(BaseReportOptions reportOptions, Fam.IDataService dbManager)
            : base (reportOptions, dbManager)
        {
            reportName = "KinshipReport";
            _kinship = dbManager.Kinship;

            // Creates both dictionaries; without this call the first cache lookup in
            // GenerateReportSpecificData would hit null fields.
            ClearKinshipCache();
        }


        /// <summary>
        /// Discards every cached kinship by replacing both dictionaries, so the next generation
        /// recalculates each person from scratch.
        /// </summary>
        public void ClearKinshipCache()
        {
            _closestKinshipCache = new Dictionary<Fam.PersonID, IKinship>();
            _kinshipMultiplesCache = new Dictionary<Fam.PersonID, IKinship[]>();
        }


        /// <summary>
        /// Runs in three phases: build the person list, resolve kinships into PersonKinshipInfo
        /// entries, then write them. CancelReportGeneration is polled in each loop, so a cancelled
        /// run stops and returns with whatever rows are already written.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            SortedDictionary<int, List<PersonKinshipInfo>> sortedKinships = new SortedDictionary<int, List<PersonKinshipInfo>>();
            KinshipReportOptions options = (KinshipReportOptions)reportOptions;

            // must first add '(AKA)' people to person list
            List<Fam.IPerson> akaList = new List<Fam.IPerson>();

            // AKA entries are separate Person objects, not edits of the originals. They keep the
            // original's ID, sex and death status, so they share its cache entries and its kinship
            // to the root.
            if (options.ShowAKA == true)
            {
                foreach(Fam.IPerson person in options.PersonList)
                {
                    if (CancelReportGeneration)
                    {
                        break;
                    }

                    Fam.IFact afn = person.Facts.GetPreferred(Fam.FactTypeID.AFN);

                    if (afn != null)
                    {
                        Person akaPerson;
                        PersonData pd = new PersonData();

                        pd.ID = person.ID;
                        // The AKA name puts " (Family, Given)" built from the original's name in
                        // the first PersonName argument and the preferred AFN fact's text in the
                        // second.
                        pd.Name = new PersonName(" (" + person.Name.FamilyName + ", " + person.Name.GivenName + ")",
                            afn.Text, string.Empty);
                        pd.Sex = person.Sex;
                        akaPerson = new Person(pd);
                        akaPerson.IsDead = person.IsDead;
                        akaList.Add(akaPerson);
                    }
                }
            }

            // AKA people are appended before the sort, so they end up interleaved by last name
            // with everyone else.
            List<Fam.IPerson> tempPersonList = options.SortablePersonList;

            // add AKA persons to 'tempPersonList'
            tempPersonList.AddRange(akaList);

            // Sort by last name
            tempPersonList.Sort(new Comparison<IPerson>(ReportComparerUtil.CompareLastNameAlphabetically));
            
            // get include item list for person name format
            FTM.Charting.Shared.Models.IncludedItemOptions includedNameOptions = includedItemsLookup[1];

            List<PersonKinshipInfo> unsortedListToPrint = new List<PersonKinshipInfo>();
            foreach (Fam.IPerson person in tempPersonList)
            {
                if (CancelReportGeneration)
                {
                    break;
                }

                IKinship[] kins;

                // With ShowMultiple off, only the closest kinship is computed and wrapped in a
                // one-element array, so both branches give the loop below the same array shape.
                if (!options.ShowMultiple)
                {
                    if (_closestKinshipCache.ContainsKey(person.ID))
                    {
                        kins = new IKinship[] { _closestKinshipCache[person.ID] };
                    }
                    else
                    {
                        IKinship kin = _kinship.CalculateKinship(reportOptions.RootPerson.ID, person.ID);

                        _closestKinshipCache[person.ID] = kin;

                        kins = new IKinship[1] { kin };
                    }
                }
                else
                {
                    if (_kinshipMultiplesCache.ContainsKey(person.ID))
                    {
                        // ToArray hands the loop a copy of the cached array; on a cache miss the
                        // freshly computed array is used and cached as is.
                        kins = _kinshipMultiplesCache[person.ID].ToArray();
                    }
                    else
                    {
                        kins = _kinship.CalculateKinships(reportOptions.RootPerson.ID, person.ID);

                        _kinshipMultiplesCache[person.ID] = kins;
                    }

                }

                // found a relationship; store...
                if (kins.Length > 0)
                {
                    foreach (IKinship kin in kins)
                    {
                        if (CancelReportGeneration)
                        {
                            break;
                        }

                        PersonKinshipInfo pki = null;

                        // An empty Role marks an unrelated person. Such entries appear only when
                        // ShowUnrelatedIndividuals is set, while any other role is always listed.
                        switch (kin.Role)
                        {
                            case "":
                                if (options.ShowUnrelatedIndividuals)
                                {
                                    pki = new PersonKinshipInfo
                                    {
                                        Canon = _kinship.GetCanonDegree(kin),
                                        Civil = _kinship.GetCivilDegree(kin),
                                        Kinship = kin,
                                        Person = person
                                    };
                                    unsortedListToPrint.Add(pki);
                                }
                                break;

                            default:
                                pki = new PersonKinshipInfo
                                {
                                    Canon = _kinship.GetCanonDegree(kin),
                                    Civil = _kinship.GetCivilDegree(kin),
                                    Kinship = kin,
                                    Person = person
                                };
                                unsortedListToPrint.Add(pki);
                                break;
                        }

                        // Entries are also grouped by civil degree for the kinship-sorted layout.
                        // The group is created even when pki is null, so a hidden unrelated person
                        // can leave an empty list under their degree.
                        List<PersonKinshipInfo> pkiList;

                        if (sortedKinships.ContainsKey(_kinship.GetCivilDegree(kin)))
                        {
                            pkiList = sortedKinships[_kinship.GetCivilDegree(kin)];
                        }
                        else
                        {
                            pkiList = new List<PersonKinshipInfo>();
                            sortedKinships[_kinship.GetCivilDegree(kin)] = pkiList;
                        }

                        if (pki != null)
                        {
                            pkiList.Add(pki);
                        }

                    }
                }
            }  // end of foreach loop on person list

            // let's go print...
            if (((KinshipReportOptions)reportOptions).SortByKinship)
            {
                // The grouped layout replaces the encounter-order layout entirely, hence the early
                // return.
                WriteSortedKinships(sortedKinships, includedNameOptions);
                return;
            }

            // if we are  here, we are not sorting by kinship
            foreach (PersonKinshipInfo pki in unsortedListToPrint)
            {
                if (CancelReportGeneration)
                {
                    return;
                }

                // Without kinship sorting, rows follow the last-name order from the sort above,
                // with a person's multiple kinships kept adjacent.
                WriteKinship(xmlWriter, pki.Person,
                             pki.Kinship.ToString().ToProper(),
                             DisplayStringFromCivil(pki.Civil),
                             DisplayStringFromCanon(pki.Canon),
                             includedNameOptions);
            }
        }


        /// <summary>
        /// Degree 0 is handled specially: the root person first, then the root's spouses found in
        /// that group, then every positive degree in ascending key order. The rest of degree 0
        /// comes last, ordered by kinship name.
        /// </summary>
        private void WriteSortedKinships(SortedDictionary<int, List<PersonKinshipInfo>> civilDict, FTM.Charting.Shared.Models.IncludedItemOptions nameOptions)
        {
            // special case ordering for root person and root person's spouse...
            if (civilDict.Count > 0 && civilDict.ContainsKey(0))
            {
                PersonKinshipInfo rootPersonInfo = FindPerson(civilDict[0], reportOptions.RootPerson.ID);
                // Spouses are looked up among degree-0 entries only; a spouse whose kinship falls
                // in another degree keeps its normal place in that degree.
                List<PersonKinshipInfo> rootPersonSpouseInfos = FindSpousesForPerson(civilDict[0], reportOptions.RootPerson.GetRelationships(false), reportOptions.RootPerson);

                // Removing root and spouses here keeps them from being written a second time in
                // the final degree-0 loop; Remove with a null rootPersonInfo simply finds nothing.
                civilDict[0].Remove(rootPersonInfo);

                foreach (PersonKinshipInfo spouseInfo in rootPersonSpouseInfos)
                {
                    if (CancelReportGeneration)
                    {
                        break;
                    }

                    civilDict[0].Remove(spouseInfo);
                }

                civilDict[0].Sort(new Comparison<PersonKinshipInfo>(CompareKinshipsByKinshipName));

                // root person is always the first printed
                if (rootPersonInfo != null)
                {
                    WriteKinship(xmlWriter, rootPersonInfo.Person,
                                             rootPersonInfo.Kinship.ToString().ToProper(),
                                             DisplayStringFromCivil(rootPersonInfo.Civil),
                                             DisplayStringFromCanon(rootPersonInfo.Canon),
                                             nameOptions);
                }

                foreach (PersonKinshipInfo spouseInfo in rootPersonSpouseInfos)
                {
                    if (CancelReportGeneration)
                    {
                        break;
                    }

                    WriteKinship(xmlWriter, spouseInfo.Person,
                                                spouseInfo.Kinship.ToString().ToProper(),
                                                DisplayStringFromCivil(spouseInfo.Civil),
                                                DisplayStringFromCanon(spouseInfo.Canon),
                                                nameOptions);
                }
            }

            foreach (int degree in civilDict.Keys)
            {
                if (CancelReportGeneration)
                {
                    break;
                }

                if (degree > 0)
                {
                    // Positive degrees are sorted by reduced role, falling back to kinship name,
                    // last name and birth date. Degree 0 is skipped here because it is written
                    // before and after this loop.
                    civilDict[degree].Sort(new Comparison<PersonKinshipInfo>(CompareKinshipsByRole));

                    foreach (PersonKinshipInfo pki in civilDict[degree])
                    {
                        if (CancelReportGeneration)
                        {
                            break;
                        }

                        WriteKinship(xmlWriter, pki.Person,
                                                pki.Kinship.ToString().ToProper(),
                                                DisplayStringFromCivil(pki.Civil),
                                                DisplayStringFromCanon(pki.Canon),
                                                nameOptions);
                    }
                }
            }

            // Without a degree-0 group there are no unrelated rows to append.
            if (!civilDict.ContainsKey(0))
            {
                return;
            }

            // now do the unrelated...
            foreach (PersonKinshipInfo pki in civilDict[0])
            {
                if (CancelReportGeneration)
                {
                    return;
                }

                WriteKinship(xmlWriter, pki.Person,
                                        pki.Kinship.ToString().ToProper(),
                                        DisplayStringFromCivil(pki.Civil),
                                        DisplayStringFromCanon(pki.Canon),
                                        nameOptions);
            }
        }


        // find spouse of 'person' within 'list'
        private static List<PersonKinshipInfo> FindSpousesForPerson(List<PersonKinshipInfo> list, IList<IRelationship> relationships, IPerson person)
        {
            // One lookup per relationship of the person. A relationship where
            // ReportUtils.GetSpouse returns null, or whose spouse is not in list, adds nothing, so
            // the result may be empty.
            List<PersonKinshipInfo> spouses = new List<PersonKinshipInfo>();
            foreach (IRelationship relationship in relationships)
            {
                IPerson spouse = ReportUtils.GetSpouse(person, relationship);

                if (spouse != null)
                {
                    PersonKinshipInfo spouseInfo = FindPerson(list, spouse.ID);
                    if (spouseInfo != null)
                    {
                        spouses.Add(spouseInfo);
                    }
                }
            }

            return spouses;
        }


        // find 'personId' within 'list'
        private static PersonKinshipInfo FindPerson(IList<PersonKinshipInfo> list, PersonID personId)
        {
            PersonKinshipInfo result = null;
            if (list != null)
            {
                // Returns the first entry for the ID. With ShowMultiple one person can have
                // several entries, and AKA copies share their original's ID, so only the first
                // such entry is found.
                result = list.FirstOrDefault(info => info.Person.ID == personId);
            }
            return result;
        }

        // to be used with a sorted list
        private static int CompareKinshipsByRole(PersonKinshipInfo x, PersonKinshipInfo y)
        {
            // Orders primarily by the reduced roles' own CompareTo. Equal roles for different
            // people fall back to kinship name, except that two fathers or two mothers stay equal,
            // leaving their relative order to the sort.
            ReducedKinshipRole xRole = KinshipRoleReducer.Reduce(x.Role, x.Kinship);
            ReducedKinshipRole yRole = KinshipRoleReducer.Reduce(y.Role, y.Kinship);

            int result = xRole.CompareTo(yRole);
            if (result == 0 && x.Person.ID != y.Person.ID)
            {
                if ((xRole == ReducedKinshipRole.Father && yRole == ReducedKinshipRole.Father) ||
                    (xRole == ReducedKinshipRole.Mother && yRole == ReducedKinshipRole.Mother))
                {
                    result = 0;
                }
                else
                {
                    result = CompareKinshipsByKinshipName(x, y);
                }
            }

            return result;
        }


        // to be used with a sorted list
        private static int CompareKinshipsByKinshipName(PersonKinshipInfo x, PersonKinshipInfo y)
        {
            // Ties cascade: proper-cased kinship text (culture-sensitive string CompareTo), then
            // last name, then birth date. For example, two entries with the same kinship text are
            // ordered by surname.
            string firstX = x.Kinship.ToString().ToProper();
            string firstY = y.Kinship.ToString().ToProper();

            int result = firstX.CompareTo(firstY);
            if (result == 0)
            {
                result = ReportComparerUtil.CompareLastNameAlphabetically(x.Person, y.Person);
            }

            if (result == 0)
            {
                result = ReportComparerUtil.CompareBirthDates(x.Person.Birth, y.Person.Birth);
            }

            return result;
        }


        private static void WriteKinship(XmlWriter xmlWriter, Fam.IPerson person, string relationship, string civil, string canon,
                                         FTM.Charting.Shared.Models.IncludedItemOptions nameOptions)
        {
            // Always emits one tabKinship element; with a null person it is empty.
            xmlWriter.WriteStartElement("tabKinship");

            if (person != null)
            {
                // colID and colPersonID both carry the same person ID string.
                ReportUtils.WriteElement(xmlWriter, "colID", person.ID.ToString());
                ReportUtils.WriteElement(xmlWriter, "colPersonID", person.ID.ToString());
                ReportUtils.WriteElement(xmlWriter, "colPersonName", ReportUtils.FormatPersonName(person, nameOptions, "R"));

                Fam.IFact currentFact = person.Birth;
                // colBirthDate is omitted unless a birth fact exists, is not private and has a
                // date, so readers of the XML must tolerate its absence.
                if (currentFact != null && !currentFact.IsPrivate && currentFact.Date != null)
                {
                    ReportUtils.WriteElement(xmlWriter, "colBirthDate", currentFact.Date.ToString());
                }
                ReportUtils.WriteElement(xmlWriter, "colRelationship", relationship);
                ReportUtils.WriteElement(xmlWriter, "colCivil", civil);
                ReportUtils.WriteElement(xmlWriter, "colCanon", canon);
            }

            xmlWriter.WriteEndElement(); // tabKinship
        }


        /// <summary>
        /// Recomputes only entries already cached for this person, in whichever cache holds them.
        /// People not yet cached are left for the next generation to calculate.
        /// </summary>
        public void UpdateKinshipCache(Fam.IPerson person)
        {
            if (person != null)
            {
                if (_closestKinshipCache.ContainsKey(person.ID))
                {
                    _closestKinshipCache[person.ID] = _kinship.CalculateKinship(reportOptions.RootPerson.ID, person.ID);
                }

                if (_kinshipMultiplesCache.ContainsKey(person.ID))
                {
                    _kinshipMultiplesCache[person.ID] = _kinship.CalculateKinships(reportOptions.RootPerson.ID, person.ID);
                }
            }
        }


        /// <summary>
        /// If kinship info for a person is changed, delete his/her cached info, so that
        ///  he/she is 'calculated' when first needed for the report.
        /// </summary>
        /// <param name="personId"></param>
        public void DeleteFromCache(Fam.PersonID personId)
        {
            // Unlike UpdateKinshipCache, nothing is recalculated at this point.
            if (_closestKinshipCache.ContainsKey(personId))
            {
                _closestKinshipCache.Remove(personId);
            }

            if (_kinshipMultiplesCache.ContainsKey(personId))
            {
                _kinshipMultiplesCache.Remove(personId);
            }
        }


        private static string DisplayStringFromCivil (int civil)
        {
            // no kinship degree is considered unrelated
            string result = string.Empty;
            // A civil degree of 0 yields an empty cell; other values are rendered by
            // RomanNumerals.FromInteger.
            if (civil != 0)
            {
                result = RomanNumerals.FromInteger(civil);
            }

            return result;
        }


        private static string DisplayStringFromCanon(int canon)
        {
            // no kinship degree is considered unrelated
            string result = string.Empty;
            // Canon degree is printed as plain digits, e.g. 3 becomes "3", while 0 gives an empty
            // cell.
            if (canon != 0)
            {
                result = canon.ToString();
            }

            return result;
        }

        /// <summary>
        /// Holds one report row: a person with one of their kinships and its canon and civil
        /// degrees.
        /// </summary>
        private class PersonKinshipInfo
        {
            private IKinship _kinship;

            public Fam.IPerson Person { get; set; }
            public IKinship Kinship
            {
                get { return _kinship; }
                // Setting Kinship also copies its Role, so Role is only valid after Kinship is
                // assigned, and assigning null throws in this setter.
                set
                {
                    _kinship = value;
                    Role = _kinship.Role;
                }
            }
            public int Civil { get; set; }
            public int Canon { get; set; }
            /// <summary>
            /// A cached version of the kinship role of the person to the root person.
            /// This will be from the perspective of the root person to the target person. For example,
            /// Son, Father, Uncle, Cousin, Step-daughter, Great-granddaughter-in-law, etc.
            /// </summary>
            public string Role { get; private set; }


            public PersonKinshipInfo()
            {

            }

        } // end private class PersonKinshipInfo
    }
}
