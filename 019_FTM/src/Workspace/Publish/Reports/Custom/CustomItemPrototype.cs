using FTM.Reports;
using FTM.Themes;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using FTM.Charting.Shared.Models;
using FTM.Reports.Utils;
using FTM.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System.Threading;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.Custom
{
    // A custom report item, before formatting is applied to it
    public class CustomItemPrototype
    {
        #region Public fields and properties

        public IPerson Person { get; }

        public CustomReportContext Context { get; }

        public IDataService DataService { get; }

        /// <summary>
        /// Convenience property that points to the previous custom item in
        /// a list of them. It helps with things like determining which
        /// titles can be hidden.
        /// </summary>
        public CustomItemPrototype PreviousItem { get; set; }

        #endregion Public fields and properties

        #region Private fields

        /// <summary>
        /// Holds a collection of all facts per type for this person. It is constructed on demand.
        /// </summary>
        private Dictionary<FactTypeID, List<IFact>> _factsMap;

        /// <summary>
        /// A map of facts that are shared between multiple people
        /// </summary>
        private Dictionary<FactTypeID, List<IFact>> _sharedFacts;

        /// <summary>
        /// The name of the person, which gets used both as the person's 
        /// name in the output listing and as the item's sorting field.
        /// </summary>
        private string _cachedPersonName;

        /// <summary>
        /// A cached list of all the person's relationships
        /// </summary>
        private IList<IRelationship> _cachedRelationships;

        /// The title of the item
        private string _title;

        /// <summary>
        /// The title's citation, if one was found
        /// </summary>
        private string _titleCitation;

        /// <summary>
        /// This gets set to true when the title is evaluated
        /// </summary>
        private bool _titleIsValid;

        /// <summary>
        /// The ID of the fact that the title came from
        /// </summary>
        private int _titleFactId;

        /// <summary>
        /// Indicates if the title is to be made visible in the output.
        /// This gets set by checking if the title matches the previous
        /// item's title
        /// </summary>
        private bool _titleIsVisible;

        /// <summary>
        /// Indicates that the person's name is used as the title
        /// </summary>
        private bool _nameUsedAsTitle;

        /// <summary>
        /// Lookup table for all fact notes
        /// </summary>
        private Dictionary<IFactType, List<INote>> _factNotesLookup;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// _factsMap is created here rather than on demand because GetFactsOfType locks on it, and
        /// a lock on null throws.
        /// </summary>
        internal CustomItemPrototype(IPerson p, CustomReportContext ctx, IDataService ds)
        {
            Person = p;
            Context = ctx;
            DataService = ds;

            _factsMap = new Dictionary<FactTypeID, List<IFact>>();
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// This resets the cached name, relationships, shared facts and title text, and clears
        /// _titleIsValid so EvalTitleIfNeeded rebuilds the title afterwards. It leaves _factsMap
        /// as it is, so loaded facts stay cached.
        /// </summary>
        public void ClearCaches()
        {
            _cachedPersonName = null;
            _cachedRelationships = null;
            _sharedFacts = null;
            _titleIsValid = false;
            _title = null;
            _titleCitation = null;
            _nameUsedAsTitle = false;
        }

        /// <summary>
        /// Create a formatted report item from a custom item prototype. This is where the
        /// formatting happens - everything of note that happens before this method is called
        /// creates unformatted information, just the data that needs to be displayed.
        /// </summary>
        /// <param name="idx">The index for this item on the report</param>
        /// <param name="src">The custom report source that holds this person and their data</param>
        public ReportDataItem CreateReportItem(int idx, CustomReportSource src)
        {
            // This must run before LoadFactDetails, which reads _nameUsedAsTitle to decide whether
            // the first Name fact is left out.
            EvalTitleIfNeeded();

            // Clear this lookup, so that it can be populated for this person
            _factNotesLookup = null;

            var items = new List<CustomReportSubitem>();

            // This iterates through included facts, properties, creating CustomReportSubitem
            // objects for each.
            LoadFactDetails(items, src);

            // Generate Person, Research, and Relationship notes
            GenerateNotes(items);

            // Process RTF inlines and add chunks to these inlines
            var processor = new ReportInlinesProcessor();

            // Add name chunk as hyperlink to the person only if no extra title facts exists.
            var titleExtras = _nameUsedAsTitle ? PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(Person) : null;
            // A hidden title passes null in place of the repeated text. Hyperlink extras go with
            // the title only when it is the person's own name.
            processor.AddChunkWithExtras(_titleIsVisible ? _title : null, PersonFormatUtilities.ChunkType.PersonName, titleExtras);
            // Add space between name chunk and citation chunk so that there will be a space between the hyperlinked name and citation
            if (titleExtras != null && string.IsNullOrEmpty(_titleCitation))
            {
                processor.AddChunk(" ", PersonFormatUtilities.ChunkType.Common);
            }
            // _titleCitation is set only while LoadFactDetails runs, by the skipped Name fact, so
            // this must stay after that call.
            processor.AddChunk(_titleCitation, PersonFormatUtilities.ChunkType.Citation);

            return new CustomReportItem(processor, items, idx, Context);
        }

        #endregion  Public methods

        #region Private methods

        /// <summary>
        /// Checks to see if the title has been evaluated and evaluates it if necessary
        /// </summary>
        private void EvalTitleIfNeeded()
        {
            if (_titleIsValid)
                return;

            // This lock stays held while the previous item's title is evaluated below. Locks are
            // therefore taken from later items toward earlier ones, and a chain of items with no
            // titles yet recurses once per earlier item.
            lock (this) // Don't let this item evaluate its title if another thread has already started doing so!
            {
                if (_titleIsValid)
                    return;

                // The flag is raised before any work. Monitor locks are re-entrant, so a nested
                // call on this item from the same thread returns at once instead of starting over.
                // The fields below are reset so nothing from an earlier evaluation survives.
                _titleIsValid = true;
                _title = null;
                _titleCitation = null;
                _nameUsedAsTitle = false;
                _titleFactId = 0;
                _titleIsVisible = true;

                var primarySortField = Context.ItemsOptions.PrimarySortField;

                // Without a primary sort field, the title stays null and is never compared with
                // the previous item.
                if (primarySortField == null)
                    return;

                // Get the facts of the specified type
                var facts = GetFactsOfType (primarySortField.SortFieldFactTypeId);

                // Null only when LoadFactsWithOptions got no options. The title then stays null,
                // counts as visible and is not compared with the previous item.
                if (facts == null)
                {
                    return;
                }

                //title has to be matching the sorting type, so we can't just take Person.Birth
                var fact = facts.FirstOrDefault();

                if (fact != null)
                {
                    if (fact.Type.ID == FactTypeID.Name)
                    {
                        // A Name title is the person's formatted name, not the fact text.
                        // _nameUsedAsTitle later drops the first Name fact from the list and sends
                        // its citation to the title.
                        _titleFactId = (int)fact.ID;
                        _title = ReportUtils.FormatPersonName(Person, Context.IncludedItemLookup[FactTypeID.Name]);
                        _nameUsedAsTitle = true;
                    }
                    else
                    {
                        switch (primarySortField.SortFactProperty)
                        {
                            case SortFactProperty.Date:
                                // Date titles leave _titleFactId at 0, so repeats are found by
                                // comparing the formatted text.
                                _title = fact.ToString("d");
                                break;
                            case SortFactProperty.Place:
                                // Place titles are matched by place ID, so facts that point at the
                                // same place hide the repeat. A fact without a place leaves 0 and
                                // falls back to text comparison.
                                _titleFactId = fact.Place?.ID.Value ?? 0;
                                _title = fact.ToString("p");
                                break;
                            default:
                                _titleFactId = (int)fact.ID;
                                _title = fact.ToString("t");
                                break;
                        }
                    }
                }

                // Take care of fact type no available, or this person didnt have the fact type requested
                if (string.IsNullOrEmpty(_title))
                {
                    // The placeholder is the localized "No" word, the fact type label and the sort
                    // property name inside angle brackets. With an invalid sort fact type, the
                    // title stays null or empty.
                    if (primarySortField.SortFieldFactTypeId.IsValid)
                    {
                        var factType = DataService.FactTypes.Get(primarySortField.SortFieldFactTypeId);
                        _title = "< " + FTM.UI.PublishModule.Properties.Resources.No + " " + factType.Label + " " + ReportUtils.GetSortFactPropertyAsLocalizedString(primarySortField.SortFactProperty) + " >";
                    }
                }

                // Are we making sure that titles don't repeat from one custom item to the previous?
                if (PreviousItem != null)
                {
                    // First, evaluate the previous title if we haven't yet
                    PreviousItem?.EvalTitleIfNeeded();

                    // If we shouldn't repeat titles, determine if our title is different from
                    // the previous item's title and then decide whether to show it or not
                    // Used ordinal comparison for speed.
                    if ((_titleFactId != 0 && _titleFactId == PreviousItem._titleFactId)
                      || (_titleFactId == 0 && PreviousItem._title?.Equals(_title) == true))
                    {
                        // A title is hidden when it repeats the previous item's. With a nonzero
                        // fact or place ID, only the IDs are compared, so two people whose names
                        // both read "John Smith" still both show. With ID 0, the strings are
                        // compared with ordinal Equals, so two people born on the same date show
                        // it only on the first.
                        _titleIsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Load the details of all facts for this person
        /// </summary>
        /// <param name="items">The list of items that will get details added to it</param>
        /// <param name="src">The custom report source that holds this person and their data</param>
        private void LoadFactDetails(List<CustomReportSubitem> items, CustomReportSource src)
        {
            // If the "skip name fact" setting ended up setting the title to the person's name,
            // we don't want to show this again in the items list:
            var skipNameFact = _nameUsedAsTitle;

            // Subitems come out in IncludedItemsList order. Options with an invalid FactTypeID
            // that are not custom add nothing.
            foreach (var options in Context.ItemsOptions.IncludedItemsList)
            {
                List<IFact> facts = null;

                // Handle facts here (as opposed to below, where we handle properties)
                if (options.FactTypeID.IsValid)
                {
                    // Assume we already have the facts cached, but if not go load the information.
                    // When fact notes are included, the facts are always loaded so their notes are
                    // collected for this report item.
                    if (Context.ItemsOptions.NotesFactInclude || _factsMap?.TryGetValue(options.FactTypeID, out facts) != true)
                    {
                        // Facts loaded here are not stored in _factsMap, so each CreateReportItem
                        // call loads them again. Fact types already in the map are reused without
                        // loading unless fact notes are included.
                        facts = LoadFactsWithOptions(options);
                    }

                    // Take each of these facts and create a CustomReportSubitem for it
                    foreach (var fact in facts ?? Enumerable.Empty<IFact>())
                    {
                        // skipNameFact is passed by ref and cleared by the first Name fact it
                        // skips, so only one Name fact is left out across all included options.
                        var resultFactDetail = CreateFactDetails(fact, options, src, ref skipNameFact);

                        if (resultFactDetail != null)
                        {
                            items.Add(resultFactDetail);
                        }
                    }
                }
                else if (options.IsCustom)
                {
                    // Handle property options while constructing our output
                    var propertyLabel = string.Empty;
                    switch (options.CustomType)
                    {
                        case CustomItemTypes.AgeAtFirstMarriage:
                        {
                            propertyLabel = GlobalStrings.AgeAtFirstMarriage + ":";
                            break;
                        }
                        case CustomItemTypes.AgeAtDeath:
                        {
                            propertyLabel = GlobalStrings.AgeAtDeath + ":";
                            break;
                        }
                        case CustomItemTypes.AgeAtBirthOfLastChild:
                        {
                            propertyLabel = GlobalStrings.AgeAtBirthOfLastChild + ":";
                            break;
                        }
                        case CustomItemTypes.AgeAtBirthOfFirstChild:
                        {
                            propertyLabel = GlobalStrings.AgeAtBirthOfFirstChild + ":";
                            break;
                        }
                        case CustomItemTypes.NumberOfChildren:
                        {
                            propertyLabel = GlobalStrings.NumberOfChildren + ":";
                            break;
                        }
                        case CustomItemTypes.FathersName:
                        {
                            propertyLabel = GlobalStrings.FatherName + ":";
                            break;
                        }
                        case CustomItemTypes.MothersName:
                        {
                            propertyLabel = GlobalStrings.MotherName + ":";
                            break;
                        }
                        case CustomItemTypes.SpousesName:
                        {
                            propertyLabel = GlobalStrings.SpouseName + ":";
                            break;
                        }
                        case CustomItemTypes.SpousesParentsNames:
                        {
                            propertyLabel = GlobalStrings.SpousesParentsNames + ":";
                            break;
                        }
                    }

                    // Add the subitem to the list
                    var factDetailProperty = FactContentsFromCustomReportItem(options);
                    // The subitem is added even when the value is null. A CustomType not listed
                    // above keeps an empty label.
                    items.Add(new CustomReportSubitem(propertyLabel, factDetailProperty, null, null, null, null, true, Context));
                }
            }
        }

        private CustomReportSubitem CreateFactDetails(IFact fact, IncludedItemOptions options, CustomReportSource src, ref bool skipNameFact)
        {
            CustomReportSubitem result = null;
            bool skipNameCitation = false;

            // The skipped Name fact produces no subitem, but its citations are still registered
            // below and become the title citation.
            if (fact.Type.ID == FactTypeID.Name && skipNameFact)
            {
                skipNameFact = false;
                skipNameCitation = true;
            }
            else
            {
                var itemLookup = this.Context.IncludedItemLookup;
                var factLabel = ReportUtils.GetFormattedFactLabel(fact, options, Context.ItemsOptions.FactsUseShortPlaceName);
                string factDateStr = null, factPlaceStr = null, factTextStr = null, factDetailStr = null;

                // This is a preferred name fact
                if (fact.Type.ID == FactTypeID.Name && ReportUtils.FactIsPreferredNameFact(Person, fact))
                {
                    factDetailStr = ReportUtils.FormatPersonName(Person, itemLookup[ FactTypeID.Name ]);
                }
                else
                 {
                    // The short place format below is set on the clone, not on fact.Formatter.
                    var factFormatter = (FactFormatInfo)fact.Formatter.Clone();
                    if (Context.ItemsOptions.FactsUseShortPlaceName)
                    {
                        factFormatter.PlaceFormat = "DN";
                    }

                    // A fact type with no entry in IncludedItemLookup gets no detail text, but its
                    // date, place and text are still filled in.
                    if (itemLookup.TryGetValue(fact.Type.ID, out var fmtOption))
                    {
                        factDetailStr = ReportUtils.FormatFactWithoutLabel(fact, fmtOption, factFormatter);
                    }

                    if (fact?.Date != null)
                    {
                        factDateStr = fact.Date.ToString();
                    }

                    if (fact?.Place != null)
                    {
                        factPlaceStr = fact.Place.ToString();
                    }
                    if (fact?.Text != null)
                    {
                        factTextStr = fact.Text.ToString();
                    }
                }

                result = new CustomReportSubitem(factLabel, factDetailStr, factDateStr, factPlaceStr, factTextStr, fact.Type.ID, false, Context);
            }

            // Are we including the citations?
            if (Context.ItemsOptions.CitationsInclude)
            {
                // Citations are registered with the source even for the skipped Name fact, so its
                // citation string is available for the title.
                src.Citations.AddCitationsForFact(fact);
                var citationStr = src.Citations.GetCitationString(fact as ICitationContainer);

                result?.AddCitationString(citationStr);

                if (skipNameCitation)
                {
                    _titleCitation = citationStr;
                }
            }

            return result;
        }

        /// <summary>
        /// Get a specific fact type for the person
        /// </summary>
        /// <param name="factTypeId">The type of fact to get (not the specific fact)</param>
        /// <returns>The requested fact if it exists, otherwise null</returns>
        private IFact GetFact(FactTypeID factTypeId)
        {
            // This returns the first fact in the order LoadFactsWithOptions left the list, which
            // is the sorted order unless only preferred facts were taken.
            return GetFactsOfType(factTypeId)?.FirstOrDefault();
        }

        private List<IFact> GetFactsOfType(FactTypeID factTypeId)
        {
            // Each fact type is loaded at most once per item while this lock is held, and the
            // result is cached even when it is null. The comparer and EvalTitleIfNeeded both fill
            // the map through here.
            lock (_factsMap)
            {
                // Load the specific facts for the requested fact type if necessary
                if (!_factsMap.TryGetValue(factTypeId, out var facts))
                {
                    facts = LoadFactsOfType(factTypeId);
                    _factsMap.Add(factTypeId, facts);
                }

                // Return the facts
                return facts;
            }
        }

        /// <summary>
        /// Loads all facts of a particular fact type. This will load the information in the 
        /// way specified by the current options, including items like preferred facts only.
        /// </summary>
        /// <param name="factTypeId">The type of facts to load</param>
        /// <returns>A list of facts for the person. It is possible for this list to be empty.</returns>
        private List<IFact> LoadFactsOfType(FactTypeID factTypeId)
        {
            var options = Context.IncludedItemLookup[factTypeId];
            return LoadFactsWithOptions(options);
        }

        /// <summary>
        /// Loads all facts of a particular fact type. This will load the information in the 
        /// way specified by the current options, including items like preferred facts only.
        /// </summary>
        /// <param name="options">Describes which facts should be included and how</param>
        /// <returns>A list of facts for the person. It is possible for this list to be empty.</returns>
        private List<IFact> LoadFactsWithOptions(IncludedItemOptions options)
        {
            if (options == null)
            {
                return null;
            }

            var facts = new List<IFact>();

            if (options.FactTypeID.IsValid)
            {
                var factTypeId = options.FactTypeID;
                // Preferred-only applies only when both the report-wide option and this item's own
                // option ask for it.
                var preferredOnly = Context.ItemsOptions.FactsIncludeOnlyPreferred && options.FactOptionsIncludeOnlyPreferred;

                var factType = DataService.FactTypes.Get(factTypeId);

                bool isShared = factType != null && factType.Info.IsShared();

                var sharedFactLookup = isShared && Context.FactIdIsInSharedFacts(factTypeId, DataService) ? GetSharedFacts() : null;
                List<IFact> groupedFacts = null;

                if (isShared && sharedFactLookup?.TryGetValue( factTypeId, out groupedFacts ) == true)
                {
                    // If this is a shared fact type, load the facts that apply to all the relationships.
                    // Take all non-preferred facts; if preferred only, we take just the preferred ones
                    if (!preferredOnly)
                    {
                        // This sorts the list held in _sharedFacts in place, so the cached list
                        // keeps this order for later loads.
                        groupedFacts.Sort(new ReportUtils.PreferredFactComparer(Person));
                        facts.AddRange(groupedFacts);
                    }
                    else
                    {
                        foreach (var fact in groupedFacts)
                        {
                            if (Utils.FactIsPreferred(Person, fact))
                                facts.Add(fact);
                            else if (fact.Type.ID == FactTypeID.UnionReferenceID && !ListContainsType(facts, fact.Type.ID) && Person.Facts.GetPreferred(FactTypeID.UnionReferenceID) == null)
                            {
                                // A Union RIN that is not preferred is added only while none is in
                                // the list yet and the person has no preferred one. For example,
                                // three unions with generated RINs and none preferred give just
                                // the first.
                                facts.Add(fact);
                            }
                        }
                    }
                }
                else
                {
                    // Just handle normal fact types. Take all non-preferred facts; if preferred only, we
                    // take just the preferred ones
                    if (!preferredOnly)
                    {
                        facts.AddRange(Person.Facts.FindAll(factTypeId));
                        // insure default sorting for facts
                        facts.Sort(new ReportUtils.PreferredFactComparer(Person));
                    }
                    else
                    {
                        var preferredFact = Person.Facts.GetPreferred(factTypeId);
                        if (preferredFact != null)
                            facts.Add(preferredFact);
                    }
                }

                // If nothing was found, create a blank fact and add it to the list
                if (facts.Count == 0)
                {
                    // With no matching facts, a blank fact of the type stands in. It is kept when
                    // blank facts are included, or when an auto person RIN fills its text;
                    // otherwise the list stays empty.
                    var typeData = new FactTypeData(factType);

                    var factData = new FactData() { Type = typeData };
                    IFact blankFact = new Fact(this, factData);
                    bool isFactAdded = false;

                    if (Context.ItemsOptions.FactsIncludeBlankFacts)
                    {
                        facts.Add(blankFact);
                        isFactAdded = true;
                    }

                    // Add a generated RIN, if the options tell us to
                    if (factType.ID == FactTypeID.PersonReferenceID && !isShared && Settings.Default.AutoRINPersonEnabled && this.Person != null)
                    {
                        // The generated RIN is added even when blank facts are excluded. When
                        // blanks are included, the blank already in the list receives this text.
                        blankFact.Text = Person.GetAutoReferenceNumber();

                        if (!isFactAdded)
                        {
                            facts.Add(blankFact);
                        }
                    }
                }
                facts.RemoveAll(f => f.IsPrivate && !Context.ItemsOptions.FactsIncludePrivateFacts);

                if (this.Context.ItemsOptions.NotesFactInclude)
                {
                    // Grab notes for fact and sort by fact type
                    foreach (var factNotesByType in ReportUtils.GroupFactNotesByType(facts, this.Context.ItemsOptions.NotesPrivateInclude))
                    {
                        if (_factNotesLookup == null)
                        {
                            _factNotesLookup = new Dictionary<IFactType, List<INote>>();
                        }

                        if(!_factNotesLookup.TryGetValue(factNotesByType.Key, out var notesList))
                        {
                            notesList = new List<INote>();
                            _factNotesLookup.Add(factNotesByType.Key, notesList);
                        }

                        // Notes build up per fact type across loads until CreateReportItem clears
                        // the lookup.
                        notesList.AddRange(factNotesByType.Value);
                    }
                }
            }

            return facts;
        }

        /// <summary>
        /// Add Person, Research, and Relationship notes as custom item prototypes. These get
        /// created based on what's in the right-hand options, under "Notes". This relies upon
        /// having already created custom item prototypes for any included facts, so it will
        /// be noticed that it checks to see if some of these already exist before creating
        /// new ones.
        /// </summary>
        /// <param name="items">List of items generated for what should be displayed in this custom report</param>
        private void GenerateNotes(List<CustomReportSubitem> items)
        {
            // Determine if Notes are to be included
            var options = Context.ItemsOptions;
            if (!options.NotesInclude)
                return;

            var isFirst = true;

            // Determine what person notes & research notes to include
            var notesPerType = ReportUtils.GroupPersonNotesByType(Person, options.NotesPersonInclude, options.NotesResearchInclude, options.NotesPrivateInclude);

            if (notesPerType.TryGetValue(NoteType.General, out var notesList))
            {
                foreach (var note in notesList)
                {
                    items.Add(new CustomReportSubitem(isFirst ? GlobalStrings.PersonNotes : string.Empty, FormatUtils.TextFromRTF(note.Text), null, null, null, null, false, Context));
                    isFirst = false;
                }
            }

            // isFirst carries over from the Common loop, so Common and Temporary notes share one
            // Person notes heading.
            if (notesPerType.TryGetValue(NoteType.Temporary, out notesList))
            {
                foreach (var note in notesList)
                {
                    items.Add(new CustomReportSubitem(isFirst ? GlobalStrings.PersonNotes : string.Empty, FormatUtils.TextFromRTF(note.Text), null, null, null, null, false, Context));
                    isFirst = false;
                }
            }

            if (notesPerType.TryGetValue(NoteType.Research, out notesList))
            {
                // Research notes get their own heading, separate from Person notes.
                var isFirstResearch = true;

                foreach (var note in notesList)
                {
                    items.Add(new CustomReportSubitem(isFirstResearch ? GlobalStrings.ResearchNotes : string.Empty, FormatUtils.TextFromRTF(note.Text), null, null, null, null, false, Context));
                    isFirstResearch = false;
                }
            }

            // Add the fact notes if any we're collected
            if (this._factNotesLookup != null && this._factNotesLookup.Count > 0)
            {
                bool isFirstFactNote = true;

                // Fact notes come out grouped by fact type, in the enumeration order of the
                // Dictionary.
                foreach (var note in this._factNotesLookup.SelectMany(pair => pair.Value))
                {
                    items.Add(new CustomReportSubitem(isFirstFactNote ? GlobalStrings.FactNotes : string.Empty, FormatUtils.TextFromRTF(note.Text), null, null, null, null, false, Context));
                    isFirstFactNote = false;
                }
            }

            // Check to see if we include notes about relationships
            if (options.NotesRelationshipInclude)
            {
                // Look through relationships, gathering all notes
                List<INote> efficientList = null;

                // efficientList stays null when nothing qualifies, and then no Relationship notes
                // heading is written.
                if (Person != null)
                {
                    var relations = GetPersonRelationships();

                    foreach (var relation in relations)
                    {
                        var container = relation as INoteContainer;
                        if (container != null)
                        {
                            var relationshipNotes = container.Notes.GetAll();

                            foreach (var note in relationshipNotes)
                            {
                                if (!note.IsPrivate || (note.IsPrivate && options.NotesPrivateInclude))
                                {
                                    if (efficientList == null)
                                    {
                                        efficientList = new List<INote>();
                                    }
                                    efficientList.Add(note);
                                }
                            }
                        }
                    }
                }

                if (efficientList != null && efficientList.Count > 0)
                {
                    var isFirstNote = true;
                    foreach (var note in efficientList)
                    {
                        items.Add(new CustomReportSubitem(isFirstNote ? GlobalStrings.RelationshipNotes : string.Empty, FormatUtils.TextFromRTF(note.Text), null, null, null, null, false, Context));
                        isFirstNote = false;
                    }
                }
            }
        }

        // Gather the non-repeating facts from all of the person's relationships
        private Dictionary<FactTypeID, List<IFact>> GetSharedFacts()
        {
            if (_sharedFacts == null)
            {
                // EvalTitleIfNeeded holds this same lock while it loads facts, and that path can
                // reach here through LoadFactsWithOptions. The re-entrant Monitor lets the same
                // thread through instead of blocking.
                lock (this)
                {
                    if (_sharedFacts == null)
                    {
                        var sharedFacts = new Dictionary<FactTypeID, List<IFact>>();

                        // Get shared fact type IDs from the report options by removing
                        // all fact types with the "repeat for each" flag.
                        var factTypeIds = Context.GetSharedFactTypeIds(DataService);

                        // An empty type list leaves an empty map. Later lookups then miss, and
                        // LoadFactsWithOptions falls back to the person's own facts.
                        if (factTypeIds.Count > 0)
                        {
                            List<IFact> rootFacts = null;

                            // For each of this person's relationships, get all the appropriate facts
                            foreach (var relationship in GetPersonRelationships())
                            {
                                foreach (var factTypeId in factTypeIds)
                                {
                                    var foundFacts = relationship.Facts.FindAll(factTypeId);

                                    // Determine if we should make an RIN fact for this union (if needed & enabled):
                                    if (foundFacts.Count == 0 &&
                                        factTypeId == FactTypeID.UnionReferenceID &&
                                        Settings.Default.AutoRINUnionEnabled)
                                    {
                                        // A union with no Union RIN gets a generated one when the
                                        // setting allows. It has no owner and joins only that
                                        // relationship's found facts.
                                        var typeData = new FactTypeData(DataService.FactTypes.Get(factTypeId));

                                        var factData = new FactData() { Type = typeData };
                                        var autoRIN = new Fact(null, factData);

                                        autoRIN.Text = relationship.GetAutoReferenceNumber();
                                        foundFacts.Add(autoRIN);
                                    }

                                    // Facts of one type from all relationships are concatenated in
                                    // relationship order. For example, two marriages with one
                                    // Union fact each give a two-item list.
                                    rootFacts = !sharedFacts.ContainsKey( factTypeId ) ? new List<IFact>() : sharedFacts[factTypeId];
                                    rootFacts.AddRange(foundFacts);
                                    sharedFacts[factTypeId] = rootFacts;
                                }
                            }
                        }

                        _sharedFacts = sharedFacts;
                    }
                }
            }

            return _sharedFacts;
        }

        private static bool ListContainsType(List<IFact> facts, FactTypeID factTypeId)
        {
            foreach (var fact in facts)
            {
                if (fact != null && fact.Type.ID == factTypeId)
                {
                    return true;
                }
            }
            return false;
        }


        // Returns the text for the custom report item, or null if there is none
        private string FactContentsFromCustomReportItem(IncludedItemOptions options)
        {
            try
            {
                switch (options.CustomType)
                {
                    case CustomItemTypes.AgeAtBirthOfFirstChild:
                    {
                        // GetOldestChild ignores children without a birth year. If no child is
                        // dated, the value is null.
                        IChild oldestChild = GetOldestChild(Person.GetChildren());

                        if (oldestChild?.Person?.Birth?.Date != null)
                        {
                            if (Person.Birth?.Date != null)
                            {
                                // Age is the difference of birth years only. A parent born in
                                // December 1850 and a child born in January 1875 gives 25, though
                                // 24 full years had passed.
                                int? age = oldestChild.Person.Birth.Date.Year - Person.Birth.Date.Year;

                                return age.ToString();
                            }
                        }

                        break;
                    }
                    case CustomItemTypes.AgeAtBirthOfLastChild:
                    {
                        IChild youngestChild = GetYoungestChild(Person.GetChildren());

                        if (youngestChild?.Person?.Birth?.Date != null)
                        {
                            if (Person.Birth?.Date != null)
                            {
                                int? age = youngestChild.Person.Birth.Date.Year - Person.Birth.Date.Year;

                                return age.ToString();
                            }
                        }

                        break;
                    }
                    case CustomItemTypes.AgeAtDeath:
                    {
                        // Only SDNDate birth and death dates give an age; any other date kind
                        // leaves the value null.
                        if (Person.Birth?.Date is SDNDate && Person.Death?.Date is SDNDate)
                        {
                            return new Age((SDNDate) Person.Birth.Date,
                                    (SDNDate) Person.Death.Date, false).ToString();
                        }

                        break;
                    }
                    case CustomItemTypes.AgeAtFirstMarriage:
                    {
                        var unionFacts = new List<IFact>();

                        foreach (var r in GetPersonRelationships())
                        {
                            unionFacts.AddRange(r.Facts.FindAll(FactTypeID.Marriage));
                        }

                        // Union facts from every relationship are pooled, and the earliest dated
                        // one is taken.
                        var fact = FindFirstMarriageFact(unionFacts);
                        if (!(fact?.Date?.Year is null) && !(Person.Birth?.Date?.Year is null))
                        {
                            // As with the child ages, only years count. A wedding in March 1880
                            // for someone born in November 1860 gives 20, not 19.
                            var age = fact.Date.Year - Person.Birth.Date.Year;

                            return age.ToString();
                        }
                        break;
                    }
                    case CustomItemTypes.NumberOfChildren:
                    {
                        // This counts every child GetChildren returns, dated or not.
                        int totalChildren = Person.GetChildren().Count;

                        return totalChildren.ToString();
                    }
                    case CustomItemTypes.FathersName:
                    {
                        if (Person.Father != null)
                        {
                            return ReportUtils.FormatPersonName(Person.Father, options);
                        }

                        break;
                    }
                    case CustomItemTypes.MothersName:
                    {
                        if (Person.Mother != null)
                        {
                            return ReportUtils.FormatPersonName(Person.Mother, options);
                        }
                        break;
                    }
                    case CustomItemTypes.SpousesName:
                    {
                        if (Person.Spouse != null)
                        {
                            return ReportUtils.FormatPersonName(Person.Spouse, options);
                        }

                        break;
                    }
                    case CustomItemTypes.SpousesParentsNames:
                    {
                        if (Person.Spouse != null)
                        {
                            // The result is "Father, Mother", either name alone, or an empty
                            // string when the spouse has neither parent. An empty string differs
                            // from the null returned when there is no spouse.
                            var name = string.Empty;

                            if (Person.Spouse.Father != null)
                            {
                                name += ReportUtils.FormatPersonName(Person.Spouse.Father, options);
                            }

                            if (Person.Spouse.Mother != null)
                            {
                                if (name.Length > 0)
                                {
                                    name += ", ";
                                }
                                name += ReportUtils.FormatPersonName(Person.Spouse.Mother, options);
                            }

                            return name;
                        }
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            // This is reached when there is no value and after any exception in the lookups above,
            // which is swallowed. The subitem then shows no value.
            return null;
        }

        /// <summary>
        /// Gets the oldest child of a person
        /// </summary>
        /// <param name="children">
        /// A list of the person's children
        /// </param>
        /// <returns>
        /// Returns the oldest child or null if no children were found
        /// </returns>
        private static IChild GetOldestChild (IList<IChild> children)
        {
            // Only birth years are compared, and ties keep the earlier child in the list because
            // the replace test is strict.
            IChild oldestChild = null;

            foreach (var child in children)
            {
                if (child.Person.Birth?.Date?.Year != null)
                {
                    if (oldestChild == null)
                    {
                        oldestChild = child;
                    }
                    else if (oldestChild.Person.Birth.Date.Year > child.Person.Birth.Date.Year)
                    {
                        oldestChild = child;
                    }
                }
            }

            return oldestChild;
        }

        /// <summary>
        /// Gets the youngest child of a person
        /// </summary>
        /// <param name="children">
        /// A list of the person's children
        /// </param>
        /// <returns>
        /// Returns the youngest child or null if no children were found
        /// </returns>
        private static IChild GetYoungestChild (IList<IChild> children)
        {
            // Only birth years are compared, and ties keep the earlier child in the list because
            // the replace test is strict.
            IChild youngestChild = null;

            foreach (var child in children)
            {
                if (child.Person.Birth?.Date?.Year != null)
                {
                    if (youngestChild == null)
                    {
                        youngestChild = child;
                    }
                    else if (youngestChild.Person.Birth.Date.Year < child.Person.Birth.Date.Year)
                    {
                        youngestChild = child;
                    }
                }
            }

            return youngestChild;
        }

        /// <summary>
        /// Gets the oldest marriage fact associated with the person
        /// </summary>
        /// <param name="unionFacts">
        /// A list of all the marriage facts associated with the person
        /// </param>
        /// <returns>
        /// Returns the oldest marriage fact if there is one
        /// </returns>
        private static IFact FindFirstMarriageFact(IList<IFact> unionFacts)
        {
            IFact firstUnionFound = null;
            // The comparer is created at the second dated fact; the first dated fact needs no
            // comparison.
            DateComparer dateComparer = null;

            foreach (var unionFact in unionFacts)
            {
                if (unionFact.Date?.Year != null)
                {
                    if ( firstUnionFound != null )
                    {
                        // A later fact replaces the current one only when it is strictly earlier,
                        // so equal dates keep the first in list order.
                        if ( ( dateComparer ?? ( dateComparer = new DateComparer() ) ).Compare(firstUnionFound.Date, unionFact.Date) <= 0)
                        {
                            continue;
                        }
                    }

                    firstUnionFound = unionFact;
                }
            }

            return firstUnionFound;
        }

        private string GetPersonName(string nameFormatString, PersonFormatInfo nameFormatInfo)
        {
            // The first format passed is cached and returned for any later format until
            // ClearCaches. Each comparer always passes the same format.
            if (_cachedPersonName == null)
            {
                _cachedPersonName = Person.ToString(nameFormatString, nameFormatInfo);
            }
            return _cachedPersonName;
        }

        private IList<IRelationship> GetPersonRelationships()
        {
            if (_cachedRelationships == null)
            {
                // The result is cached until ClearCaches.
                _cachedRelationships = Person.GetRelationships(false);
            }
            return _cachedRelationships;
        }

        #endregion // Private methods

        #region Comparer implementation

        /// <summary>
        /// Orders prototypes by the primary sort field, then by the secondary one on ties, and
        /// checks for cancellation on every call.
        /// </summary>
        public class Comparer : IComparer<CustomItemPrototype>
        {
            private readonly FactSortField _field1;
            private readonly FactSortField _field2;
            private readonly IncludedItemOptions _nameOptions;
            private readonly PersonFormatInfo _nameFormatInfo;
            private CancellationToken _cancellationToken;

            private Lazy<DateComparer> _dateComparer = new Lazy<DateComparer>(() => new DateComparer());
            private Lazy<PlaceComparer> _placeComparer = new Lazy<PlaceComparer>(() => new PlaceComparer());
            private Lazy<TaldaTor.Shared.Data.AlphaNumericComparer> _alphanumComparer = new Lazy<TaldaTor.Shared.Data.AlphaNumericComparer>(() => new TaldaTor.Shared.Data.AlphaNumericComparer());

            public Comparer(FactSortField primarySortField, FactSortField secondarySortField, IncludedItemOptions nameOptions, CancellationToken token)
            {
                _field1 = primarySortField;
                _field2 = secondarySortField;

                _nameOptions = nameOptions;
                _nameFormatInfo = ReportUtils.PersonFormatInfoFactory(_nameOptions);
                _cancellationToken = token;
            }

            public int Compare(CustomItemPrototype x, CustomItemPrototype y)
            {
                // This is checked on every comparison, so a long sort can be abandoned by throwing
                // OperationCanceledException out through the sort.
                _cancellationToken.ThrowIfCancellationRequested();

                int sort = 0;
                // Null items sort before non-null ones, and two nulls are equal. This is not
                // reversed for descending order.
                if (x == null)
                {
                    sort = y == null ? 0 : -1;
                }
                else if (y == null)
                {
                    sort = 1;
                }
                else
                {
                    sort = CompareFields(_field1, x, y);

                    // Only compare on the secondary field if the primary field says two objects are the same
                    if (sort == 0 && _field2 != null)
                    {
                        sort = CompareFields(_field2, x, y);
                    }
                }

                return sort;
            }

            private int CompareFields(FactSortField sortField, CustomItemPrototype x, CustomItemPrototype y)
            {
                // Both facts are loaded and cached on the items before the branch, even for a Name
                // sort.
                IFact xFact = x.GetFact(sortField.SortFieldFactTypeId);
                IFact yFact = y.GetFact(sortField.SortFieldFactTypeId);

                int sort;
                
                // x or y fact may be null.  use IComparable of the facts passed to comparer
                if (sortField.SortFieldFactTypeId == FactTypeID.Name)
                {
                    var name1 = x.GetPersonName(_nameOptions.NameFormatString, _nameFormatInfo);
                    var name2 = y.GetPersonName(_nameOptions.NameFormatString, _nameFormatInfo);
                    // string.CompareTo is culture-sensitive under the current culture, unlike the
                    // ordinal check used to hide repeated titles.
                    sort = name1.CompareTo(name2);
                }
                else
                {
                    switch (sortField.SortFactProperty)
                    {
                        case SortFactProperty.Date:
                            // A person missing the fact passes null, so where missing values land
                            // depends on each comparer's null handling.
                            sort = _dateComparer.Value.Compare(xFact?.Date, yFact?.Date);
                            break;
                        case SortFactProperty.Place:
                            sort = _placeComparer.Value.Compare(xFact?.Place, yFact?.Place);
                            break;
                        default:   // Text
                            sort = _alphanumComparer.Value.Compare(xFact?.Text, yFact?.Text);
                            break;
                    }
                }

                // If sorting direction is descending, also reverse the sorting that we just did.
                // This works because zero always means equal, we don't need to special-case it.
                if (sortField.SortDirection == SortDirection.Descending)
                {
                    // Only this field's result is flipped, so the primary and secondary fields can
                    // sort in opposite directions.
                    sort = -sort;
                }

                return sort;
            }
        }

        #endregion Comparer implementation
    }
}
