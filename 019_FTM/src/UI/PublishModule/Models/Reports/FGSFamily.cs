/*
 * Builds the data model for a family group sheet report. The constructor picks one relationship of
 * the root person from the report options, fills a husband slot and a wife slot, and builds a
 * numbered child list. GenerateData then formats each person's facts into RTF, collects their
 * notes per person and numbers every cited source. Construction must come first, because it fixes
 * the relationship, the children and the fact-type lookup that all later formatting reads.
 * Footnote numbers come from a citation's position in an ordered dictionary that fills as facts
 * are formatted, so the order of formatting sets the numbering. The instance serves as its own
 * report data source.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;
using System;
using FTM.Data;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class FGSFamily : IReportBindable
    {
        #region Private variables

        /// <summary>
        /// Key into the font options' text options dictionary, used only when formatting the source
        /// list entries. If the key is absent, TryGetValue leaves the options null and that null is
        /// passed on to the formatting call.
        /// </summary>
        private const int SourcesTextOptionsKey = 16;

        readonly private IPerson rootPerson;
        /// <summary>
        /// Optional. When set, it steers which of the root person's relationships is used; when
        /// null or unmatched, the preferred relationship is used instead.
        /// </summary>
        readonly private IPerson selectedSpouse;
        /// <summary>
        /// The husband slot always holds the relationship's Primary person and the wife slot its
        /// Secondary person, whatever their sex. Both slots are created even when there is no
        /// relationship, so Person may stay null.
        /// </summary>
        readonly private FGSSpouse husband;
        readonly private FGSSpouse wife;
        /// <summary>
        /// Child rows in display order. The list is returned live by Children, and blank extra rows
        /// have a null Person.
        /// </summary>
        readonly private List<FGSChild> children;
        /// <summary>
        /// One note list per person, created on that person's first note. NotesToList flattens it
        /// for the report.
        /// </summary>
        readonly private Dictionary<IPerson, List<FGSNote>> notesLookup;
        readonly private FamilyGroupSheetReportOptions reportOptions;
        /// <summary>
        /// Include options per fact type. The constructor guarantees a Name entry, which many
        /// methods index directly without checking.
        /// </summary>
        readonly private Dictionary<FactTypeID, IncludedItemOptions> includedItemsLookup;
        /// <summary>
        /// Keys are ICitation objects and values are the List&lt;IFact&gt; that cite them.
        /// Insertion order gives each source its 1-based footnote number and its place in the
        /// Sources list.
        /// </summary>
        readonly private OrderedDictionary citationLookup;
        readonly private List<BaseReportSource> sources;
        readonly private IMedia familyPic;
        /// <summary>
        /// Not readonly because InitParentsAndKids assigns it after construction has begun.
        /// </summary>
        private IRelationship selectedRelationship;
        private readonly IDataService dbManager;

        #endregion

        #region Constructor and Initialization

        /// <summary>
        /// reportOptions must be stored before InitParentsAndKids runs, because that method reads
        /// the blended-family and extra-children settings from it. The fact-type lookup is filled
        /// afterwards, and InitParentsAndKids does not read it.
        /// </summary>
        public FGSFamily(FamilyGroupSheetReportOptions reportOptions, IDataService dbManager)
        {
            this.dbManager = dbManager;
            //Get the person and spouse objects
            this.rootPerson = reportOptions.RootPerson;
            this.selectedSpouse = reportOptions.Spouse;

            //Init Kids and Spouses
            this.husband = new FGSSpouse();
            this.wife = new FGSSpouse();
            this.children = new List<FGSChild>();

            //Populate the Items to include look up dictionary
            this.reportOptions = reportOptions;
            this.includedItemsLookup = new Dictionary<FactTypeID, IncludedItemOptions>();
            this.citationLookup = new OrderedDictionary();
            this.notesLookup = new Dictionary<IPerson, List<FGSNote>>();
            this.sources = new List<BaseReportSource>();

            //Init family data
            InitParentsAndKids();

            //add items in the items to include list from the options object
            foreach (IncludedItemOptions iio in this.reportOptions.ItemsToIncludeOptions.IncludedItemsList)
            {
                // Dictionary.Add throws if the options list holds the same FactTypeID twice.
                this.includedItemsLookup.Add(iio.FactTypeID, iio);
            }
            //make sure to include a name by default if none is set (this also means all reports don't need to specifically add it)
            if (!this.includedItemsLookup.ContainsKey(FactTypeID.Name))
            {
                // Fallback Name options with "G" for both format strings, so the direct Name
                // lookups elsewhere always find an entry.
                IncludedItemOptions nameFormatOptions = new IncludedItemOptions();
                nameFormatOptions.FactTypeID = FactTypeID.Name;
                nameFormatOptions.FactFormatString = "G";
                nameFormatOptions.NameFormatString = "G";
                this.includedItemsLookup.Add(FactTypeID.Name, nameFormatOptions);
            }

            //get the family pic
            this.familyPic = reportOptions.FamilyPicture;
        }

        /// <summary>
        /// Resolves the relationship and fills the spouse slots and the child list, numbering
        /// children from 1 through own children, then blended children, then blank extras. Does
        /// nothing when there is no root person.
        /// </summary>
        private void InitParentsAndKids()
        {
            if (this.rootPerson != null)
            {
                //now populate the family selecting the right relationship
                if (this.selectedSpouse != null)
                {
                    // The cast requires the root person to be an FtmPerson and throws otherwise.
                    // The first sorted relationship with the selected spouse on either side wins.
                    foreach (IRelationship rel in ((FtmPerson)this.rootPerson).GetSortedRelationships())
                    {
                        if ((rel.Primary != null && rel.Primary.ID == this.selectedSpouse.ID) || (rel.Secondary != null && rel.Secondary.ID == this.selectedSpouse.ID))
                        {
                            this.selectedRelationship = rel;
                            break;
                        }
                    }
                }
                // Reached when no spouse was selected or no relationship matched; the preferred
                // relationship may itself be null.
                if (this.selectedRelationship == null)
                {
                    this.selectedRelationship = this.rootPerson.GetPreferredRelationship();
                }

                // Shared counter that keeps numbering continuous across the relationship's
                // children, blended children and extra rows.
                int order = 1;
                if (this.selectedRelationship != null)
                {
                    this.husband.Person = this.selectedRelationship.Primary;
                    this.wife.Person = this.selectedRelationship.Secondary;

                    // Maps the relationship nature to slot labels. Friend and Partner label both
                    // slots the same way; any nature other than Friend, Partner or Spouse labels
                    // both slots Spouse.
                    switch (this.selectedRelationship.Nature)
                    {
                        case RelationshipNature.Friend:
                            this.husband.SpouseType = SpouseType.Friend;
                            this.wife.SpouseType = SpouseType.Friend;
                            break;
                        case RelationshipNature.Partner:
                            this.husband.SpouseType = SpouseType.Partner;
                            this.wife.SpouseType = SpouseType.Partner;
                            break;
                        case RelationshipNature.Spouse:
                            // Husband or Wife is used only when the sexes fit. Primary male and
                            // Secondary female gives Husband/Wife. Primary male and Secondary
                            // unknown gives Spouse/Spouse. Primary female and Secondary male gives
                            // Spouse/Spouse. Primary male with no Secondary gives Husband.
                            if (this.husband.Person != null)
                            {
                                //at least determine if this person is a man
                                if (this.husband.Person.Sex == Sex.Male)
                                {
                                    //if the wife isn't determined to be a woman
                                    if (this.wife.Person != null && this.wife.Person.Sex != Sex.Female)
                                        this.husband.SpouseType = SpouseType.Spouse;
                                    else
                                        this.husband.SpouseType = SpouseType.Husband;
                                }
                                //if not determined to be a man
                                else
                                    this.husband.SpouseType = SpouseType.Spouse;
                            }
                            // Mirrors the husband rule: Wife only when this person is female and
                            // the other person is either absent or male.
                            if (this.wife.Person != null)
                            {
                                //at least determine if this person is a woman
                                if (this.wife.Person.Sex == Sex.Female)
                                {
                                    //if the husband isn't determined to be a man
                                    if (this.husband.Person != null && this.husband.Person.Sex != Sex.Male)
                                        this.wife.SpouseType = SpouseType.Spouse;
                                    else
                                        this.wife.SpouseType = SpouseType.Wife;
                                }
                                //if not determined to be a woman
                                else
                                    this.wife.SpouseType = SpouseType.Spouse;
                            }
                            break;
                        default:
                            //the default we just don't say "father" or "husband" or "wife" or "mother"
                            this.husband.SpouseType = SpouseType.Spouse;
                            this.wife.SpouseType = SpouseType.Spouse;
                            break;
                    }

                    //Gather the kids
                    IList<IChild> currentSpouseKids = this.selectedRelationship.GetChildren(true);
                    // Each child of the relationship gets the next order number and a gender text
                    // from SexFormatInfo with format "A". child.Person is dereferenced here, so it
                    // must not be null.
                    foreach (IChild child in currentSpouseKids)
                    {
                        FGSChild cld = new FGSChild();
                        cld.Person = child.Person;
                        cld.Order = order;
                        cld.Gender = SexFormatInfo.Format("A", child.Person.Sex);
                        // The Ours mark is set only in blended mode; otherwise the owner type
                        // keeps its default.
                        if (this.reportOptions.ShowBlendedFamilies)
                            cld.BlendedChildOwnerType = BlendedFamilyChildOwner.Ours;
                        this.children.Add(cld);

                        order++;
                    }
                    if (this.reportOptions.ShowBlendedFamilies)
                    {
                        // Collects both parents' children that are not children of this
                        // relationship. ChildComparer decides equality for both the union and the
                        // subtraction. Example: husband has A and B, wife has B and C, and the
                        // relationship has B; the other kids are then A and C.
                        IList<IChild> husbandsOtherKids = new List<IChild>();
                        if (this.husband.Person != null)
                            husbandsOtherKids = this.husband.Person.GetChildren();
                        IList<IChild> wifesOtherKids = new List<IChild>();
                        if (this.wife.Person != null)
                            wifesOtherKids = this.wife.Person.GetChildren();

                        var otherKids = new HashSet<IChild>(husbandsOtherKids, new ChildComparer());
                        otherKids.UnionWith(wifesOtherKids);
                        otherKids.ExceptWith(currentSpouseKids);
                        foreach (IChild child in otherKids)
                        {
                            FGSChild cld = new FGSChild();
                            cld.Person = child.Person;
                            cld.Order = order;
                            cld.Gender = SexFormatInfo.Format("A", child.Person.Sex);
                            // The owner type is derived from the child's recorded father and
                            // mother compared with the selected relationship.
                            cld.BlendedChildOwnerType = ReportUtils.GetBlendedChildOwnerType(child, child.Person.Father, child.Person.Mother, this.selectedRelationship);
                            this.children.Add(cld);

                            order++;
                        }

                        //reorder them all by birth date
                        this.children.Sort((c1, c2) => new FactDateComparer().Compare(c1.Person.Birth, c2.Person.Birth));
                        for (int i = 0; i < this.children.Count; i++)
                        {
                            this.children[i].Order = i + 1;
                        }
                    }
                }
                else
                {
                    //if they want you to show one spouse but there is not actual relationship
                    //we want to just include the original name entered
                    if (this.rootPerson.Sex == Sex.Male || this.rootPerson.Sex == Sex.Unknown)
                    {
                        this.husband.Person = this.rootPerson;
                        this.husband.SpouseType = (rootPerson.Sex == Sex.Unknown ? SpouseType.Spouse : SpouseType.Husband);
                    }
                    else if (rootPerson.Sex == Sex.Female)
                    {
                        this.wife.Person = this.rootPerson;
                        this.wife.SpouseType = SpouseType.Wife;
                    }
                }

                //Allow addition of extra kids to FGS
                //do the extras
                if (this.reportOptions.ExtraChildren > 0)
                {
                    for (int i = 0; i < this.reportOptions.ExtraChildren; i++)
                    {
                        FGSChild extraChild = new FGSChild();
                        //nothing needed is different in this FGS spot
                        //set it in case we need it later
                        extraChild.Order = order;
                        // Extra rows have no Person, so GenerateData skips them and these
                        // label-only facts are all they show.
                        extraChild.Gender = String.Empty;
                        //but now we need to gather the facts we have included for the extras
                        foreach (IncludedItemOptions iio in reportOptions.ItemsToIncludeOptions.IncludedItemsList)
                        {
                            // A placeholder Fact built from just the fact type lets the shared
                            // label helper produce the same label a real fact would get. The value
                            // text stays empty.
                            IFactType foundFactType = this.dbManager.FactTypes.Get(iio.FactTypeID);
                            FactTypeData ftd = new FactTypeData(foundFactType);
                            FactData fd = new FactData();
                            fd.Type = ftd;
                            IFact cfNothing = new Fact(null, fd);
                            extraChild.FormattedFacts.Add(new FormattedFact(ReportUtils.GetFormattedFactLabel(cfNothing, iio, reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName), String.Empty));
                        }
                        children.Add(extraChild);
                        order++;
                    }
                }
            }
        }
        #endregion

        #region Public and internal methods

        /// <summary>
        /// Filled with names, parents and facts only after GenerateData.
        /// </summary>
        public FGSSpouse Husband
        {
            get { return this.husband; }
        }

        public FGSSpouse Wife
        {
            get { return this.wife; }
        }

        public List<FGSChild> Children
        {
            get { return this.children; }
        }

        /// <summary>
        /// Rebuilt on each access from the per-person notes dictionary, so the result is empty
        /// until GenerateData has gathered notes.
        /// </summary>
        internal List<FGSNotes> Notes
        {
            get { return this.NotesToList(); }
        }

        /// <summary>
        /// Empty until GenerateData runs with citations included.
        /// </summary>
        public List<BaseReportSource> Sources
        {
            get { return this.sources; }
        }

        public IMedia FamilyPicture
        {
            get { return this.familyPic; }
        }

        /// <summary>
        /// Appends to the same entries on each call, so it is meant to run once per instance. The
        /// order matters: names and facts are formatted first, which registers citations, and the
        /// source list is built from those registrations afterwards.
        /// </summary>
        public void GenerateData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            //Gather husband information
            if (husband.Person != null)
            {
                // Only the husband slot passes the relationship and includes shared facts, so
                // marriage-type facts and relationship notes appear once, under the husband slot.
                var spouseFactList =
                  ReportUtils.GetFactListForFactContainer(husband.Person, reportOptions.ItemsToIncludeOptions, this.dbManager, this.selectedRelationship);
                this.GenerateSpouseInfo(husband, wife, true, selectedRelationship, spouseFactList);
            }
            //Gather wife information
            if (wife.Person != null)
            {
                var spouseFactList =
                  ReportUtils.GetFactListForFactContainer(wife.Person, reportOptions.ItemsToIncludeOptions, this.dbManager, null);
                // Passing false removes shared facts from the wife's fact rows. Passing a null
                // relationship means GatherRelationshipNotes finds no container and adds nothing
                // for her.
                this.GenerateSpouseInfo(wife, husband, false, null, spouseFactList);
            }

            //Gather kids
            foreach (FGSChild child in children)
            {
                if (child.Person != null)
                {
                    // Each child's facts are fetched against that child's own preferred
                    // relationship, not the one shown on the sheet.
                    var childFactList =
                            ReportUtils.GetFactListForFactContainer(child.Person, reportOptions.ItemsToIncludeOptions, this.dbManager, child.Person.GetPreferredRelationship());
                    this.GenerateChildInfo(child, childFactList);
                }
            }

            //Gather citations and add them to the lookup table
            if (reportOptions.ItemsToIncludeOptions.CitationsInclude)
                this.GatherSources();

            //Gather Notes
            //handled with people above
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Turns the per-person dictionary into report rows. Each row carries the formatted person
        /// name, that person's notes and a SortIndex starting at 0 in enumeration order.
        /// </summary>
        private List<FGSNotes> NotesToList()
        {
            List<FGSNotes> retVal = new List<FGSNotes>();

            int sortIndex = 0;
            foreach (KeyValuePair<IPerson, List<FGSNote>> kvp in this.notesLookup)
            {
                FGSNotes notes = new FGSNotes();
                notes.Person = ReportUtils.FormatPersonName(kvp.Key, this.includedItemsLookup[FactTypeID.Name]);
                notes.Notes = kvp.Value;
                notes.SortIndex = sortIndex;
                retVal.Add(notes);
                sortIndex++;
            }

            return retVal;
        }

        /// <summary>
        /// Numbers sources from 1 in citationLookup order, matching the index + 1 used by
        /// GetFactReferenceString, so footnote [n] points to the nth entry here. Each citation is
        /// rendered with ToString("FRN"), styled, and has its final paragraph tag trimmed.
        /// </summary>
        private void GatherSources()
        {
            int index = 1;
            TextOptions contentOptions;
            reportOptions.FontOptions.TextOptionsDictionary.TryGetValue(SourcesTextOptionsKey, out contentOptions);
            foreach (DictionaryEntry citation in this.citationLookup)
            {
                var formattedCitation = ((ICitation)citation.Key).ToString("FRN");
                formattedCitation = ReportUtils.ApplyReportBodyFormattingToNote(contentOptions, formattedCitation, null);
                formattedCitation = ReportUtils.RemoveLastParagraphTag(formattedCitation);
                this.sources.Add(new BaseReportSource(index, formattedCitation));
                index++;
            }
        }

        /// <summary>
        /// Fills one child row in this order: facts, with the duplicate name row removed; then a
        /// Name row at index 0; then the preferred spouse; then other spouses; then notes. The Name
        /// row is formatted after the facts, so name citations are numbered after fact citations.
        /// </summary>
        private void GenerateChildInfo(FGSChild child, IList<IFact> childFacts)
        {
            if (child.Person != null)
            {
                IRelationship rel = child.Person.GetPreferredRelationship();

                child.FormattedFacts.AddRange(this.GetFormattedFactsForPerson(child.Person, childFacts, true));
                this.RemoveDuplicatedNameFact(child);
                child.FormattedFacts.Insert(0, new FormattedFact(GlobalStrings.Name + ":",
                    GetFormattedPreferredName(child.Person), child.Person.ID));

                //Get the preferred spouse label, name and average sortable age
                if (child.Person.Spouse != null)
                {
                    // rel is the child's preferred relationship. Partner and Friend get their own
                    // labels; every other nature, including Spouse, is labelled Spouse.
                    switch (rel.Nature)
                    {
                        case RelationshipNature.Partner:
                            child.PreferredSpouseLabel = GlobalStrings.Partner + ":";
                            break;
                        case RelationshipNature.Friend:
                            child.PreferredSpouseLabel = GlobalStrings.Friend + ":";
                            break;
                        default:
                            child.PreferredSpouseLabel = GlobalStrings.Spouse + ":";
                            break;
                    }
                    child.PreferredSpouse = GetFormattedPreferredName(child.Person.Spouse);
                    child.PreferredSpouseId = child.Person.Spouse.ID;
                }

                // Unlike spouses, whose list is gated by IncludeOtherSpouses, children always get
                // their other spouses, excluding the preferred spouse shown above.
                child.OtherSpouses = GetOtherSpouses(child, child.Person, child.Person.Spouse);

                if (reportOptions.ItemsToIncludeOptions.NotesInclude)
                    this.GatherNotes(child, rel, childFacts);
            }
            else
            {
                //if we don't have a person object that's bad, but we can still build the kid out of what is in the facts list
                child.FormattedFacts.Add(new FormattedFact(GlobalStrings.Name + ":", String.Empty));

                //***********This code doesn't actually add the facts!!! *************
            }
        }

        /// <summary>
        /// Acts only when the person has exactly one name fact; with two or more, all name rows
        /// stay. It drops the first formatted row whose Type exactly equals the Name fact type's
        /// label.
        /// </summary>
        private void RemoveDuplicatedNameFact(FGSPerson person)
        {
            if (person.Person != null)
            {
                if (person.Person.Facts.FindAll(FactTypeID.Name).Count == 1)
                {
                    FormattedFact ff = null;
                    var nameType = this.dbManager.FactTypes.Get(FactTypeID.Name);
                    foreach (FormattedFact fff in person.FormattedFacts)
                    {
                        if (String.Compare(fff.Type, nameType.Label) == 0)
                        {
                            ff = fff;
                            break;
                        }
                    }
                    if (ff != null)
                        person.FormattedFacts.Remove(ff);
                }
            }
        }

        /// <summary>
        /// Fills one spouse slot: the Name and parents as separate fields with IDs, then the fact
        /// rows, then other spouses, then notes. rootPersonSelectedSpouse is the other slot, and
        /// its Person is left out of the other-spouses list.
        /// </summary>
        private void GenerateSpouseInfo(FGSSpouse spouse, FGSSpouse rootPersonSelectedSpouse, bool includeMarriageFact, IRelationship relationship, IList<IFact> spouseFactList)
        {
            //Spouse information is as follows:
            //Name (1st facts listed on FGS)
            //Parents (under name) - FormattedFact isn't used, because it has to be bracketted with delimeters in the same field
            //Other facts of interest (IE. Birth, Christening, Education, Residence, Occupation, Death, Burial, Other)
            //*****
            //Marriage information is the final facts listed
            //Children are gathered from each parent that has them linked to one, but not both of the parents as the primary parent

            if (spouse.Person != null)
            {
                // Name, father and mother go through GetFormattedPreferredName, which registers
                // their name citations. They therefore take footnote numbers before this spouse's
                // facts.
                spouse.Name = GetFormattedPreferredName(spouse.Person);
                if (spouse.Person.Father != null)
                {
                    spouse.Father = GetFormattedPreferredName(spouse.Person.Father);
                    spouse.FatherId = spouse.Person.Father.ID;
                }
                if (spouse.Person.Mother != null)
                {
                    spouse.Mother = GetFormattedPreferredName(spouse.Person.Mother);
                    spouse.MotherId = spouse.Person.Mother.ID;
                }

                spouse.FormattedFacts.AddRange(this.GetFormattedFactsForPerson(spouse.Person, spouseFactList, includeMarriageFact));
                this.RemoveDuplicatedNameFact(spouse);

                //Setup the Spouses Other Spouses
                if (reportOptions.IncludeOtherSpouses)
                    spouse.OtherSpouses = GetOtherSpouses(spouse, spouse.Person, rootPersonSelectedSpouse.Person);

                //Do notes if we need to
                if (reportOptions.ItemsToIncludeOptions.NotesInclude)
                    this.GatherNotes(spouse, relationship, spouseFactList);
            }
        }

        /// <summary>
        /// Builds the fact rows. It copies the list so the caller's list is untouched, drops the
        /// preferred name, optionally drops shared facts, sorts, and formats each fact. A fact
        /// whose type has no include options makes the lookup throw, and the empty catch skips that
        /// fact.
        /// </summary>
        private IEnumerable<FormattedFact> GetFormattedFactsForPerson(IPerson person, IList<IFact> personFacts, bool includeMarriageFact)
        {
            List<FormattedFact> retVal = new List<FormattedFact>();

            //Select all Facts from FactsList where its person field = person
            //to do this we need create a temporary facts list, that we can remove the preferred name from
            var tempFactsList = new List<IFact>(personFacts);
            var preferradFact = person.Facts.GetPreferred(FactTypeID.Name);
            if (preferradFact != null)
            {
                //Need to get index of preferred, because it has to be identical, ie. to be the same object.
                //ex. replaceing death date with death place keeps the same fact, but a different date object in 12.5
                //returns -1 if not found.
                int index = -1;
                // Only the first fact with the preferred name's ID is removed.
                for (int i = 0; i < tempFactsList.Count; i++)
                {
                    if (tempFactsList[i].ID == preferradFact.ID)
                    {
                        index = i;
                        break;
                    }
                }
                
                if (index != -1)
                    tempFactsList.RemoveAt(index);
            }

            // false is used for the wife slot, so facts flagged as shared with the partner are
            // left out of her rows.
            if (!includeMarriageFact)
            {
                RemoveSharedFacts(tempFactsList);
            }

            //Order FactsList based on the include columns order
            IComparer<IFact> comparer;
            if (this.reportOptions.UseChronologicalOrder)
            {
                comparer = new PreferredPrecedentFactDateComparer();
            }
            else
            {
                comparer = new CompareFactTypesChronologically();
            }
            // UseChronologicalOrder chooses the comparer. OrderBy is stable, so facts that compare
            // equal keep their incoming order.
            tempFactsList = new List<IFact>(tempFactsList.OrderBy(x => x, comparer));

            //iterate the facts out of the list pulled from the DB and format them based on the items to include options pulled from preferences
            foreach (var fact in tempFactsList)
            {
                //Use a try catch to ignore errors  that happen when sorting dates
                try
                {
                     retVal.Add(this.FormatFact(includedItemsLookup[fact.Type.ID], fact));
                }
                catch (Exception) { }
            }

            return retVal;
        }

        /// <summary>
        /// Removes only the first Marriage fact found; a null list or a list without one is left
        /// unchanged.
        /// </summary>
        private static void RemoveMarriageFact(IList<IFact> facts)
        {
            if (facts != null)
            {
                int markerIndex = -1;
                int currentIndex = 0;
                foreach (IFact fact in facts)
                {
                    if (fact.Type.ID == FactTypeID.Marriage)
                    {
                        markerIndex = currentIndex;
                        break;
                    }
                    currentIndex++;
                }
                if (markerIndex != -1)
                {
                    facts.RemoveAt(markerIndex);
                }
            }
        }

        /// <summary>
        /// Matching facts are collected first and removed afterwards, because removing from the
        /// list inside its own foreach would break the enumeration.
        /// </summary>
        private static void RemoveSharedFacts(IList<IFact> facts)
        {
            if (facts != null)
            {
                List<IFact> removeFacts = new List<IFact>();
                foreach (IFact fact in facts)
                {
                    if ((fact.Type.Info & FactTypeInfo.SharedFact) > 0) //divorce
                        removeFacts.Add(fact);
                }

                if (0 < removeFacts.Count)
                {
                    foreach (IFact fact in removeFacts)
                        facts.Remove(fact);
                }
            }
        }

        /// <summary>
        /// Produces one labelled RTF row. The formatter is cloned so that switching to short place
        /// names with "DN" does not alter the fact's own formatter. The Report_Body text options
        /// must exist, because their TextAlignment is read directly at the end.
        /// </summary>
        private FormattedFact FormatFact(IncludedItemOptions item, IFact fact)
        {
            var formatter = (FactFormatInfo)fact.Formatter.Clone();
            if (this.reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName)
                formatter.PlaceFormat = "DN";
            
            TextOptions contentOptions;
            reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out contentOptions);
            String reportContent;
            if (fact.Type != null && fact.Type.ID == FactTypeID.Name)
            {
                // Name facts use a format string generated for this specific name from the Name
                // options; other facts use their item's options.
                var formatString = includedItemsLookup[FactTypeID.Name].GenerateFormatString(fact as IPersonName);
                reportContent = ReportUtils.FormatFactWithoutLabel(fact, formatString, formatter);
            }
            else
            {
                reportContent = ReportUtils.FormatFactWithoutLabel(fact, item, formatter);
            }
            

            reportContent = FormatPlainTextToRtf(reportContent, contentOptions);

            if (reportOptions.ItemsToIncludeOptions.CitationsInclude)
            {
                // Besides returning the reference text, this registers the fact's citations.
                // Example: if the first fact formatted cites S1 and S2, they become 1 and 2; a
                // later fact citing S2 and S3 then gets 2 and 3, with S3 newly numbered.
                string citations = this.GetFactReferenceString(fact);

                if (!String.IsNullOrEmpty(citations))
                {
                    // The references are styled as superscript and their brackets stripped before
                    // the RTF is appended to the fact text.
                    citations = FormatFootnotes(citations, contentOptions);
                    reportContent = AppendRtfToRtf(reportContent, citations);
                    reportContent = ReportUtils.RemoveLastParagraphTag(reportContent);
                }
            }

            FormattedFact retVal = new FormattedFact(
                ReportUtils.GetFormattedFactLabel(fact, item, reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName), reportContent);

            // Alignment is reapplied last, because appending RTF pieces can leave mixed paragraph
            // settings.
            retVal.FactText = RTFUtils.ReplaceTextAlignment(retVal.FactText, contentOptions.TextAlignment);

            return retVal;
        }

        /// <summary>
        /// Appends notes in a fixed order: relationship notes when enabled, then person and
        /// research notes, then fact notes when enabled. That order is their display order within
        /// one person.
        /// </summary>
        private void GatherNotes(FGSPerson spouse, IRelationship relationship, IList<IFact> facts)
        {
            TextOptions noteTextOptions;
            reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out noteTextOptions);
            if (reportOptions.ItemsToIncludeOptions.NotesRelationshipInclude)
                this.GatherRelationshipNotes(spouse.Person, relationship, noteTextOptions);

            this.GatherPersonAndResearchNotes(noteTextOptions, spouse.Person);

            if (reportOptions.ItemsToIncludeOptions.NotesFactInclude)
                this.GatherFactNotes(noteTextOptions, spouse.Person, facts);
        }

        /// <summary>
        /// Adds a note row for each non-empty fact note whose fact type is included, skipping
        /// private notes unless private notes are allowed. It walks the unfiltered fact list, so
        /// shared facts hidden from the wife's rows still contribute their notes.
        /// </summary>
        private void GatherFactNotes(TextOptions textOptions, IPerson person, IList<IFact> facts)
        {
            Color rtfColor = Color.FromName(textOptions.TextColor);

            var previousSpouseCount = GetSpouseCount(person);

            INoteContainer noteContainer;
            // Counted once per person, because a shared fact's header names the partner only when
            // the person has more than one distinct partner.
            bool moreThenOneSpouse = previousSpouseCount > 1;
            foreach (var fact in facts)
            {
                if (includedItemsLookup.ContainsKey(fact.Type.ID))
                {
                    bool isSharedFact = Utils.IsSharedFact(fact);
                    noteContainer = fact as INoteContainer;
                    if (noteContainer != null)
                    {
                        var factNotes = noteContainer.Notes.GetAll();
                        foreach (INote note in factNotes)
                        {
                            //no need to add the note to the display if it is empty
                            if (!String.IsNullOrEmpty(note.Text))
                            {
                                if ((!note.IsPrivate) || reportOptions.ItemsToIncludeOptions.NotesPrivateInclude)
                                {
                                    //add the header for the facts
                                    List<FGSNote> notesList;
                                    if (notesLookup.ContainsKey(person))
                                    {
                                        notesList = notesLookup[person];
                                    }
                                    else
                                    {
                                        notesList = new List<FGSNote>();
                                        notesLookup[person] = notesList;
                                    }

                                    string factTypeText = string.Empty;

                                    // Example: a person with two spouses has a shared fact, so the
                                    // header names that fact's other person. With one spouse, the
                                    // header passes null instead.
                                    if (isSharedFact && moreThenOneSpouse)
                                    {
                                        factTypeText = GetFactTypeText(fact, Utils.GetOtherPersonFromSharedFact(person, fact));
                                    }
                                    else
                                    {
                                        factTypeText = GetFactTypeText(fact, null);
                                    }

                                    // The header text and the note body are merged into one RTF
                                    // string before body formatting is applied.
                                    string generatedNote = AppendRtfToRtf(factTypeText, note.Text);

                                    generatedNote = ReportUtils.ApplyReportBodyFormattingToNote(textOptions, generatedNote, null);

                                    FGSNote tempNote = new FGSNote()
                                    {
                                        Type = FGSNoteType.Fact,
                                        NoteText = ReportUtils.RemoveLastParagraphTag(generatedNote),
                                        DisplayableHeader = string.Format(GlobalStrings.FactNotesFor, ReportUtils.FormatPersonName(person, includedItemsLookup[FactTypeID.Name]))
                                    };

                                    notesList.Add(tempNote);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts distinct partners across all relationships by ID. Two relationships with the same
        /// partner count once, and relationships without a resolvable partner are ignored.
        /// </summary>
        private static int GetSpouseCount(IPerson person)
        {
            Dictionary<PersonID, object> spouses = new Dictionary<PersonID, object>();
            if (person != null)
            {
                IList<IRelationship> rels = person.GetRelationships(false);
                foreach (IRelationship rel in rels)
                {
                    var spouse = ReportUtils.GetSpouse(person, rel);
                    if(spouse != null && !spouses.ContainsKey(spouse.ID))
                        spouses.Add(spouse.ID, null);
                }
            }

            return spouses.Keys.Count;
        }

        /// <summary>
        /// Builds a note header such as "Type (Name, Date, Place): ". Date and place are left out
        /// only when both the item's and the global only-preferred options are on; then the header
        /// becomes "Type (Name): ", or "Type: " when the name is empty. A null fact or type gives
        /// an empty string.
        /// </summary>
        private string GetFactTypeText(IFact fact, IPerson person)
        {
            string factText = string.Empty;

            if (fact != null && fact.Type != null)
            {
                string personText = ReportUtils.FormatPersonName(person, includedItemsLookup[FactTypeID.Name]);
                if (!includedItemsLookup[fact.Type.ID].FactOptionsIncludeOnlyPreferred || !reportOptions.ItemsToIncludeOptions.FactsIncludeOnlyPreferred)
                {
                    // A comma joins date and place only when both are present. Example: a date
                    // alone gives "D", a place alone gives "P", and both give "D, P".
                    string factDateAndPlace = ((fact.Date != null) ? fact.Date.ToString() : string.Empty);
                    factDateAndPlace += ((factDateAndPlace.Length > 0 && fact.Place != null) ? ", " : string.Empty);
                    factDateAndPlace += ((fact.Place != null) ? fact.Place.ToString() : string.Empty);

                    if (!string.IsNullOrEmpty(personText) && !string.IsNullOrEmpty(factDateAndPlace))
                    {
                        personText += ", ";
                    }

                    // With neither a name nor a date or place, the parentheses are dropped, giving
                    // "Type: ".
                    if (string.IsNullOrEmpty(personText) && string.IsNullOrEmpty(factDateAndPlace))
                    {
                        factText = fact.Type.ToString() + ": ";
                    }
                    else
                    {
                        factText = string.Format(fact.Type.ToString() + " ({0}): ", personText + factDateAndPlace);
                    }
                }
                else if (!string.IsNullOrEmpty(personText))
                {
                    factText = string.Format("{0} ({1}): ", fact.Type.ToString(), personText);
                }
                else
                {
                    factText = fact.Type.ToString() + ": ";
                }
            }

            return factText;
        }

        /// <summary>
        /// Private notes are skipped unless private notes are allowed, and empty notes are always
        /// skipped. Research notes go under a research header when research notes are on. General
        /// and Language notes go under the person's name when person notes are on. Any other note
        /// type is ignored.
        /// </summary>
        private void GatherPersonAndResearchNotes(TextOptions options, IPerson person)
        {
            INoteContainer noteContainer = person as INoteContainer;
            if (noteContainer != null)
            {
                var personNotes = noteContainer.Notes.GetAll();
                foreach (INote note in personNotes)
                {
                    if ((!note.IsPrivate) || reportOptions.ItemsToIncludeOptions.NotesPrivateInclude)
                    {
                        if (!String.IsNullOrEmpty(note.Text))
                        {
                            //if this is a Note::Research, find out if they want them included
                            if (NoteType.Research == note.Type && reportOptions.ItemsToIncludeOptions.NotesResearchInclude)
                            {
                                FGSNote tempNote = new FGSNote();
                                tempNote.Type = FGSNoteType.Research;
                                tempNote.DisplayableHeader = string.Format(GlobalStrings.ResearchNotesFor, ReportUtils.FormatPersonName(person, includedItemsLookup[FactTypeID.Name]));
                                tempNote.NoteText = ReportUtils.ApplyReportBodyFormattingToNote(options, note.Text, null);
                                List<FGSNote> notesList;
                                if (notesLookup.ContainsKey(person))
                                {
                                    notesList = notesLookup[person];
                                }
                                else
                                {
                                    notesList = new List<FGSNote>();
                                    notesLookup[person] = notesList;
                                }
                                notesList.Add(tempNote);
                            }
                            //gather Note::Plain and Note::Language notes and do the same thing
                            else if ((NoteType.General == note.Type || NoteType.Language == note.Type) && reportOptions.ItemsToIncludeOptions.NotesPersonInclude)
                            {
                                FGSNote tempNote = new FGSNote();
                                if (NoteType.General == note.Type)
                                {
                                    tempNote.Type = FGSNoteType.Person;
                                    //add the header for the person
                                    tempNote.DisplayableHeader = ReportUtils.FormatPersonName(person, includedItemsLookup[FactTypeID.Name]);
                                }
                                else if (NoteType.Language == note.Type)
                                {
                                    tempNote.Type = FGSNoteType.Person;
                                    tempNote.DisplayableHeader = ReportUtils.FormatPersonName(person, includedItemsLookup[FactTypeID.Name]);
                                }
                                tempNote.NoteText = ReportUtils.ApplyReportBodyFormattingToNote(options, note.Text, null);
                                List<FGSNote> notesList;
                                if (notesLookup.ContainsKey(person))
                                {
                                    notesList = notesLookup[person];
                                }
                                else
                                {
                                    notesList = new List<FGSNote>();
                                    notesLookup[person] = notesList;
                                }
                                notesList.Add(tempNote);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the relationship's non-empty notes to the given person's list, under a header
        /// naming both partners. The privacy test reduces to: the note is not private, or private
        /// notes are allowed. A null relationship or one that is not a note container adds nothing.
        /// </summary>
        private void GatherRelationshipNotes(IPerson person, IRelationship relationship, TextOptions textOptions)
        {
            INoteContainer noteContainer = relationship as INoteContainer;
            if (noteContainer != null)
            {
                var relationshipNotes = noteContainer.Notes.GetAll();
                foreach (INote note in relationshipNotes)
                {
                    if (!String.IsNullOrEmpty(note.Text))
                    {
                        if ((!note.IsPrivate) || reportOptions.ItemsToIncludeOptions.NotesPrivateInclude && note.IsPrivate)
                        {
                            //add header for the relationship
                            List<FGSNote> notesList;
                            if (notesLookup.ContainsKey(person))
                            {
                                notesList = notesLookup[person];
                            }
                            else
                            {
                                notesList = new List<FGSNote>();
                                notesLookup[person] = notesList;
                            }
                            FGSNote tempNote = new FGSNote();
                            tempNote.Type = FGSNoteType.Relationship;
                            tempNote.NoteText = ReportUtils.ApplyReportBodyFormattingToNote(textOptions, note.Text, null);
                            tempNote.DisplayableHeader = string.Format(GlobalStrings.RelationshipNotesFor,
                                ReportUtils.FormatPersonName(relationship.Primary, includedItemsLookup[FactTypeID.Name]),
                                ReportUtils.FormatPersonName(relationship.Secondary, includedItemsLookup[FactTypeID.Name]));
                            notesList.Add(tempNote);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the person's partners in sorted relationship order, leaving out currentSpouse.
        /// Each partner appears on its own line with marriage details, and the partner IDs are
        /// stored comma-separated on fgsPerson. Example: partners with IDs 5 and 9 give "5,9".
        /// </summary>
        private string GetOtherSpouses(FGSPerson fgsPerson, IPerson person, IPerson currentSpouse)
        {
            StringBuilder ids = new StringBuilder();

            StringBuilder otherSpouses = new StringBuilder();
            var spouses = new List<System.Collections.Generic.KeyValuePair<IPerson, IRelationship>>();

            // build a list of the person's sorted relationships with other spouses
            var relationships = ((FtmPerson)person).GetSortedRelationships();
            foreach (IRelationship relationship in relationships)
            {
                // The partner is whichever side is not the person, checking Primary first. Equals
                // against a null currentSpouse is false, so with no current spouse every partner
                // is listed.
                if ((relationship.Primary != null && relationship.Primary.ID != person.ID))
                {
                    if (!(relationship.Primary.Equals(person)))
                    {
                        if (!(relationship.Primary.Equals(currentSpouse)))
                        {
                            spouses.Add(new KeyValuePair<IPerson, IRelationship>(relationship.Primary, relationship));
                        }
                    }
                }
                else if (relationship.Secondary != null && relationship.Secondary.ID != person.ID)
                {
                    if (!(relationship.Secondary.Equals(person)))
                    {
                        if (!(relationship.Secondary.Equals(currentSpouse)))
                        {
                            spouses.Add(new KeyValuePair<IPerson, IRelationship>(relationship.Secondary, relationship));
                        }
                    }
                }
            }

            // output the sorted list, comma separated
            int i = 0;
            // Separators go between entries only, so the text has no trailing newline and the IDs
            // have no trailing comma.
            foreach (var s in spouses)
            {
                otherSpouses.Append(this.GetOtherSpouseInfo(s.Key, s.Value));
                ids.Append(s.Key.ID);

                if (i + 1 < spouses.Count)
                {
                    otherSpouses.Append(Environment.NewLine);
                    ids.Append(",");
                }

                i++;
            }

            fgsPerson.OtherSpousesIds = ids.ToString();

            TextOptions contentOptions;
            reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out contentOptions);
            // The bracketed citation references from GetOtherSpouseInfo go through
            // FormatSuperscript with "[" and "]" as delimiters. Unlike FormatFootnotes, the
            // brackets are not stripped afterwards.
            return ReportUtils.FormatSuperscript(
                RTFUtils.ReplaceFontColorAlignment(otherSpouses.ToString(), contentOptions.TextFont, Color.FromName(contentOptions.TextColor), contentOptions.TextAlignment, null),
                "[", "]", false, contentOptions.TextFont);
        }

        /// <summary>
        /// Returns the partner's name followed by " (marriage text)" from the relationship's
        /// preferred Marriage fact. It uses the included Marriage options when present, otherwise
        /// default options for that fact's type. Citation references are added only when the
        /// marriage text is non-empty, and fetching them also registers those citations for
        /// numbering.
        /// </summary>
        private string GetOtherSpouseInfo(IPerson otherSpouse, IFactContainer relationship)
        {
            string retVal = string.Empty;
            if (otherSpouse != null)
            {
                retVal = ReportUtils.FormatPersonName(otherSpouse, includedItemsLookup[FactTypeID.Name]);
                var preferredFact = relationship.Facts.GetPreferred(FactTypeID.Marriage);
                if (preferredFact != null)
                {
                    IncludedItemOptions iio = new IncludedItemOptions(preferredFact.Type.ID);
                    if (includedItemsLookup.ContainsKey(FactTypeID.Marriage))
                        iio = includedItemsLookup[FactTypeID.Marriage];
                    var formatter = (FactFormatInfo)preferredFact.Formatter.Clone();
                    if (this.reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName)
                        formatter.PlaceFormat = "DN";
                    string marriage = ReportUtils.FormatFactWithoutLabel(preferredFact, iio, formatter);
                    if (!String.IsNullOrEmpty(marriage))
                    {
                        //works because the Marriage is included in the Preferences facts, but not footnoted if done through the IPerson object
                        retVal += String.Format(" ({0})", marriage);
                        if (reportOptions.ItemsToIncludeOptions.CitationsInclude)
                        {
                            retVal += this.GetFactReferenceString(preferredFact);
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Formats a person's name as aligned RTF and appends the superscript references of the
        /// preferred name fact when citations are on. The person must not be null, since its name
        /// and facts are read. The Report_Body text options are required, because their alignment
        /// is read.
        /// </summary>
        private string GetFormattedPreferredName(IPerson person)
        {
            TextOptions options;
            reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
            string retVal = ReportUtils.FormatPersonName(person, includedItemsLookup[FactTypeID.Name]);
            retVal = FormatPlainTextToRtf(retVal, options);

            if (reportOptions.ItemsToIncludeOptions.CitationsInclude)
            {
                var nameFact = person.Facts.GetPreferred(FactTypeID.Name);
                string citations = this.GetFactReferenceString(nameFact);

                if (!String.IsNullOrEmpty(citations))
                {
                    citations = FormatFootnotes(citations, options);
                    retVal = AppendRtfToRtf(retVal, citations);
                    retVal = ReportUtils.RemoveLastParagraphTag(retVal);
                }
            }


            retVal = RTFUtils.ReplaceTextAlignment(retVal, options.TextAlignment);

            return retVal;
        }

        /// <summary>
        /// Concatenates two strings as RTF. Each one is loaded into its own RichTextBox, as RTF
        /// when it looks like RTF and otherwise as plain text, and the second is inserted at the
        /// end of the first. Both controls are disposed before returning.
        /// </summary>
        private static string AppendRtfToRtf(string rtf, string rtf2)
        {
            string retVal = string.Empty;
            //RichTextBox conversion is used instead of IFact RTF conversion, because that caused bugs.
            //ITEM: 1932 - showing preferred marriage info breaks on some trees (temporarily fixed by using richtextboxes for conversion to avoid conversion bugs).
            using (RichTextBox rb = new RichTextBox())
            {
                if (FTM.Charting.Shared.Utilities.RTFUtils.StringIsRtf(rtf))
                {
                    rb.Rtf = rtf;
                }
                else
                {
                    rb.Text = rtf;
                }

                using (RichTextBox tempCitationRTFControl = new RichTextBox())
                {
                    // The second string is turned into UTF-8 bytes for the RTF load; plain text
                    // is assigned as text directly.
                    using (MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(rtf2)))
                    {
                        if (FTM.Charting.Shared.Utilities.RTFUtils.StringIsRtf(rtf2))
                        {
                            tempCitationRTFControl.LoadFile(ms, RichTextBoxStreamType.RichText);
                        }
                        else
                        {
                            tempCitationRTFControl.Text = rtf2;
                        }
                    }

                    // A zero-length selection at the end makes SelectedRtf insert the second
                    // document rather than replace any existing text.
                    rb.Select(rb.TextLength, 0);
                    rb.SelectedRtf = tempCitationRTFControl.Rtf;
                    retVal = rb.Rtf;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns "[refs]" for a fact's citations, or an empty string when citations are off, the
        /// fact is null or nothing matches. It registers the citations first, so every citation
        /// found has a number. Only a List&lt;ICitation&gt; from GetAll is used; any other
        /// collection type makes the cast null and yields no reference.
        /// </summary>
        private string GetFactReferenceString(IFact fact)
        {
            string retVal = string.Empty;
            if (reportOptions.ItemsToIncludeOptions.CitationsInclude && fact != null)
            {
                AddFactCitations(fact);
                List<int> factCitationIndexes = new List<int>();

                var citations = (fact as ICitationContainer).Citations.GetAll() as List<ICitation>;
                if (citations != null)
                {
                    foreach (ICitation citation in citations)
                    {
                        int index = 0;
                        // Scans the whole lookup for each citation to turn its position into a
                        // 1-based number. Lookup entries are unique by ID, so each citation
                        // matches at most one entry.
                        foreach (DictionaryEntry de in this.citationLookup)
                        {
                            if (((ICitation)de.Key).ID == citation.ID)
                            {
                                factCitationIndexes.Add(index + 1);
                            }
                            index++;
                        }
                    }
                }

                if (factCitationIndexes.Count > 0)
                {
                    // The numbers are sorted ascending before Utils.GetSourceXRefString turns them
                    // into text.
                    factCitationIndexes.Sort();
                    string citationString = Utils.GetSourceXRefString(factCitationIndexes);
                    StringBuilder sb = new StringBuilder("[");
                    sb.Append(citationString);
                    sb.Append("]");
                    retVal = sb.ToString();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Thin wrapper so plain fact and name text get the same report body formatting as notes.
        /// </summary>
        private static string FormatPlainTextToRtf(string plainText, TextOptions textOptions)
        {
            return ReportUtils.ApplyReportBodyFormattingToNote(textOptions, plainText, null);
        }

        /// <summary>
        /// Registers each citation of the fact. A citation whose ID is new is appended, which gives
        /// it the next number. An ID already present reuses that entry, and the fact is added to
        /// its list once.
        /// </summary>
        private void AddFactCitations(IFact fact)
        {
            ICitationContainer citationContainer = fact as ICitationContainer;
            if (citationContainer != null)
            {
                var citations = citationContainer.Citations.GetAll() as List<ICitation>;
                if (citations != null)
                {
                    foreach (ICitation citationItem in citations)
                    {
                        IList<IFact> tempFacts;
                        int citationIndex = this.IndexOfCitation(citationItem);
                        if (citationIndex == -1)
                        {
                            tempFacts = new List<IFact>();
                            // The OrderedDictionary indexer adds a new entry at the end when the
                            // key is absent, so this assignment fixes the citation's position.
                            this.citationLookup[citationItem] = tempFacts;
                        }
                        else
                        {
                            // The list is fetched by position because the stored key may be a
                            // different citation object with the same ID.
                            tempFacts = (List<IFact>)this.citationLookup[citationIndex];
                        }
                        if (!tempFacts.Contains(fact))
                        {
                            tempFacts.Add(fact);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by ID over the ordered lookup; returns the 0-based position, or -1 when no
        /// entry has that ID.
        /// </summary>
        private int IndexOfCitation(IIdentifiable<SourceID> citation)
        {
            int retVal = -1;
            int index = 0;
            foreach (DictionaryEntry de in this.citationLookup)
            {
                if (((ICitation)de.Key).ID == citation.ID)
                {
                    retVal = index;
                    break;
                }
                index++;
            }
            return retVal;
        }

        /// <summary>
        /// Applies the body font, colour and alignment, superscripts the text between "[" and "]",
        /// then removes the brackets, so "[refs]" shows as superscript refs.
        /// </summary>
        private static string FormatFootnotes(string footnotes, TextOptions textOptions)
        {
            //strip out the footnote markers and put the text in superscript
            return ReportUtils.FormatSuperscript(
                RTFUtils.ReplaceFontColorAlignment(footnotes, textOptions.TextFont, Color.FromName(textOptions.TextColor), textOptions.TextAlignment, null),
                "[", "]", false, textOptions.TextFont).
                Replace("[", string.Empty).Replace("]", string.Empty);
        }

        #region IReportBindable Members

        /// <summary>
        /// Returns the instance itself, so report binding reads Husband, Wife, Children, Notes,
        /// Sources and FamilyPicture directly.
        /// </summary>
        public object DataSource
        {
            get { return this; }
        }

        #endregion

        public void SetupSavedElements()
        {
            //Do nothing, not used with Data source
        }

        #endregion
    }
}
