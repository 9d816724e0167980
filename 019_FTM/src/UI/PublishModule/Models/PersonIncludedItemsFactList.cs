using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models
{
    /// <summary>
    /// This class contains the information for all of the included items as well as the notes for the selected person
    /// </summary>
    public sealed class PersonIncludedItemsFactList
    {
        private readonly IPerson person;
        private List<IncludedItemFactContents> includedItemsFactContents;

        private readonly ItemsToIncludeOptions itemsToIncludeOptions;
        private readonly IDataService dataService;

        //for holding all the notes of the person
        private Dictionary<NoteType, List<INote>> personNoteLookup;
        private readonly Dictionary<IFactType, List<INote>> factNotesLookup;

        private readonly Font notesFont;
        private readonly Color notesColor;
        private readonly TextAlignment notesAlignment;     
     
        private List<NoteContents> allNotesContents;
        public PersonIncludedItemsFactList(IPerson person, ItemsToIncludeOptions itemsToIncludeOptions, IDataService dataService, FontOptions fontOptions)
        {
            this.person = person;

            this.includedItemsFactContents = new List<IncludedItemFactContents>();

            this.itemsToIncludeOptions = itemsToIncludeOptions;
            this.dataService = dataService;

            this.personNoteLookup = new Dictionary<NoteType, List<INote>>();
            this.factNotesLookup = new Dictionary<IFactType, List<INote>>();

            TextOptions textOptions;
            // The result of TryGetValue isn't checked. If the Notes entry is missing, textOptions
            // is left at its default and the reads below depend on it.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Notes_and_Sources, out textOptions);
            this.notesFont = textOptions.TextFont;
            this.notesColor = Color.FromName(textOptions.TextColor);
            this.notesAlignment = textOptions.TextAlignment;
            this.allNotesContents = new List<NoteContents>();
        }

        public IPerson Person
        {
            get{return person;}
        }

        public ReadOnlyCollection<IncludedItemFactContents> IncludedItemsFactsContents
        {
            get
            {
                return includedItemsFactContents.AsReadOnly();
            }
        }

        /// <summary>
        /// This method reads from the saved included facts list and generates the included items 
        /// </summary>
        public void BuildIncludedItemsData()
        {
            if (person != null)
            {
                Dictionary<FactTypeID, List<IFact>> sharedDictionary = InitSharedFactDict();
                var itemsList = new List<IncludedItemFactContents>();
                foreach (IncludedItemOptions options in itemsToIncludeOptions.IncludedItemsList)
                {
                    //Each options can have a number of facts so we need to handle its data individually
                    if (options.FactTypeID.IsValid)
                    {
                        // get the facts for this options
                        var optionsFacts = new List<IFact>();

                        bool includeOnlyPreferred;
                        // The global "only preferred" switch overrides each item's own setting
                        // when it is off. When it is on, each item decides for itself.
                        if (itemsToIncludeOptions.FactsIncludeOnlyPreferred == false)
                            includeOnlyPreferred = false;
                        else
                            includeOnlyPreferred = options.FactOptionsIncludeOnlyPreferred;

                        // find the fact type in the data service and check if its shared
                        IFactType facttype = dataService.FactTypes.Get(options.FactTypeID);
                        bool factshared = (facttype != null) && ((facttype.Info & FactTypeInfo.SharedFact) == FactTypeInfo.SharedFact);

                        // A shared type with no entry in the dictionary falls through to the
                        // person's own facts. This happens, for example, when the person has no
                        // relationships at all.
                        if (factshared && sharedDictionary.ContainsKey(options.FactTypeID))
                        {
                            List<IFact> sharedfacts = sharedDictionary[options.FactTypeID];
                            // this is a shared fact so get the shared facts list 
                            if (includeOnlyPreferred == false)
                            {
                                // This sorts the cached shared list in place. The dictionary is
                                // built once per BuildIncludedItemsData call, so the new order
                                // stays visible to any later option that uses the same fact type
                                // id.
                                sharedfacts.Sort(new ReportUtils.PreferredFactComparer(person));
                                optionsFacts.AddRange(sharedfacts);
                            }
                            else
                            {
                                // We need to check for > 1 that are preferred
                                foreach (IFact fact in sharedfacts)
                                {
                                    if (FTM.Shared.Utils.FactIsPreferred(person, fact))
                                    {
                                        optionsFacts.Add(fact);
                                    }
                                    else
                                    {
                                        // A non-preferred Union fact is still kept when the person
                                        // has no preferred Union at all. It is kept only if no
                                        // Union is already in the list, so at most one fallback
                                        // Union comes from this branch.
                                        if (fact.Type.ID == FactTypeID.UnionReferenceID && (!ListContainsType(optionsFacts, fact.Type.ID)) && person.Facts.GetPreferred(FactTypeID.UnionReferenceID) == null)
                                        {
                                            optionsFacts.Add(fact);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // this is not a shared fact so retrieve the facts list (either all of them or the preferred one)
                            if (includeOnlyPreferred == false)
                            {
                                optionsFacts.AddRange(person.Facts.FindAll(options.FactTypeID));
                                optionsFacts.Sort(new ReportUtils.PreferredFactComparer(person));
                            }
                            else
                            {
                                var preferredFact = person.Facts.GetPreferred(options.FactTypeID);
                                if (preferredFact != null)
                                {
                                    optionsFacts.Add(preferredFact);
                                }
                            }
                        }

                        // if no facts, AND its a valid included item, AND its option to include blank facts TRUE, add an empty one        
                        if (optionsFacts.Count == 0)
                        {  
                            // setup the fact type for an empty fact
                            FactTypeData factTypeData = new FactTypeData(facttype);

                            // now create an empty fact fact 
                            FactData factData = new FactData();
                            factData.Type = factTypeData;

                            // The placeholder is built on this list object, not on a person. Its
                            // only purpose is to act as a blank row or to carry the auto reference
                            // number.
                            IFact emptyFact = new Fact(this, factData);

                            // This records whether the blank row was already added, so the
                            // reference-number step below doesn't add the same fact object a
                            // second time.
                            bool tmpIncluded = false;
                            //check if option to include blanks are checked
                            if (itemsToIncludeOptions.FactsIncludeBlankFacts)
                            {
                                optionsFacts.Add(emptyFact);
                                tmpIncluded = true;
                            }

                            //get RIN AUTO PERSON FACT
                            if (facttype.ID == FactTypeID.ReferenceNumber && (!factshared) &&
                                FTM.Shared.Settings.Default.AutoRINPersonEnabled && person != null)
                            {
                                // Setting Text here also changes the blank placeholder when it was
                                // already added above, because both are the same object.
                                emptyFact.Text = person.GetAutoReferenceNumber();
                                if(!tmpIncluded)
                                    optionsFacts.Add(emptyFact);
                            }
                        }

                        // optionsFacts will contain 0:n facts here
                        foreach (IFact newFact in optionsFacts)
                        {                       
                            // Operator precedence groups this as (private AND private facts
                            // allowed) OR not private. So a public fact is always added, and a
                            // private fact is added only when the option allows it.
                            if (newFact.IsPrivate && itemsToIncludeOptions.FactsIncludePrivateFacts ||
                                !newFact.IsPrivate)
                            {                                
                                itemsList.Add(new IncludedItemFactContents(newFact, options));
                            }
                        }

                        //add fact notes as well
                        if (itemsToIncludeOptions.NotesFactInclude)
                        {
                            //get the notes for all the facts the fact types are already set in the DB
                            List<KeyValuePair<IFactType, List<INote>>> factNotesList = ReportUtils.GroupFactNotesByType(
                                optionsFacts, itemsToIncludeOptions.NotesPrivateInclude);

                            //add the notes to the cached dictionary
                            foreach (KeyValuePair<IFactType, List<INote>> factNotes in factNotesList)
                            {
                                // This appends to an existing list rather than replacing it,
                                // because several included items can produce notes under the same
                                // fact type key.
                                List<INote> notesList;
                                if (factNotesLookup.ContainsKey(factNotes.Key))
                                {
                                    notesList = factNotesLookup[factNotes.Key];
                                }
                                else
                                {
                                    notesList = new List<INote>();
                                    factNotesLookup[factNotes.Key] = notesList;
                                }

                                notesList.AddRange(factNotes.Value);

                            }
                        }
                    }
                    else
                    {
                        // An item with an invalid fact type id that is not custom is skipped
                        // silently.
                        if (options.IsCustom)
                        {
                            var customFact = CreateIncludedItemFactContentsFromCustomReportItem(options);
                            // A null result means the derived value couldn't be computed, for
                            // example when a date is missing. No row is produced for that item.
                            if (customFact != null)
                            itemsList.Add(customFact);
                        }
                   }
                }				

                //get all the notes before sorting and removing the empty and not valid options
                allNotesContents = GenerateNotes();

                // info in the includeditems list is sorted and ready
                includedItemsFactContents = new List<IncludedItemFactContents>(itemsList.OrderBy(x => x, new CompareFactContents()));
            }
        }

        
        /// <summary>
        /// This returns false for an empty list. Null entries are skipped.
        /// </summary>
        private static bool ListContainsType(List<IFact> facts, FactTypeID factTypeId)
        {
            bool result = false;
            foreach (var fact in facts)
            {                                
                if (fact != null && fact.Type.ID == factTypeId)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Creates IncludeFactContents for a Custom Report item: Age at first child, Age at last child, Age at death, Age at first marriage, #Children, FatherName, MotherName, SpouseName, Spouse parents
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        private IncludedItemFactContents CreateIncludedItemFactContentsFromCustomReportItem(IncludedItemOptions options)
        {
            IncludedItemFactContents tmpIncludedItemFactContents = null;
            // Any exception thrown while deriving a value is swallowed, and the item is then left
            // out as if the value were missing.
            try
            {
                var itemType = options.CustomType;
                switch (itemType)
                {
                    case CustomItemTypes.AgeAtFirstChild:
                        {
                            IChild oldestChild = GetOldestChild(person.GetChildren());
                            if (oldestChild != null && oldestChild.Person.Birth != null && oldestChild.Person.Birth.Date != null && person.Birth != null && person.Birth.Date != null)
                            {
                                // This is a plain subtraction of years, so months are ignored. For
                                // example, a parent born in 1900 and a first child born in 1925
                                // gives "25". If either year is null, the result is null and
                                // ToString yields an empty string.
                                int? years = oldestChild.Person.Birth.Date.Year - person.Birth.Date.Year;
                                tmpIncludedItemFactContents = new IncludedItemFactContents(years.ToString(), options);
                            }
                        }
                        break;

                    case CustomItemTypes.AgeAtLastChild:
                        {
                            IChild youngestChild = GetYoungestChild(person.GetChildren());
                            if (youngestChild != null && youngestChild.Person.Birth != null && youngestChild.Person.Birth.Date != null && person.Birth != null && person.Birth.Date != null)
                            {
                                int? years = youngestChild.Person.Birth.Date.Year - person.Birth.Date.Year;
                                tmpIncludedItemFactContents = new IncludedItemFactContents(years.ToString(), options);
                            }
                        }
                        break;

                    case CustomItemTypes.AgeAtDeath:
                        // An age is computed only when both dates are SDNDate. Any other date kind
                        // produces no row.
                        if (person.Birth != null && person.Death != null && person.Birth.Date != null && person.Death.Date != null && person.Birth.Date is SDNDate && person.Death.Date is SDNDate)
                            tmpIncludedItemFactContents = new IncludedItemFactContents(new Age((SDNDate)person.Birth.Date, (SDNDate)person.Death.Date, false).ToString(), options); 
                        break;

                    case CustomItemTypes.AgeAtMarriage:
                        {
                            var individualMarriageFacts = new List<IFact>();
                            // Spouse facts are gathered from all of the person's relationships, so
                            // the earliest marriage is found across every partner.
                            foreach (IRelationship individualRelationship in person.GetRelationships(false))
                            {
                                individualMarriageFacts.AddRange(individualRelationship.Facts.FindAll(FactTypeID.Marriage));
                            }
                            IFact firstMarriageFact = FindFirstMarriageFact(individualMarriageFacts);
                            if (firstMarriageFact != null && firstMarriageFact.Date != null)
                            {
                                int? firstMarriageYear = firstMarriageFact.Date.Year;
                                if(firstMarriageYear != null && person.Birth != null && person.Birth.Date != null)
                                {
                                    // This reassignment only tests whether the birth year exists.
                                    // The difference is computed on the next assignment. For
                                    // example, a marriage in 1950 and a birth in 1928 gives 22.
                                    firstMarriageYear = person.Birth.Date.Year;
                                    if(firstMarriageYear != null)
                                    {
                                        firstMarriageYear = firstMarriageFact.Date.Year - person.Birth.Date.Year;
                                        tmpIncludedItemFactContents = new IncludedItemFactContents(firstMarriageYear.ToString(), options);
                                    }
                                }
                                
                            }
                        }
                        break;

                    case CustomItemTypes.NumberOfChildren:
                        {
                            // This row is always produced, even with no children, in which case it
                            // shows "0".
                            int numChildren = person.GetChildren().Count;
                            tmpIncludedItemFactContents = new IncludedItemFactContents(numChildren.ToString(), options);
                        }
                        break;

             
                    case CustomItemTypes.FatherName:
                        if (person.Father != null)
                        {
                            tmpIncludedItemFactContents = new IncludedItemFactContents(ReportUtils.FormatPersonName(person.Father, options), options);
                        }
                        break;

                    case CustomItemTypes.MotherName:
                        if (person.Mother != null)
                        {
                            tmpIncludedItemFactContents = new IncludedItemFactContents(ReportUtils.FormatPersonName(person.Mother, options), options);
                        }
                        break;

                    case CustomItemTypes.SpouseName:
                        if (person.Spouse != null)
                        {
                            tmpIncludedItemFactContents = new IncludedItemFactContents(ReportUtils.FormatPersonName(person.Spouse, options), options);
                        }
                        break;

                    case CustomItemTypes.SpouseParents:
                        // With no spouse parents recorded, this still produces a row, and its
                        // value is an empty string.
                        if (person.Spouse != null)
                        {
                            string name = String.Empty;
                            if (person.Spouse.Father != null)
                                name += ReportUtils.FormatPersonName(person.Spouse.Father, options);
                            if (person.Spouse.Mother != null)
                            {
                                // The separator is added only when a father's name is already
                                // present. That way a mother listed alone has no leading comma.
                                if (name.Length > 0)
                                    name += ", ";
                                name += ReportUtils.FormatPersonName(person.Spouse.Mother, options);
                            }

                            tmpIncludedItemFactContents = new IncludedItemFactContents(name, options);
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
            return tmpIncludedItemFactContents;
        }

        /// <summary>
        /// Facts without a dated year are dropped before sorting. The method returns null when
        /// nothing is left, including for an empty input list.
        /// </summary>
        private static IFact FindFirstMarriageFact(IList<IFact> marriageFacts)
        {
            List<IFact> validFacts = new List<IFact>();
            foreach (var fact in marriageFacts)
            {
                if (fact.Date != null)
                {
                    if (fact.Date.Year != null)
                    {
                        validFacts.Add(fact);
                    }

                }
            }
            // List.Sort is not stable, so which of two marriages in the same year comes first is
            // not fixed.
            validFacts.Sort(CompareMarriageFactsByYear);

            if (validFacts.Count > 0)
            {
                return validFacts[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This mirrors GetOldestChild but takes the last entry after an ascending sort by birth
        /// year. Ties in year give an unspecified pick.
        /// </summary>
        private static IChild GetYoungestChild(IList<IChild> children)
        {
            List<IChild> validKids = new List<IChild>();
            foreach (var kid in children)
            {
                if (kid.Person.Birth != null && kid.Person.Birth.Date != null)
                {
                    if (kid.Person.Birth.Date.Year != null)
                    {
                        validKids.Add(kid);
                    }

                }
            }
            validKids.Sort(CompareByBirthYear);

            if (validKids.Count > 0)
            {
                return validKids[validKids.Count - 1];
            }
            else
            {
                return null;
            }
        }

    /// <summary>
    /// Init the FactLists based  on what is included 
    /// </summary>
    /// <returns></returns>
    private Dictionary<FactTypeID, List<IFact>> InitSharedFactDict()
    {
        var sharedDict 
            = new Dictionary<FactTypeID, List<IFact>>();

        // set up the fact type lists we identified earlier
        List<FactTypeID> allSharedTypes = GetSharedFactTypeIds();

        foreach (IRelationship childrelationship in person.GetRelationships(false))
        {
            foreach (FactTypeID factID in allSharedTypes)
            {
                IList<IFact> knownFactList = childrelationship.Facts.FindAll(factID);
                // A relationship with no Union fact gets a synthetic one carrying its auto
                // reference number, but only when union auto numbering is on.
                if(knownFactList.Count == 0 && factID == FactTypeID.UnionReferenceID && FTM.Shared.Settings.Default.AutoRINUnionEnabled)
                {
                    //add the auto rin union fact knownFactList 
                    var factTypeData = new FactTypeData(dataService.FactTypes.Get(factID));

                    var factData = new FactData();
                    factData.Type = factTypeData;

                    // This fact has no owner, unlike the person placeholder, because it stands in
                    // for a relationship value.
                    IFact autoRinFact = new Fact(null, factData);
                    autoRinFact.Text = childrelationship.GetAutoReferenceNumber();  
                    // This adds to the list returned by FindAll. The fact is then copied into
                    // factList below, so the dictionary holds it either way.
                    knownFactList.Add(autoRinFact);
                }
                // The same type id collects facts from every relationship, so the existing list is
                // extended rather than replaced.
                List<IFact> factList = (sharedDict.ContainsKey(factID)) ? sharedDict[factID] : new List<IFact>();

                factList.AddRange(knownFactList);

                sharedDict[factID] = factList;
            }
        }

        return sharedDict;
    }

        /// <summary>
        /// Duplicate ids are kept when an item type is listed more than once. InitSharedFactDict
        /// would then append the same relationship facts twice for that id.
        /// </summary>
        private List<FactTypeID> GetSharedFactTypeIds()
        {
            var sharedFactTypeIds = new List<FactTypeID>();
            foreach (IncludedItemOptions itemOptions in itemsToIncludeOptions.IncludedItemsList)
            {
                if (itemOptions.IsCustom == false)
                {
                    IFactType type = dataService.FactTypes.Get(itemOptions.FactTypeID);
                    bool shared = (type != null) && ((type.Info & FactTypeInfo.SharedFact) == FactTypeInfo.SharedFact);
                    if (shared)
                    {
                        sharedFactTypeIds.Add(itemOptions.FactTypeID);
                    }
                }
            }
            return sharedFactTypeIds;
        }

        /// <summary>
        /// Find the oldest of the children based on birth facts.  If no birth facts are found null is returned. 
        /// </summary>
        /// <param name="children">The IEnumerable of the children</param>
        /// <returns>The oldest child or null if none have upstanding birth facts.</returns>
        private static IChild GetOldestChild(IList<IChild> children)
        {
            // need to put the children into a List so as to work with the sort method below
            List<IChild> validKids = new List<IChild>();
            foreach (var kid in children)
            {
                if (kid.Person.Birth != null && kid.Person.Birth.Date != null)
                {
                    if (kid.Person.Birth.Date.Year != null)
                    {
                        validKids.Add(kid);
                    }

                }
            }
            validKids.Sort(CompareByBirthYear);

            if (validKids.Count > 0)
            {
                return validKids[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Compare to children based on their birth year.
        /// </summary>
        /// <param name="x">One of the children to be compared</param>
        /// <param name="y">Other of the children to be compared</param>
        /// <returns>a neging/zero/positive number representing the typical compare to def.</returns>
        private static int CompareByBirthYear(IChild x, IChild y)
        {
            // Both children were filtered to have a year, so the default of 0 is never reached
            // from the callers shown here.
            return x.Person.Birth.Date.Year.GetValueOrDefault().CompareTo(y.Person.Birth.Date.Year.GetValueOrDefault());
        }

        /// <summary>
        /// Compare two marriage facts based on their year component.
        /// </summary>
        /// <param name="marriageFactX">One of the marriage facts to be compared</param>
        /// <param name="marriageFactY">The other of the marriage facts to be compared</param>
        /// <returns>a negative/zero/positive number representing the typical compare to def.</returns>
        private static int CompareMarriageFactsByYear(IFact marriageFactX, IFact marriageFactY)
        {
            return new DateComparer().Compare(marriageFactX.Date, marriageFactY.Date);
        }


        #region for note related properties and functions

        public List<NoteContents> Notes
        {
            get { return allNotesContents; }
        }

  

        /// <summary>
        /// Function which generates all noes for the person from PUM options and include items options
        /// </summary>
        /// <returns></returns>
        private List<NoteContents> GenerateNotes()
        {
            // When notes are off, personNoteLookup stays as it was, an empty dictionary after
            // construction. The person notes sections below then add nothing.
            if (itemsToIncludeOptions.NotesInclude)
            {
                this.personNoteLookup = ReportUtils.GroupPersonNotesByType(person, itemsToIncludeOptions.NotesPersonInclude,
                                                                           itemsToIncludeOptions.NotesResearchInclude,
                                                                           itemsToIncludeOptions.NotesPrivateInclude);
            }

            //all the notes will be converted into note data contents for rich text printing
            List<NoteContents> tmpAllNotesContents = new List<NoteContents>();

            NoteContents tmpNoteContents;
            bool firstNote = true;
            if (personNoteLookup.ContainsKey(NoteType.General) && personNoteLookup[NoteType.General].Count > 0)
            {
                foreach (var note in personNoteLookup[NoteType.General])
                {
                    tmpNoteContents = new NoteContents();
                    // Only the first row of a section carries the heading text, and the following
                    // rows leave it empty. Notes of type Both go on to continue the Person heading
                    // by sharing firstNote.
                    tmpNoteContents.NoteTypeText = firstNote ? GlobalStrings.PersonNotes : String.Empty;
                    tmpNoteContents.NoteType = FGSNoteType.Person;
                    tmpNoteContents.NoteText = RTFUtils.ReplaceFontColorAlignment(note.Text, notesFont,
                                                                                  notesColor, notesAlignment, null);

                    tmpAllNotesContents.Add(tmpNoteContents);
                    firstNote = false;
                }
            }
            // Both notes are treated as person notes, so their NoteType is Person. A Both note
            // only gets the heading when there were no Person notes before it.
            if (personNoteLookup.ContainsKey(NoteType.Both) && personNoteLookup[NoteType.Both].Count > 0)
            {
                foreach (var note in personNoteLookup[NoteType.Both])
                {
                    tmpNoteContents = new NoteContents
                    {
                        NoteTypeText = firstNote ? GlobalStrings.PersonNotes : String.Empty,
                        NoteType = FGSNoteType.Person
                        , NoteText = RTFUtils.ReplaceFontColorAlignment(note.Text, notesFont, notesColor, notesAlignment, null)
                    };



                    tmpAllNotesContents.Add(tmpNoteContents);
                    firstNote = false;
                }
            }

            if (personNoteLookup.ContainsKey(NoteType.Research) && personNoteLookup[NoteType.Research].Count > 0)
            {
                // Research notes use their own flag, so they always start a new heading.
                bool firstNote2 = true;
                foreach (var note in personNoteLookup[NoteType.Research])
                {
                    tmpNoteContents = new NoteContents();
                    tmpNoteContents.NoteTypeText = firstNote2 ? GlobalStrings.ResearchNotes : String.Empty;
                    tmpNoteContents.NoteType = FGSNoteType.Research;
                    tmpNoteContents.NoteText = RTFUtils.ReplaceFontColorAlignment(note.Text, notesFont,
                                                                                  notesColor, notesAlignment, null);

                    tmpAllNotesContents.Add(tmpNoteContents);
                    firstNote2 = false;
                }
            }

            //add the Fact notes
            if (factNotesLookup.Count > 0)
            {
                bool firstNote2 = true;
                // This flattens the notes of all fact types into one Fact Notes section, in the
                // dictionary's enumeration order.
                foreach (var note in factNotesLookup.SelectMany(pair => pair.Value))
                {
                    tmpNoteContents = new NoteContents();
                    tmpNoteContents.NoteTypeText = firstNote2 ? GlobalStrings.FactNotes : String.Empty;
                    tmpNoteContents.NoteType = FGSNoteType.Fact;
                    tmpNoteContents.NoteText = RTFUtils.ReplaceFontColorAlignment(note.Text, notesFont,
                                                                                  notesColor, notesAlignment, null);

                    tmpAllNotesContents.Add(tmpNoteContents);
                    firstNote2 = false;
                }
            }

            //add the relationship notes
            if (itemsToIncludeOptions.NotesRelationshipInclude)
            {
                List<INote> relNotesList = GetAllRelationshipNotes();
                if (0 < relNotesList.Count)
                {
                    bool firstNote2 = true;
                    foreach (var note in relNotesList)
                    {
                        tmpNoteContents = new NoteContents();
                        tmpNoteContents.NoteTypeText = firstNote2 ? GlobalStrings.RelationshipNotes : String.Empty;
                        tmpNoteContents.NoteType = FGSNoteType.Relationship;
                        tmpNoteContents.NoteText = RTFUtils.ReplaceFontColorAlignment(note.Text, notesFont,
                                                                                      notesColor, notesAlignment, null);

                        tmpAllNotesContents.Add(tmpNoteContents);
                        firstNote2 = false;
                    }
                }

            }

            return tmpAllNotesContents;
        }       

        #endregion

        


        /// <summary>
        /// Iterates through all the relationships notes and adds them to the list based on type. 
        /// </summary>
        /// <returns></returns>
        private List<INote> GetAllRelationshipNotes()
        {
            List<INote> tmpRelNotes = new List<INote>();
            if (person != null)
            {
                foreach (IRelationship relationship in person.GetRelationships(false))
                {
                    INoteContainer relNoteContainer = relationship as INoteContainer;
                    if (relNoteContainer != null)
                    {
                        IEnumerable<INote> relationshipNotes = relNoteContainer.Notes.GetAll();

                        foreach (INote note in relationshipNotes)
                        {
                            // This follows the same precedence as the fact filter: public notes
                            // always count, and private notes count only when private notes are
                            // allowed.
                            if (note.IsPrivate && itemsToIncludeOptions.NotesPrivateInclude || !note.IsPrivate)
                            {
                                tmpRelNotes.Add(note);
                            }
                        }
                    }
                }
            }

            return tmpRelNotes;
        }

        #region Nested type: CompareFactContents

        private class CompareFactContents : IComparer<IncludedItemFactContents>
        {
            #region IComparer<IncludedItemFactContents> Members

            /// <summary>
            /// Nulls sort first. Custom items, and facts of different types, return 0, which leaves
            /// their relative position to the stable OrderBy.
            /// </summary>
            public int Compare(IncludedItemFactContents x, IncludedItemFactContents y)
            {
                int result = 0;
                if (x == null)
                {
                    if (y == null)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = -1;
                    }
                }
                else

                    if (y == null)
                    {
                        result = 1;
                    }
                    else
                    {
                        // custom items are not sorted
                        if (x.IsCustom == false && y.IsCustom == false)
                        {
                            // if they are the same fact type, sort by the date
                            if (x.Fact.Type.ID == y.Fact.Type.ID)
                            {
                                result = new FactDateComparer().Compare(x.Fact, y.Fact);
                            }
                        }
                    }

                return result;
            }

            #endregion
        }

        #endregion

        public sealed class IncludedItemFactContents
        {
            private readonly IFact fact;
            private readonly IncludedItemOptions includedItemOptions;
            private readonly string customFactValue;

            public IncludedItemFactContents(IFact fact, IncludedItemOptions includedItemOptions)
            {
                this.fact = fact;
                this.includedItemOptions = includedItemOptions;
            }

            /// <summary>
            /// Custom rows have no fact, so Fact is null for them. The sort comparer only reads
            /// Fact when neither item is custom.
            /// </summary>
            public IncludedItemFactContents(string customFactValue, IncludedItemOptions includedItemOptions) : this(null, includedItemOptions)
            {
                this.customFactValue = customFactValue;
            }
            public IFact Fact
            {
                get {return fact;}
            }

            public bool IsCustom
            {
                get { return includedItemOptions.IsCustom; }
            }

            public string CustomValue
            {
                get { return customFactValue; }
            }

            public IncludedItemOptions ItemOptions
            {
                get { return includedItemOptions; }
            }
        }
    }
}
