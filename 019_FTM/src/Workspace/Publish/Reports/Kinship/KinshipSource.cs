/*
 * Builds the rows of a kinship report. For each person in the report's person map it calculates
 * the kinship to the root person and turns each kept result into a BaseItemPrototype, from which
 * display items are created by index on demand. LoadItemsSource gathers the persons, adding
 * nickname entries when ShowAKA is on, and sorts them by last name. It then computes one or all
 * kinships per person. Finally it orders the prototypes either by civil degree, with the root
 * person and spouses first, or by sorted name position. GetDocumentColumns and RenderItem must
 * agree on the columns that ShowDeathDate and ShowCivilCanon select.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule;
using FTM.Reports;
using FTM.Reports.Utils;
using FTM.BaseWPF.Reports.Document;
using FTM.Themes;
using FTM.Shared;
using System.Threading;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.Reports;

namespace FTM.Workspace.Publish.Reports.Kinship
{
    public class KinshipSource : PersonsDataSource<KinshipReportContext>
    {
        /// <summary>
        /// One person with one of its kinships and both degrees. It is used only when sorting by
        /// kinship, before conversion to a prototype.
        /// </summary>
        private class PersonKinshipInfo
        {
            public IPerson Person { get; set; }
            public IKinship Kinship { get; set; }
            public int Civil { get; set; }
            public int Canon { get; set; }

            /// <summary>
            /// Orders by the kinship text after ToProper, then by last name, then by birth date.
            /// Returns 0 only when all three tie.
            /// </summary>
            internal static int CompareKinshipsByKinshipName (PersonKinshipInfo x, PersonKinshipInfo y, ReportComparerUtil.INamesCache namesCache)
            {
                string lowerCaseRelationshipX = x.Kinship.ToString ().ToProper ();
                string lowerCaseRelationshipY = y.Kinship.ToString().ToProper();

                int result = lowerCaseRelationshipX.CompareTo (lowerCaseRelationshipY);
                if (0 == result)
                    result = ReportComparerUtil.CompareLastNameAlphabetically(x.Person, y.Person, namesCache);
                if (0 == result)
                    result = ReportComparerUtil.CompareBirthDates (x.Person.Birth, y.Person.Birth);
                return result;
            }

            /// <summary>
            /// Compares reduced roles first. When they tie for two different persons, a shared
            /// Father or Mother role keeps the tie so such parents are not split by name; any other
            /// tie falls back to CompareKinshipsByKinshipName. The same person with equal roles
            /// stays 0.
            /// </summary>
            internal static int CompareKinshipsByRole (PersonKinshipInfo x, PersonKinshipInfo y, ReportComparerUtil.INamesCache namesCache)
            {
                var one = KinshipRoleReducer.Reduce (x.Kinship.Role, x.Kinship);
                var two = KinshipRoleReducer.Reduce (y.Kinship.Role, y.Kinship);

                int result = one.CompareTo (two);

                if (0 == result && x.Person.ID != y.Person.ID)
                {
                    // If the two kinships are the same except for the parent gender
                    // (instead of e.g. Father/Mother I'd like to show both parents)
                    if ((one == ReducedKinshipRole.Father && two == ReducedKinshipRole.Father) ||
                         one == ReducedKinshipRole.Mother && two == ReducedKinshipRole.Mother)
                        result = 0;
                    else
                        result = CompareKinshipsByKinshipName (x, y, namesCache);
                }

                return result;
            }

            internal BaseItemPrototype CreatePrototype()
            {
                return new BaseItemPrototype (Kinship, Person, Civil, Canon);
            }
        }

        private IKinshipManager     _kinshipManager;

        /// <summary>
        /// Null until LoadItemsSource runs, which is why ItemsCountImpl reports 0 before then.
        /// </summary>
        private List<BaseItemPrototype> _prototypes;

        protected override int ItemsCountImpl
        {
            get => _prototypes?.Count ?? 0;
        }

        /// <summary>
        /// Creates a fresh item from the prototype on each call, so idx must be below
        /// ItemsCountImpl.
        /// </summary>
        protected override ReportDataItem CreateItemAtIndexImpl (int idx)
        {
            return _prototypes [idx].CreateDataItem (idx, Context);
        }

        public KinshipSource (KinshipReportContext ctx, IDataService db)
          : base (ctx, db.People)
        {
            _kinshipManager = db.Kinship;

            // Add header info
            AddTableHeader (KinshipDataItem.HEADER, "KinshipReportHeader");
        }

        protected override void LoadItemsSource (object src, CancellationToken token)
        {
            // PersonsMap is read only after the base load has run.
            base.LoadItemsSource (src, token);

            // Replaced on every load, so a rebuild drops the previous rows.
            _prototypes = new List<BaseItemPrototype> ();

            IPerson rootPerson = Context.RootPerson;

            // Enumerate all persons (with AKA if necessary)
            var personList = new List<IPerson> ();
            foreach (var kv in PersonsMap)
            {
                token.ThrowIfCancellationRequested ();

                var p = kv.Value;
                personList.Add (p);

                if (Context.ShowAKA)
                {
                    var fact = p.Facts.GetPreferred (FactTypeID.Nickname);
                    if (null != fact)
                    {
                        // The nickname entry is a separate Person sharing the original ID, so it
                        // gets its own row and kinship. Its name is built from the family and
                        // given names in parentheses together with the fact's text.
                        IPerson aka_person = new Person (new PersonData () {
                            ID = p.ID,
                            Name = new PersonName(" (" + p.Name.FamilyName + ", " + p.Name.GivenName + ")", fact.Text, string.Empty),
                            Sex = p.Sex,
                        }) {
                            IsDead = p.IsDead
                        };
                        personList.Add (aka_person);
                    }
                }
            }

            // Sort them by full last name
            ReportComparerUtil.NamesCache namesCache = new ReportComparerUtil.NamesCache();
            // The same names cache is reused by the comparers later in this method.
            personList.Sort ((IPerson p1, IPerson p2) => ReportComparerUtil.CompareLastNameAlphabetically(p1, p2, namesCache));

            // Calculate kinships
            var kinshipMap = new SortedDictionary<int, List<PersonKinshipInfo>> ();
            // Keyed by position in the sorted list so the unsorted branch can replay rows in name
            // order. kinshipMap, by contrast, is keyed by civil degree, and being a
            // SortedDictionary it yields keys in ascending order.
            var differentSortMap = new Dictionary<int, List<BaseItemPrototype>> (); // personList index -> prototypes
            int personIndex = -1;
            foreach (var p in personList)
            {
                personIndex++;
                token.ThrowIfCancellationRequested ();

                IKinship[] kinships;
                if (!Context.ShowMultiple)
                {
                    // With ShowMultiple off, exactly one kinship is used per person.
                    IKinship kinship = _kinshipManager.CalculateKinship (rootPerson.ID, p.ID);
                    kinships = new IKinship[] { kinship };
                }
                else
                {
                    kinships = _kinshipManager.CalculateKinships(rootPerson.ID, p.ID);
                }

                // A person with no kinship adds no row.
                if (0 == kinships.Length)
                    continue;

                foreach (var one in kinships)
                {
                    PersonKinshipInfo selectedPerson = null;
                    string role = one.Role;

                    // An empty role is kept only when ShowUnrelatedIndividuals is on; any
                    // non-empty role is always kept.
                    if (("" == role && Context.ShowUnrelatedIndividuals) || "" != role)
                    {
                        int civil = _kinshipManager.GetCivilDegree (one);
                        int canon = _kinshipManager.GetCanonDegree (one);

                        List<PersonKinshipInfo> kinshipList;

                        if (Context.SortByKinship)
                        {
                            selectedPerson = new PersonKinshipInfo () { Canon = canon, Civil = civil, Kinship = one, Person = p };

                            lock (kinshipMap)
                            {
                                if (!kinshipMap.TryGetValue (civil, out kinshipList))
                                {
                                    kinshipList = new List<PersonKinshipInfo> ();
                                    kinshipMap [civil] = kinshipList;
                                }
                                kinshipList.Add (selectedPerson);
                            }
                        }
                        else
                        {
                            var prototype = new BaseItemPrototype (one, p, civil, canon);

                            lock (differentSortMap)
                            {
                                // Record the selected person in prototype map
                                List<BaseItemPrototype> prototypes;
                                if (!differentSortMap.TryGetValue (personIndex, out prototypes))
                                {
                                    prototypes = new List<BaseItemPrototype> ();
                                    differentSortMap [personIndex] = prototypes;
                                }
                                prototypes.Add (prototype);
                            }
                        }
                    }
                }
            }

            // Iterate over the sorted kinships and convert to prototypes

            if (Context.SortByKinship)
            {
                // First immediate kin, then parents
                List<PersonKinshipInfo> personKinships;
                // Degree 0 entries count as immediate kin. The root person and any spouses found
                // there are pulled out to lead the list.
                if (0 < kinshipMap.Count)
                {
                    if (kinshipMap.TryGetValue (0, out personKinships))
                    {
                        // FindPerson returns null if the root is absent. Remove then finds
                        // nothing, and the null check below skips adding it.
                        PersonKinshipInfo rootKinship = FindPerson (personKinships, rootPerson.ID);
                        List<PersonKinshipInfo> rootPersonSpouses = FindSpousesForPerson (personKinships, rootPerson.GetRelationships (false), rootPerson);

                        // Remove the specific person AND spouses from Immediate Kin
                        kinshipMap[ 0 ].Remove (rootKinship);
                        foreach (var item in rootPersonSpouses)
                            personKinships.Remove (item);

                        // Sort the rest of the kinships...
                        personKinships.Sort ((PersonKinshipInfo p1, PersonKinshipInfo p2) => PersonKinshipInfo.CompareKinshipsByKinshipName (p1, p2, namesCache));

                        // ...and add the specific Person and spouses in order
                        if (null != rootKinship)
                            _prototypes.Add (rootKinship.CreatePrototype ());
                        foreach (var p in rootPersonSpouses)
                            _prototypes.Add (p.CreatePrototype ());
                    }
                }

                // Add the rest of the kinships, with Parents going first
                var sortedKeys = kinshipMap.Keys;
                // Keys come in ascending order and only positive ones are added here, so lower
                // civil degrees come first. Example: keys 0, 1 and 2 give root and spouses, then
                // degree 1, then degree 2, then the rest of degree 0.
                foreach (var key in sortedKeys)
                {
                    if (0 < key)
                    {
                        kinshipMap[ key ].Sort ((PersonKinshipInfo p1, PersonKinshipInfo p2) => PersonKinshipInfo.CompareKinshipsByRole (p1, p2, namesCache));
                        foreach (var value in kinshipMap[ key ])
                            _prototypes.Add (value.CreatePrototype ());
                    }
                }

                // Finally, add Immediate Kin
                if (kinshipMap.TryGetValue (0, out personKinships))
                {
                    foreach (var value in personKinships)
                        _prototypes.Add (value.CreatePrototype ());
                }
            }
            else
            {
                // Add prototypes in the canonical order
                for (int i = 0; i < personList.Count; i++)
                {
                    // Walks positions in name order, so rows follow the last-name sort and each
                    // person's kinships stay together in calculation order.
                    List<BaseItemPrototype> prototypes;
                    if (differentSortMap.TryGetValue (i, out prototypes))
                    {
                        _prototypes.AddRange (prototypes);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first entry with the ID, or null for a null list or no match. Nickname rows
        /// or multiple kinships can share an ID, and only the first such entry is found.
        /// </summary>
        private static PersonKinshipInfo FindPerson (IList<PersonKinshipInfo> list, PersonID personId)
        {
            if (null == list)
                return null;

            return list.FirstOrDefault (info => info.Person.ID == personId);
        }

        /// <summary>
        /// Collects the list entries of each spouse of person, in relationship order. Relationships
        /// without a spouse, or spouses missing from list, add nothing.
        /// </summary>
        private static List<PersonKinshipInfo> FindSpousesForPerson (List<PersonKinshipInfo> list, IList<IRelationship> relationships, IPerson person)
        {
            List<PersonKinshipInfo> result = new List<PersonKinshipInfo> ();
            foreach (var one in relationships)
            {
                IPerson spouse = ReportUtils.GetSpouse (person, one);
                if (null != spouse)
                {
                    PersonKinshipInfo info = FindPerson (list, spouse.ID);
                    if (null != info)
                        result.Add (info);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns three to six columns in the order RenderItem fills cells: Name, Birth, optional
        /// Death, Relationship, then optional Civil and Canon. The star weights differ per case;
        /// for example, death date alone uses 9, 6, 6, 10.
        /// </summary>
        protected override HeaderInfo[] GetDocumentColumns(IContentRendererProvider provider)
        {
            bool showDeath = Context.ShowDeathDate;
            bool showCivCan = Context.ShowCivilCanon;

            if (!showCivCan && showDeath)
            {
                return new[] {
                    new HeaderInfo ("Name".Get(), TableColumnWidth.FromStar(9)),
                    new HeaderInfo (GlobalStrings.BirthDate, TableColumnWidth.FromStar(6)),
                    new HeaderInfo (GlobalStrings.DeathDate, TableColumnWidth.FromStar(6)),
                    new HeaderInfo ("Relationship".Get(), TableColumnWidth.FromStar(10))
                };
            }
            else if (showCivCan && !showDeath)
            {
                return new[] {
                    new HeaderInfo ("Name".Get(), TableColumnWidth.FromStar(12)),
                    new HeaderInfo (GlobalStrings.BirthDate, TableColumnWidth.FromStar(8)),
                    new HeaderInfo ("Relationship".Get(), TableColumnWidth.FromStar(10)),
                    new HeaderInfo ("Civil".Get(), TableColumnWidth.FromStar(6)),
                    new HeaderInfo ("Canon".Get(), TableColumnWidth.FromStar(7))
                };
            }
            else if (showCivCan && showDeath)
            {
                return new[] {
                    new HeaderInfo ("Name".Get(), TableColumnWidth.FromStar(12)),
                    new HeaderInfo (GlobalStrings.BirthDate, TableColumnWidth.FromStar(9)),
                    new HeaderInfo (GlobalStrings.DeathDate, TableColumnWidth.FromStar(9)),
                    new HeaderInfo ("Relationship".Get(), TableColumnWidth.FromStar(10)),
                    new HeaderInfo ("Civil".Get(), TableColumnWidth.FromStar(6)),
                    new HeaderInfo ("Canon".Get(), TableColumnWidth.FromStar(7))
                 };
            }
            else
            {
                return new[] {
                    new HeaderInfo ("Name".Get(), TableColumnWidth.FromStar(9)),
                    new HeaderInfo (GlobalStrings.BirthDate, TableColumnWidth.FromStar(5)),
                    new HeaderInfo ("Relationship".Get(), TableColumnWidth.FromStar(10))
                };
            }
        }

        /// <summary>
        /// Reports the person of every prototype with a null paragraph, including repeats from
        /// multiple kinships or nickname rows. Returns true even before anything is loaded.
        /// </summary>
        internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
        {
            if (null != _prototypes)
            {
                foreach (var one in _prototypes)
                {
                    brrc.ProcessPersonIndex(null, one.Person.ID);
                }
            }

            return true;
        }

        /// <summary>
        /// Items that are not KinshipDataItem return before a row is taken, so they add nothing.
        /// </summary>
        protected override void RenderItem(ReportDataItem item, TableRowProvider rowProvider, IDocumentRenderContext renderContext)
        {
            KinshipDataItem kinshipItem = item as KinshipDataItem;
            if (null == kinshipItem)
                return;

            bool showDeath = Context.ShowDeathDate;
            bool showCivCan = Context.ShowCivilCanon;

            // Add row
            ITableRow row = rowProvider.GetNewRow ();
            // cellIndex advances once per filled cell, so the optional columns shift later cells
            // exactly as GetDocumentColumns lays them out.
            int cellIndex = 0;

            // Name
            using (IParagraph p = row.CellAtIndex (cellIndex++).AddParagraph ())
            {
                p.AddStyledText (kinshipItem.Name, STYLE_ID_PERSON_NAME_BASE);

                // The name paragraph is registered with the person index only when the render
                // context supports it.
                if (renderContext is IBaseReportRenderContext brrc)
                {
                    brrc.ProcessPersonIndex(p, kinshipItem.PersonID);
                }
            }

            // Birth
            using (IParagraph p = row.CellAtIndex (cellIndex++).AddParagraph ())
            {
                p.AddStyledText (kinshipItem.Birthday, STYLE_ID_DATE);
            }
            if (showDeath)
            {
                using (var p = row.CellAtIndex (cellIndex++).AddParagraph ())
                    p.AddStyledText (kinshipItem.Death, STYLE_ID_DATE);
            }

            using (var p = row.CellAtIndex (cellIndex++).AddParagraph ())
                p.AddStyledText (kinshipItem.Relationship);

            if (showCivCan)
            {
                using (var p = row.CellAtIndex (cellIndex++).AddParagraph ())
                    p.AddStyledText (kinshipItem.Civil);
                using (var p = row.CellAtIndex (cellIndex++).AddParagraph ())
                    p.AddStyledText (kinshipItem.Canon);
            }
        }
    }
}
