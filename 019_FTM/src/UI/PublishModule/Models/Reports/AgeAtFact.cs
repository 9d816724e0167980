/*
 * Builds the XML rows for two publish reports and defines the containers that a descendant-style
 * report fills. FamilyViewReportDocument takes the root person from the report options. It writes,
 * in a fixed order, a four-generation ancestor block, a couple block and one row per child.
 * UnDocumentedFactsReportDocument asks the fact manager for facts about the selected people and
 * writes one row per returned fact. Both write through the inherited xmlWriter, and each
 * element-opening helper pairs WriteStartElement with WriteEndElement so the output stays nested.
 * SpouseRelationshipData and ParentChildInfo derive from IndexableData, which records the people
 * an entry refers to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Writes the family view report for a single root person and, optionally, one chosen couple
    /// relationship of that person.
    /// </summary>
    public sealed class FamilyViewReportDocument : BaseReportDocument
    {
        #region Construction
        public FamilyViewReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
          : base(reportOptions, dbManager)
        {
            this.reportName = "FamilyViewReport";
        }
        #endregion Construction


        #region Private helpers
        /// <summary>
        /// The as-cast yields null when the options are not FamilyViewReportOptions. WriteParents
        /// and WriteChildren dereference this property without a check, so this report needs
        /// options of that type.
        /// </summary>
        private PublishModule.Models.ReportOptions.FamilyViewReportOptions FVRO
        {
            get
            {
                return this.reportOptions as Models.ReportOptions.FamilyViewReportOptions;
            }
        }

        /// <summary>
        /// The three sections are written one after another in this order, so the pedigree block
        /// always comes first, then the couple block, then the child rows.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            IPerson root = this.reportOptions.RootPerson;

            // get the basic info about the person of interest, the root of the pedigree
            // this is used to create the little box on the left for this person.
            WritePedigree(root);

            // Next, write information about the relationship with the reference spouse (FVRO.RelationshipID)
            // This is used to create the box that states HUSBAND | WIFE | MARRIAGE INFO
            WriteParents(root);

            // next, write the info of the children of this relationship. Ordering of the children in output is done
            // by getting the children of the relationship in output and then adding extra children from blended families
            WriteChildren(root);
        }

        /// <summary>
        /// This is used to create the little box on the left. Here we make up to 4 generations worth of information,
        /// the subject person, their parents, grandparents and great-grandparents.Here we expect the format of
        /// each tag to be {base}{id|name|lifespan} 
        /// </summary>
        /// <param name="person"></param>
        private void WritePedigree(IPerson person)
        {
            // Only the slots that are reached get written. When someone has no preferred parents,
            // all slots above that person are left out entirely. A missing father or mother inside
            // an existing relationship still gets a blank slot through WritePedigreeNode(null,
            // ...). For example, a root with no preferred parents yields only the colPerson tags.
            xmlWriter.WriteStartElement("tabPedigree");
            WritePedigreeNode(person, "colPerson");       // subject person id, name, lifespan

            // Primary always fills the father-side column and Secondary the mother-side column,
            // whatever the sex stored on those people.
            IRelationship source = person.GetPreferredParents();
            if (source != null)
            {
                WritePedigreeNode(source.Primary, "colFather");
                if (source.Primary != null)
                {
                    // Grandparent numbers run 1 for the paternal side and 2 for the maternal side.
                    // Great-grandparent numbers 1 to 4 run father's father, father's mother,
                    // mother's father, mother's mother.
                    IRelationship relationship = source.Primary.GetPreferredParents();
                    if (relationship != null)
                    {
                        WritePedigreeNode(relationship.Primary, "colGFather1");
                        if (relationship.Primary != null)
                        {
                            IRelationship relationshipI = relationship.Primary.GetPreferredParents();
                            if (relationshipI != null)
                            {
                                WritePedigreeNode(relationshipI.Primary, "colGGFather1");
                                WritePedigreeNode(relationshipI.Secondary, "colGGMother1");
                            }
                        }

                        // The grandmother is written after her husband's parents, so element order
                        // inside tabPedigree follows this depth-first walk rather than the column
                        // numbers.
                        WritePedigreeNode(relationship.Secondary, "colGMother1");

                        if (relationship.Secondary != null)
                        {
                            IRelationship relationshipI = relationship.Secondary.GetPreferredParents();
                            if (relationshipI != null)
                            {
                                WritePedigreeNode(relationshipI.Primary, "colGGFather2");
                                WritePedigreeNode(relationshipI.Secondary, "colGGMother2");
                            }
                        }
                    }
                }

                WritePedigreeNode(source.Secondary, "colMother");

                if (source.Secondary != null)
                {
                    IRelationship relationship = source.Secondary.GetPreferredParents();
                    if (relationship != null)
                    {
                        WritePedigreeNode(relationship.Primary, "colGFather2");
                        if (relationship.Primary != null)
                        {
                            IRelationship relationshipI = relationship.Primary.GetPreferredParents();
                            if (relationshipI != null)
                            {
                                WritePedigreeNode(relationshipI.Primary, "colGGFather3");
                                WritePedigreeNode(relationshipI.Secondary, "colGGMother3");
                            }
                        }

                        WritePedigreeNode(relationship.Secondary, "colGMother2");

                        if (relationship.Secondary != null)
                        {
                            IRelationship relationshipI = relationship.Secondary.GetPreferredParents();
                            if (relationshipI != null)
                            {
                                WritePedigreeNode(relationshipI.Primary, "colGGFather4");
                                WritePedigreeNode(relationshipI.Secondary, "colGGMother4");
                            }
                        }
                    }
                }
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Always emits the three elements ID, Name and Lifespan under the given prefix, so every
        /// slot that is reached has the same shape. A null person gets PersonID.None and empty
        /// text, not the unknown-spouse label used by WriteParent.
        /// </summary>
        private void WritePedigreeNode(IPerson person, string tagBase)
        {
            if(person != null)
            {
                ReportUtils.WriteElement(xmlWriter, tagBase + "ID", person.ID.ToString());
                ReportUtils.WriteElement(xmlWriter, tagBase + "Name", person.Name.ToString());
                // The lifespan text comes from the person's own "ls" format.
                ReportUtils.WriteElement(xmlWriter, tagBase + "Lifespan", person.ToString("ls"));
            }
            else
            {
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "ID", PersonID.None.ToString());
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "Name", string.Empty);
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "Lifespan", string.Empty);
            }
        }

        /// <summary>
        /// This is used to create the box that states HUSBAND | WIFE | MARRIAGE INFO
        /// Show Husband/Wife information and Marriage date,place. If only one parent is available, the
        /// relationship will be null.
        /// </summary>
        /// <param name="person"></param>
        private void WriteParents(IPerson person)
        {
            // Picks the couple to show. The relationship object on the options is used first.
            // Failing that, RelationshipID is looked up among the person's relationships. With
            // neither, the person is shown alone.
            xmlWriter.WriteStartElement("tabParents");

            IRelationship relationship = this.FVRO.Relationship;

            // RelationshipID.None means no reference spouse was chosen, so no lookup is tried.
            if (relationship == null && this.FVRO.RelationshipID != RelationshipID.None)
            {
                relationship = person.GetRelationship(FVRO.RelationshipID);
            }

            if (relationship != null)
            {
                // Primary always goes to the husband column and Secondary to the wife column. A
                // missing partner is written by WriteParent with the unknown-spouse label.
                WriteParent(relationship.Primary, "colHusband");
                WriteParent(relationship.Secondary, "colWife");
                // Only the preferred marriage fact is shown. When there is none, the element is
                // still written empty so the couple block keeps a fixed set of tags.
                IFact marriageFact = relationship.Facts.GetPreferred(FactTypeID.Marriage);

                if (marriageFact != null)
                {
                    ReportUtils.WriteElement(this.xmlWriter, "colMarriageDatePlace", marriageFact.ToString());
                }
                else
                {
                    ReportUtils.WriteElement(this.xmlWriter, "colMarriageDatePlace", string.Empty);
                }
            }
            else
            {
                // With no relationship, a male root fills the husband slot and any other sex value
                // fills the wife slot. The opposite slot gets the unknown-spouse placeholder. For
                // example, a female root gives colWife as the root and colHusband as the
                // unknown-spouse label.
                WriteParent(person, person.Sex == Sex.Male ? "colHusband" : "colWife");
                WriteParent(null, person.Sex == Sex.Male ? "colWife" : "colHusband");
                ReportUtils.WriteElement(this.xmlWriter, "colMarriageDatePlace", string.Empty);
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Always writes six elements under the prefix: ID, Name, BirthDate, BirthPlace, DeathDate
        /// and DeathPlace. Any missing fact, date or place becomes an empty string, so the tag set
        /// never varies.
        /// </summary>
        private void WriteParent(IPerson person, string tagBase)
        {
            if (person != null)
            {
   
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "ID", person.ID.ToString());
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "Name", person.Name.ToString());

                // The birth fact and each of its parts are checked separately, because a person
                // may have a birth fact with only a date or only a place.
                if (person.Birth != null)
                {
                    if (person.Birth.Date != null)
                    {
                        ReportUtils.WriteElement(this.xmlWriter, tagBase + "BirthDate", person.Birth.Date.ToString());
                    }
                    else
                    {
                        ReportUtils.WriteElement(this.xmlWriter, tagBase + "BirthDate", string.Empty);
                    }

                    if (person.Birth.Place != null)
                    {
                        ReportUtils.WriteElement(this.xmlWriter, tagBase + "BirthPlace", person.Birth.Place.ToString());

                    }
                    else
                    {
                        ReportUtils.WriteElement(this.xmlWriter, tagBase + "BirthPlace", string.Empty);
                    }
                }
                else
                {
                    ReportUtils.WriteElement(this.xmlWriter, tagBase + "BirthDate", string.Empty);
                    ReportUtils.WriteElement(this.xmlWriter, tagBase + "BirthPlace", string.Empty);
                }

                // Death is handled the same way as birth, each part falling back to an empty
                // element.
                if (person.Death != null)
                {
                    if (person.Death.Date != null)
                    {
                        ReportUtils.WriteElement(this.xmlWriter, tagBase + "DeathDate", person.Death.Date.ToString());
                    }
                    else
                    {
                        ReportUtils.WriteElement(this.xmlWriter, tagBase + "DeathDate", string.Empty);
                    }

                    if (person.Death.Place != null)
                    {
                        ReportUtils.WriteElement(this.xmlWriter, tagBase + "DeathPlace", person.Death.Place.ToString());
                    }
                    else
                    {
                        ReportUtils.WriteElement(this.xmlWriter, tagBase + "DeathPlace", string.Empty);
                    }
                }
                else
                {
                    ReportUtils.WriteElement(this.xmlWriter, tagBase + "DeathDate", string.Empty);
                    ReportUtils.WriteElement(this.xmlWriter, tagBase + "DeathPlace", string.Empty);
                }
            }
            else
            {
                // A null person is written as a placeholder spouse: ID PersonID.None, the
                // unknown-spouse label as the name, and empty dates and places.
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "ID", PersonID.None.ToString());
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "Name", GlobalStrings.UnknownSpouseLabel);
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "BirthDate", string.Empty);
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "BirthPlace", string.Empty);
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "DeathDate", string.Empty);
                ReportUtils.WriteElement(this.xmlWriter, tagBase + "DeathPlace", string.Empty);
            }
        }
        
        /// <summary>
        /// Information of children. Start with the children of the relationship (FVRO.RelationshipID)
        /// and then add extra children from blended families.
        /// </summary>
        /// <param name="person"></param>
        private void WriteChildren(IPerson person)
        {
            // Resolves the couple in the same way as WriteParents, so the child rows belong to the
            // couple shown in tabParents. Both copies of this lookup have to change together.
            IRelationship currentRelationship = this.FVRO.Relationship;

            if (currentRelationship == null && this.FVRO.RelationshipID != RelationshipID.None)
            {
                currentRelationship = person.GetRelationship(this.FVRO.RelationshipID);
            }

            // Each entry pairs a child with its blend label, written as colChildBlend. "Couple"
            // marks children of the shown relationship. "Father" or "Mother" marks children who
            // come only through that side.
            var people = new List<Tuple<IPerson, string>>();

            if (currentRelationship != null)
            {
                foreach (IChild child in currentRelationship.GetChildren(true))
                {
                    people.Add(new Tuple<IPerson, string>(child.Person, "Couple"));
                }

                // Blended children are the children of every other relationship of each partner,
                // labelled by the side they come through.
                if (this.FVRO.ShowBlendedFamilies)
                {
                    if (currentRelationship.Primary != null)
                    {
                        foreach (IRelationship r in currentRelationship.Primary.GetRelationships(false))
                        {
                            // The shown relationship is skipped by ID so its children are not
                            // added a second time under a partner's label.
                            if (r.ID != currentRelationship.ID)
                            {
                                foreach (IChild child in r.GetChildren(true))
                                {
                                    people.Add(new Tuple<IPerson, string>(child.Person, "Father"));
                                }
                            }
                        }
                    }

                    if (currentRelationship.Secondary != null)
                    {
                        foreach (IRelationship r in currentRelationship.Secondary.GetRelationships(false))
                        {
                            if (r.ID != currentRelationship.ID)
                            {
                                foreach (IChild child in r.GetChildren(true))
                                {
                                    people.Add(new Tuple<IPerson, string>(child.Person, "Mother"));
                                }
                            }
                        }
                    }

                    // now sort the children by birthdate
                    people.Sort((i1, i2) =>
                    {
                        // Sorting by birth happens only when blended families are shown. Otherwise
                        // the couple's children keep the order GetChildren returned. List.Sort is
                        // not stable, so children whose births compare equal may swap places.
                        FactDateComparer comparer = new FactDateComparer();
                        return comparer.Compare(i1.Item1.Birth, i2.Item1.Birth);
                    });
                }
            }
            else
            {
                // just make a list of all the parents relationships and children
                foreach (IRelationship r in person.GetRelationships(false))
                {
                    // Without a couple, every child of every relationship of the root is listed,
                    // unsorted. The label comes from the root's sex: "Father" for male, "Mother"
                    // for anything else.
                    foreach (IChild child in r.GetChildren(true))
                    {
                        string description = person.Sex == Sex.Male ? "Father" : "Mother";
                        people.Add(new Tuple<IPerson, string>(child.Person, description));
                    }
                }
            }

            // now actually iterate over the people collected above
            foreach (var item in people)
            {
                // Each collected entry becomes one tabChild element, in list order.
                this.WriteChild(item.Item1, item.Item2);
            }

            // finally, add any extra blanks
            for (int i = 0; i < this.FVRO.ExtraChildren; ++i)
            {
                // ExtraChildren adds that many blank child rows after the real ones. A value of
                // zero or less adds none.
                this.WriteChild(null, string.Empty);
            }
        }

        /// <summary>
        /// Writes one tabChild element with six columns. Birth and death each combine date and
        /// place into one cell, putting a newline between them only when both exist. Date text D
        /// with place P gives "D\nP", and place P alone gives just "P".
        /// </summary>
        private void WriteChild(IPerson person, string blend)
        {
            this.xmlWriter.WriteStartElement("tabChild");

            if (person != null)
            {
                ReportUtils.WriteElement(this.xmlWriter, "colChildID", person.ID.ToString());
                ReportUtils.WriteElement(this.xmlWriter, "colChildBlend", blend);
                ReportUtils.WriteElement(this.xmlWriter, "colChildName", person.Name.ToString());
                ReportUtils.WriteElement(this.xmlWriter, "colChildSex", SexFormatInfo.Format("A", person.Sex));

                string birthInfo = string.Empty;
                string deathInfo = string.Empty;

                if (person.Birth != null)
                {
                    if (person.Birth.Date != null)
                    {
                        birthInfo += person.Birth.Date.ToString();
                    }

                    if (person.Birth.Place != null)
                    {
                        // The separator is added only when a date was already appended, so a
                        // place-only value has no leading newline.
                        if (!string.IsNullOrEmpty(birthInfo))
                        {
                            birthInfo += "\n";
                        }
                        birthInfo += person.Birth.Place.ToString();
                    }
                }

                if (person.Death != null)
                {
                    if (person.Death.Date != null)
                    {
                        deathInfo += person.Death.Date.ToString();
                    }

                    if (person.Death.Place != null)
                    {
                        if (!string.IsNullOrEmpty(deathInfo))
                        {
                            deathInfo += "\n";
                        }
                        deathInfo += person.Death.Place.ToString();
                    }
                }

                ReportUtils.WriteElement(this.xmlWriter, "colChildBirth", birthInfo);
                ReportUtils.WriteElement(this.xmlWriter, "colChildDeath", deathInfo);
            }
            else
            {
                // A blank row keeps all six columns, with PersonID.None as the ID, so the layout
                // matches a filled row.
                ReportUtils.WriteElement(this.xmlWriter, "colChildID", PersonID.None.ToString());
                ReportUtils.WriteElement(this.xmlWriter, "colChildBlend", string.Empty);
                ReportUtils.WriteElement(this.xmlWriter, "colChildName", string.Empty);
                ReportUtils.WriteElement(this.xmlWriter, "colChildSex", string.Empty);
                ReportUtils.WriteElement(this.xmlWriter, "colChildBirth", string.Empty);
                ReportUtils.WriteElement(this.xmlWriter, "colChildDeath", string.Empty);
            }

            this.xmlWriter.WriteEndElement();
        }
        #endregion Private helpers
    }
    /// <summary>
    /// Lists, for each selected person, the facts returned by the fact manager, one row per fact.
    /// </summary>
    public sealed class UnDocumentedFactsReportDocument : SelectedIndividualsReportDocument
    {
        /// <summary>
        /// Build an UnDocumentedFactsReport object
        /// </summary>
        /// <param name="reportOptions">Report options that will enable us to get the individuals available to be written into the reports</param>
        public UnDocumentedFactsReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
          : base(reportOptions, dbManager)
        {
            this.reportName = "UnDocumentedFactsReport";
        }

        /// <summary>
        /// Gets facts for every person in the options' lookup, then maps each returned person ID
        /// back through that lookup to write the row.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            try
            {
                // Cleanup is switched off for the whole run. The finally block switches it back
                // on, even after the early return or an exception.
                WeakEventManagerHelper.DisableCleanup(true);

                // This is a direct cast, so options of another type throw here, before the null
                // check below. That check covers only the two as-casts.
                var personDictionary = ((Models.ReportOptions.SelectedIndividualReportOptions)reportOptions).PersonLookup;
                IFtmFactManagerForReports ftmFactManager = this.dbManager.Facts as IFtmFactManagerForReports;
                var unDocOptions = reportOptions as FTM.UI.PublishModule.Models.ReportOptions.UnDocumentedFactsReportOptions;

                // check for null inputs
                if (ftmFactManager == null || unDocOptions == null)
                {
                    // Missing fact manager or options of the wrong type means no rows are written.
                    // The finally block still runs.
                    return;
                }

                var indList = personDictionary.Keys.ToList();
                bool showPrefered = unDocOptions.PreferredFactsOnly;
                // PreferredFactsOnly is passed through to the fact manager to limit which facts it
                // returns.
                var factList = ftmFactManager.GetPersonFactsForUnDocumentedFactsReport(indList, showPrefered);

                foreach (var singleFactPersonTuple in factList)
                {
                    IPerson individual = personDictionary[singleFactPersonTuple.Item1];
                    this.WriteFactData(individual, singleFactPersonTuple.Item2);
                }
            }
            finally
            {
                WeakEventManagerHelper.DisableCleanup(false);
            }
        }

        /// <summary>
        /// Writes fact data to the xml file.
        /// </summary>
        /// <param name="person"></param>
        private void WriteFactData(IPerson person, IFact fact)
        {
            if (person == null || fact == null)
            {
                return;
            }

            this.xmlWriter.WriteStartElement("tabSourceUsage");
            // These formatting options, built from default included items, are used only for the
            // colPerson text.
            PersonFormatInfo pfi = ReportUtils.PersonFormatInfoFactory(new Charting.Shared.Models.IncludedItemOptions());

            ReportUtils.WriteElement(this.xmlWriter, "colPersonID", person.ID.ToString());
            ReportUtils.WriteElement(this.xmlWriter, "colPerson", person.ToString("R", pfi));

            if (!fact.IsPrivate)
            {
                // The short label is preferred, and the full label is used when the short one is
                // null or empty.
                string type = String.IsNullOrEmpty(fact.Type.ShortLabel) ? fact.Type.Label : fact.Type.ShortLabel;
                string data;
                
                // for sorting order
                string tag = "0";

                // colFactDataSort groups rows as names "1", then the sex fact "2", then every
                // other fact under a key starting with "3".
                if (FactTypeID.Name == fact.Type.ID)
                {
                    if (ReportUtils.FactIsPreferredNameFact(person, fact))
                    {
                        // The preferred name fact shows the person's own formatted name instead of
                        // the fact text.
                        data = person.ToString("R");
                    }
                    else
                    {
                        if (!ReportUtils.FactIsPreferredNameFact(person, fact) && (ReportUtils.Privatize || fact.IsPrivate) && !person.IsDead)
                        {
                            // A non-preferred name of a living person, when privatizing, shows the
                            // family name followed by the private first-name resource. A family
                            // name "Smith" gives "Smith, " plus that resource. An empty family
                            // name leaves data empty.
                            data = person.Name.FamilyName;

                            if (!String.IsNullOrEmpty(data))
                            {
                                data = String.Format("{0}, {1}", data, PublishModule.Properties.Resources.PrivateFirstName);
                            }
                        }
                        else
                        {
                            // Otherwise the fact text is parsed as a PersonName and shown in the
                            // same "R" format as the preferred name.
                            data = new PersonName(fact.Text).ToString("R");
                        }
                    }

                    tag = "1";
                }
                else if (FactTypeID.Sex == fact.Type.ID && !ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Sex))
                {
                    // Only reached when the person's preferred sex fact is not private. Otherwise
                    // a sex fact falls through to the general branch and sorts under "3".
                    data = SexFormatInfo.Format(person.Sex);
                    tag = "2";
                }
                else
                {
                    data = fact.ToString();
                    tag = "3";    // so when sorting we don't hit null sdn and longform data
                    // A serial-day-number date puts its day number into the key. Any other date,
                    // or no date, uses the fact text. The fact ID is then appended. For example,
                    // serial day 100 and fact ID 7 give "31007".
                    tag += (fact.Date != null && fact.Date is SDNDate) ? ((SDNDate)fact.Date).SerialDayNumber.ToString() : data;
                    tag += fact.ID;
                }

                // Facts whose type carries the Relationship flag belong to a relationship. The
                // other partner's name is put in front of the text in parentheses, as in
                // "(partner) data". The unknown-spouse label stands in when that partner is
                // missing. If the person is neither partner, data is left as it was.
                if (0 < (fact.Type.Info & FactTypeInfo.Relationship))
                {
                    var relation = (fact as IOwned).Owner as IRelationship;

                    if (relation.Primary != null && relation.Primary.ID == person.ID)
                    {
                        if (relation.Secondary != null)
                        {
                            data = String.Format("({0}) {1}", relation.Secondary.Name.ToString(), data);
                        }
                        else
                        {
                            data = String.Format("({0}) {1}", GlobalStrings.UnknownSpouseLabel, data);
                        }
                    }
                    else if (relation.Secondary != null && relation.Secondary.ID == person.ID)
                    {
                        if (relation.Primary != null)
                        {
                            data = String.Format("({0}) {1}", relation.Primary.Name.ToString(), data);
                        }
                        else
                        {
                            data = String.Format("({0}) {1}", GlobalStrings.UnknownSpouseLabel, data);
                        }
                    }
                }

                // These four columns are written only for non-private facts.
                ReportUtils.WriteElement(this.xmlWriter, "colFactType", type);
                ReportUtils.WriteElement(this.xmlWriter, "colFactID", fact.ID.ToString());
                ReportUtils.WriteElement(this.xmlWriter, "colFactData", data);
                ReportUtils.WriteElement(this.xmlWriter, "colFactDataSort", tag);
            }
            // Closes the row opened above in both the private and non-private cases.
            this.xmlWriter.WriteEndElement();
        }
    }
    /// <summary>
    /// Per-person entry for a descendant report. It carries the descendant number and the person's
    /// spouse relationships.
    /// </summary>
    public sealed class DescendantReportData : GenealogyReportData
    {        
        /// <summary>
        /// Starts as an empty list. The setter can replace it, including with null.
        /// </summary>
        private IList<SpouseRelationshipData> spouseRelationships;

        public DescendantReportData()
        {
            this.spouseRelationships = new List<SpouseRelationshipData>();            
        }

        public string DescendantNumber { get; set; }

        /// <summary>
        /// Reading returns DescendantNumber, while writing forwards to the base property and leaves
        /// DescendantNumber unchanged. The number this getter reports must therefore be assigned
        /// through DescendantNumber.
        /// </summary>
        public override string GenealogicalNumberingSystemNumber
        {
            get
            {
                return this.DescendantNumber;
            }
            set
            {
                base.GenealogicalNumberingSystemNumber = value;
            }
        }

        public IList<SpouseRelationshipData> SpouseRelationships
        {
            get
            {
                return this.spouseRelationships;
            }
            set
            {
                this.spouseRelationships = value;
            }
        }
    }
    /// <summary>
    /// Groups the text about a couple with the entries for their children. It starts with empty
    /// text and an empty list, so callers can append without a null check.
    /// </summary>
    public sealed class ParentChildInfo : IndexableData
    {
        private string parentsPreliminaryInfo;
        private List<GenealogyReportData> childrenInfo;

        public ParentChildInfo()
        {
            this.parentsPreliminaryInfo = string.Empty;
            this.childrenInfo = new List<GenealogyReportData>();
        }

        public string ParentsPreliminaryInfo
        {
            get
            {
                return this.parentsPreliminaryInfo;
            }
            set
            {
                this.parentsPreliminaryInfo = value;
            }
        }

        public List<GenealogyReportData> ChildrenInfo
        {
            get
            {
                return this.childrenInfo;
            }
            set
            {
                this.childrenInfo = value;
            }
        }
    }
    /// <summary>
    /// Stores people and related information
    /// </summary>
    public sealed class SpouseRelationshipData : IndexableData
    {        
        /// <summary>
        /// Biography text for the spouse.
        /// </summary>
        public string Bio { get; set; }
        
        /// <summary>
        /// The couple and children block for this spouse relationship, holding the nested child
        /// entries.
        /// </summary>
        public ParentChildInfo ParentChildListInfo { get; set; }                
    }
    /// <summary>
    /// Base for report entries that must remember which people they mention. Each instance owns its
    /// own lookup table, created empty.
    /// </summary>
    public abstract class IndexableData
    {
        #region Private variables

        /// <summary>
        /// The person parents lookup table
        /// </summary>
        private readonly PersonLookupTable personLookupTable;

        #endregion Private variables

        #region Constructors

        protected IndexableData()
        {
            this.personLookupTable = new PersonLookupTable();
        }

        #endregion Constructors

        /// <summary>
        /// Null people are rejected with false. Otherwise the result is whatever TryAdd reports for
        /// adding this person under its ID.
        /// </summary>
        public bool AddPersonId(IPerson person)
        {
            if (person == null)
            {
                return false;
            }

            return this.personLookupTable.TryAdd(person.ID, person);
        }

        /// <summary>
        /// The ID list text is exactly the lookup table's ToString output, so its format is defined
        /// by PersonLookupTable.
        /// </summary>
        public string PersonIds
        {
            get
            {
                return this.personLookupTable.ToString();
            }
        }
    }
}
