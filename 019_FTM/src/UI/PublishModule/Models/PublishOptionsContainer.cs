/*
 * Builds the data behind one row of a person report, plus the preparer's contact block.
 * PreparerInfo flattens a SubmitterInfo into a single name and a multi-line address.
 * SortableReportItem is set up in its constructor: it builds option lookups, builds the person's
 * fact list, works out the sort-field text shown for the row and keeps one fact per type for
 * LookupFact. The caller must then run CreateFactDetails, which fills the RTF fact details and a
 * shared citation dictionary, before ReplaceSourceIdWithSourceNumberReportReference can turn each
 * detail's citation ids into superscript numbers. NotesCollection and FactDetailCollection
 * implement ITypedList so that data binding can see their element properties even when the lists
 * are empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.Reports;

namespace FTM.UI.PublishModule.Models
{
    /// <summary>
    /// Read-only preparer details taken from a SubmitterInfo when the object is built; a null
    /// submitter leaves all four values null.
    /// </summary>
    public sealed class PreparerInfo
    {
        private string name;
        private string phone;
        private string email;
        private string address;

        public PreparerInfo(SubmitterInfo submitterInfo)
        {
            Init(submitterInfo);
        }

        /// <summary>
        /// Name parts are joined with single spaces only between non-empty parts: FirstName "Ann",
        /// an empty MiddleName and LastName "Lee" give "Ann Lee". A leading null name is fine,
        /// because appending to a null string treats it as empty.
        /// </summary>
        private void Init(SubmitterInfo submitterInfo)
        {
            if (submitterInfo != null)
            {
                name = submitterInfo.FirstName;

                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(submitterInfo.MiddleName))
                    name += " ";

                name += submitterInfo.MiddleName;

                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(submitterInfo.LastName))
                    name += " ";

                name += submitterInfo.LastName;

                address = submitterInfo.Address;

                if (!String.IsNullOrEmpty(address) && !String.IsNullOrEmpty(submitterInfo.AddressLine2))
                    address += "\n";

                address += submitterInfo.AddressLine2;

                // The city/state/postcode line starts on a new line only when there is already
                // some address text and at least one of those three parts is present.
                if (!String.IsNullOrEmpty(address))
                    if (!String.IsNullOrEmpty(submitterInfo.City) || !String.IsNullOrEmpty(submitterInfo.State) ||
                        !String.IsNullOrEmpty(submitterInfo.PostalCode))
                        address += "\n";

                address += submitterInfo.City;

                if (!String.IsNullOrEmpty(submitterInfo.City) && !String.IsNullOrEmpty(submitterInfo.State))
                    address += ", ";

                address += submitterInfo.State;

                // The postal code always follows one space, so City "Springfield", State "IL" and
                // PostalCode "62701" give "Springfield, IL 62701".
                address = address + " " + submitterInfo.PostalCode;

                // The previous step always leaves at least a space, so the address is never empty
                // here and only a non-empty Country decides whether a newline comes before it.
                if (!String.IsNullOrEmpty(address) && !String.IsNullOrEmpty(submitterInfo.Country))
                    address += "\n";

                address += submitterInfo.Country;

                phone = submitterInfo.Telephone;

                email = submitterInfo.Email;
            }
        }

        public string Name
        {
            get { return name; }
        }

        public string Phone
        {
            get { return phone; }
        }

        public string Email
        {
            get { return email; }
        }

        public string Address
        {
            get { return address; }
        }
    }

    // <summary>
    // A display representation of a person that can be sorted
    // </summary>

    public sealed class SortableReportItem
    {
        // <remarks>
        // IPerson that this represents
        // </remarks>

        private readonly IPerson person;
        /// <summary>
        /// Holds the person's included facts, custom values and notes, built by
        /// BuildIncludedItemsData in the constructor.
        /// </summary>
        private readonly  PersonIncludedItemsFactList personFactList;
        private readonly FactSortField primarySortField;
        /// <summary>
        /// Text shown for the row's sort field; it stays empty when there is no sort field or when
        /// no placeholder can be built.
        /// </summary>
        private string displayableField = String.Empty;
        private readonly ItemsToIncludeOptions itemsToIncludeOptions;
        /// <summary>
        /// Keyed by int so that standard fact types and custom item types share one table; the
        /// fact-formatting calls below look their options up here.
        /// </summary>
        private readonly Dictionary<int, IncludedItemOptions> includedItemsLookup = new Dictionary<int, IncludedItemOptions>();
        /// <summary>
        /// Holds at most one fact per standard fact type and answers LookupFact; custom items are
        /// never stored.
        /// </summary>
        private readonly Dictionary<FactTypeID, IFact> factLookup = new Dictionary<FactTypeID, IFact>();
        private readonly  FactDetailCollection factDetails;
        private readonly Font textFont;
        private readonly Color textColor;
        private readonly TextAlignment textAlignment;


        /// <summary>
        /// The order of steps matters. includedItemsLookup must be complete, including the forced
        /// PersonName entry, before the displayable field and the fact details index it. The fact
        /// list must be built before either of them reads IncludedItemsFactsContents.
        /// Dictionary.Add throws if IncludedItemsList holds the same key twice.
        /// </summary>
        public SortableReportItem(IPerson person, ItemsToIncludeOptions itemsToIncludeOptions, IDataService dataService, 
            FactSortField primaryField, FontOptions fontOptions)
            
        {
            this.person = person;
            this.itemsToIncludeOptions = itemsToIncludeOptions;

            // For performance, store a lookup by ID (int) for standard fact types or custom field
            //  type (int), and store a lookup by ID (FactTypeID) for standard fact types.
            // We won't store custom fact types in the latter lookup.
            foreach (var includedItem in itemsToIncludeOptions.IncludedItemsList)
            {
                if (!includedItem.IsCustom)
                {
                    includedItemsLookup.Add((int)includedItem.FactTypeID, includedItem);
                }
                else
                {
                    includedItemsLookup.Add((int)includedItem.CustomType, includedItem);
                }
            }
            // add a person field even if it isn't in the list
            if (!includedItemsLookup.ContainsKey((int)FactTypeID.PersonName))
                includedItemsLookup.Add((int)FactTypeID.PersonName, new IncludedItemOptions());

            this.primarySortField = primaryField;

            // BuildIncludedItemsData fills IncludedItemsFactsContents, which
            // InitDisplayableFieldFromPrimarySortField and the fact lookup loop below both read.
            personFactList = new PersonIncludedItemsFactList(person, itemsToIncludeOptions, dataService,fontOptions);
            personFactList.BuildIncludedItemsData();
            InitDisplayableFieldFromPrimarySortField(dataService);

            // Build a lookup holding one fact per fact type.
            foreach (var fact in from includedItem in personFactList.IncludedItemsFactsContents where !includedItem.IsCustom
                                 where !factLookup.ContainsKey(includedItem.Fact.Type.ID) 
                                 select includedItem.Fact)
            {
                // Parent relationship and pedigree facts are accepted even when they are not
                //  preferred; all other fact types only keep a preferred fact.
                if (fact.Type.ID == FactTypeID.FSParentsRelation || fact.Type.ID == FactTypeID.Pedigree)
                {
                    factLookup.Add(fact.Type.ID, fact);
                }
                else if (Utils.FactIsPreferred(person, fact))
                {
                    // The query runs lazily, so its ContainsKey filter sees facts added in earlier
                    // passes. The first preferred fact of a type is kept, and an earlier
                    // non-preferred fact of that type does not block a later preferred one.
                    factLookup.Add(fact.Type.ID, fact);
                }
            }
            // Stays empty until CreateFactDetails runs.
            factDetails = new FactDetailCollection();
            FTM.Charting.Shared.Models.TextOptions t;
            // The font, colour and alignment of the Text element are used for every detail this
            // item renders; the colour is stored as a name and converted with Color.FromName.
            fontOptions.TextOptionsDictionary.TryGetValue((int) FontOptions.ElementType.Text,out t);
            textFont = t.TextFont;
            textColor = Color.FromName(t.TextColor);
            textAlignment = t.TextAlignment;
        }
        /// <summary>
        /// This method creates the fact details and citations in every fact detail. 
        /// It also fills a dictionary of citations.
        /// </summary>
        /// <param name="citationDictionary"> dictionary that receives the citations found in the facts. </param>
        public void CreateFactDetails(Dictionary<int, ICitation> citationDictionary)
        {
            // Each pass starts a blank FactDetail. A standard fact may be left out of factDetails
            // when it repeats the sort-field text, while a custom item always adds one detail.
            foreach (var includedItem in personFactList.IncludedItemsFactsContents)
            {
                var factDetail = new FactDetail();
                if (!includedItem.IsCustom)
                {
                    var fact = includedItem.Fact;
                    // Works on the clone returned by Clone() rather than on fact.Formatter itself,
                    // so the short place format "DN" is applied only to this output.
                    var tempFormatInfo = (FactFormatInfo)fact.Formatter.Clone();
                    if (itemsToIncludeOptions.FactsUseShortPlaceName) 
                        tempFormatInfo.PlaceFormat = "DN";
                    string temporary = ReportUtils.GetFormattedFactLabel(fact,
                                    includedItem.ItemOptions, itemsToIncludeOptions.FactsUseShortPlaceName);
                    // Value options come from includedItemsLookup by the fact's own type, so every
                    // standard fact type in the list needs an entry there.
                    string factValue = ReportUtils.FormatFactWithoutLabel(fact, includedItemsLookup[(int)fact.Type.ID], tempFormatInfo);
               
                    //If the Fact is Name Fact then Append the Nicknames to the name
                    if (fact.Type.ID == FactTypeID.PersonName && ReportUtils.FactIsPreferredNameFact(person, fact))
                        factValue = ReportUtils.FormatPersonName(personFactList.Person, includedItemsLookup[(int)FactTypeID.PersonName]);

                    //Person Names are always treated as different
                    if (fact.Type.ID == primarySortField.SortFieldFactTypeId)
                    {
                        if (fact.Type.ID == FactTypeID.PersonName)
                        {
                            if (String.Compare(displayableField, ReportUtils.FormatPersonName(personFactList.Person, includedItemsLookup[(int)FactTypeID.PersonName])) != 0)
                            {
                                factDetail = new FactDetail(temporary, factValue);
                                factDetails.Add(factDetail);
                            }
                            else if (!ReportUtils.FactIsPreferredNameFact(person, fact))
                            {
                                factDetail = new FactDetail(temporary, factValue);
                                factDetails.Add(factDetail);
                            }
                        }
                        else
                        {
                            if (String.Compare(displayableField, factValue) != 0)
                            {
                                factDetail = new FactDetail(temporary, factValue);
                                factDetails.Add(factDetail);
                            }
                        }
                    }
                    else
                    {
                        factDetail = new FactDetail(temporary, factValue);
                        factDetails.Add(factDetail);
                    }
                    // When the detail was left out above, factDetail is still the blank instance
                    // made at the top of the loop. The RTF conversion and the citation tracking
                    // below then act on an object that is not in factDetails, although its
                    // citations still go into citationDictionary.
                    factDetail.Text = RTFUtils.GetRtfFromText(factDetail.Text, textFont, textColor);
                    factDetail.Text = RTFUtils.ReplaceTextAlignment(factDetail.Text, textAlignment);

                    // Calculate the mapping from citation id to superscript number.  We'll use this mapping to replace the ids with numbers in the fact values
                    if (itemsToIncludeOptions.CitationsInclude)
                    {
                        // Cast to citationcontainer to get access to its citations
                        var citationContainer = fact as ICitationContainer;

                        // Facts that do not implement ICitationContainer add no citation ids.
                        if (citationContainer != null)
                        {
                            foreach (var citation in citationContainer.Citations.GetAll())
                            {
                                // Get informed of the unique set of citations for possible later validation
                                if (!citationDictionary.ContainsKey((int)citation.ID))
                                    citationDictionary.Add((int)citation.ID, citation);

                                // Keep track of the citation ids for later re-labeling when the citation numbers are known.
                                factDetail.CitationIds.Add((int) citation.ID);
                            }
                        }
                    }
                }
                else
                {
                    // Custom items get a localized label followed by a colon, and a custom type
                    // not listed here keeps an empty label. Their value is converted to RTF
                    // without the alignment step and without citation ids.
                    string factLabel = string.Empty;
                    switch ((int)includedItem.ItemOptions.CustomType)
                    {
                        case (int)CustomItemTypes.AgeAtFirstMarriage:
                            factLabel = (GlobalStrings.AgeAtFirstMarriage + ":");
                            break;
                        case (int)CustomItemTypes.AgeAtDeath:
                            factLabel = (GlobalStrings.AgeAtDeath + ":");
                            break;
                        case (int)CustomItemTypes.AgeAtBirthOfLastChild:
                            factLabel = (GlobalStrings.AgeAtBirthOfLastChild + ":");
                            break;
                        case (int)CustomItemTypes.AgeAtBirthOfFirstChild:
                            factLabel = (GlobalStrings.AgeAtBirthOfFirstChild + ":");
                            break;
                        case (int)CustomItemTypes.NumberOfChildren:
                            factLabel = (GlobalStrings.NumberOfChildren + ":");
                            break;
                        case (int)CustomItemTypes.FatherName:
                            factLabel = (GlobalStrings.FatherName + ":");
                            break;
                        case (int)CustomItemTypes.MotherName:
                            factLabel = (GlobalStrings.MotherName + ":");
                            break;
                        case (int)CustomItemTypes.SpouseName:
                            factLabel = (GlobalStrings.SpouseName + ":");
                            break;
                        case (int)CustomItemTypes.SpousesParentsNames:
                            factLabel = (GlobalStrings.SpousesParentsNames + ":");
                            break;
                    }
                    factDetail = new FactDetail(factLabel, RTFUtils.GetRtfFromText(includedItem.CustomValue, textFont, textColor));
                    factDetails.Add(factDetail);
                }
            }
        }

        /// <summary>
        /// Takes the first fact in the list whose type matches the sort field. A name is shown as
        /// the formatted person name; any other fact is shown with format "d", "p" or "t", chosen
        /// by SortFactProperty. When the sort field is null, nothing is set.
        /// </summary>
        private void InitDisplayableFieldFromPrimarySortField(IDataService dataService)
        {
            IFact fact = null;
            // Get the fact based upon primarySortField, if it has been passed.
            if (primarySortField != null)
            {
                // Go through the Fact's list to get Fact Details.
                foreach (var thisFact in from includedItem in personFactList.IncludedItemsFactsContents
                                         select includedItem.Fact
                                             into thisFact
                                             where thisFact != null
                                             where thisFact.Type.ID == primarySortField.SortFieldFactTypeId
                                             select thisFact)
                {
                    fact = thisFact;
                    break;
                }

                // add the fact to  DisplayableField
                if (fact != null)
                {
                    if (fact.Type.ID == FactTypeID.PersonName)
                    {
                        displayableField = ReportUtils.FormatPersonName(personFactList.Person, includedItemsLookup[(int)FactTypeID.PersonName]);
                    }
                    else
                    {
                        // Write the fact in the sorted field, based upon primary sort field property
                        switch (primarySortField.SortFactProperty)
                        {
                            case SortFactProperty.Date:
                                // Any SortFactProperty value not handled in this switch leaves
                                // displayableField empty, which lets the placeholder below take
                                // over.
                                displayableField = fact.ToString("d");
                                break;

                            case SortFactProperty.Place:
                                displayableField = fact.ToString("p");
                                break;

                            case SortFactProperty.DatePlace:
                            case SortFactProperty.None:
                                displayableField = fact.ToString("t");
                                break;
                        }
                    }
                }

                // If the fact is not found in the list, put a -No- in DisplayeableField
                if (String.IsNullOrEmpty(displayableField))
                {
                    // When there is no matching fact, or its text is empty, the field becomes "< "
                    // + the No resource + the fact type label + the localized property + " >", but
                    // only when the sort fact type id is valid; otherwise it stays empty.
                    if (primarySortField.SortFieldFactTypeId.IsValid)
                    {
                        var factType = dataService.FactTypes.Get(primarySortField.SortFieldFactTypeId);
                        displayableField = "< " + Properties.Resources.No
                                            + " " + factType.Label + " "
                            + ReportUtils.GetSortFactPropertyAsLocalizedString(primarySortField.SortFactProperty)
                            + " >";
                    }
                }
            }            
        }
    
        /// <summary>
        ///      One Person for each row
        /// </summary>
        public IPerson Person
        {
            get { return person; }
        }

        /// <summary>
        ///      PId of a person.
        /// </summary>
        public PersonID PersonId
        {
            // Gives PersonID.None when no person was supplied.
            get { return person != null ? person.ID : PersonID.None; }
        }

        /// <summary>
        ///      the displayable text in the dropdown.
        /// </summary>
        public string DisplayableField
        {
            get
                {
                    return displayableField;
                }
        }

        public FactDetailCollection DisplayableFactDetails
        {
            get { return factDetails; }
        }

        public FactSortField PrimarySortField
        {
            get { return primarySortField; }
        }

        public NotesCollection Notes
        {
            get
            {
                // Returns a new list on each access, so adding to or removing from it leaves
                // personFactList.Notes unchanged; the NoteContents objects in it are the same
                // instances.
                NotesCollection notes = new NotesCollection();
                notes.AddRange(personFactList.Notes);
                return notes;
            }
        }
        
        /// <summary>
        /// This method takes the factId and searches for it in all the 
        /// fact's details. If it finds the fact it returns the fact
        /// </summary>
        /// <param name="factTypeId">Type id of the fact.</param>
        /// <returns>fact is returned whose ID is the passed value</returns>
        public IFact LookupFact(FactTypeID factTypeId)
        {
            // Returns null when the type is not in factLookup, including non-preferred facts of
            // types other than parent relation and pedigree.
            IFact fact=null;
            // Look up a fact by FactTypeID
            if (factLookup.ContainsKey(factTypeId))
            {
                fact = factLookup[factTypeId];
            }
            return fact;
        }

        /// <summary>
        /// Needs CreateFactDetails to have run, and dictionary must map every collected citation id
        /// to its report number, because a missing key makes the indexer throw. For each detail
        /// with citations, the numbers are wrapped in text markers, appended to the detail's RTF,
        /// made superscript, and then the markers are removed.
        /// </summary>
        public void ReplaceSourceIdWithSourceNumberReportReference(Dictionary<int, int> dictionary, Font font, Color color)
        {
            // Create supscript citation number labels
            foreach (var factDetail in factDetails)
            {
                if (factDetail.CitationIds.Count > 0)
                {
                    // Maps citation ids to report numbers in CitationIds order before formatting
                    // them with GetSourceXRefString.
                    string temporaryString = Utils.GetSourceXRefString(factDetail.CitationIds.Select(key => dictionary[key]).ToList());
                    var strMarks = new System.Text.StringBuilder("[SprScrptLft");
                    strMarks.Append(temporaryString);
                    strMarks.Append("SprScrptRt]");

                    // The RichTextBox is used only as an RTF editor and is disposed after each
                    // detail.
                    using (var richTextBox = new RichTextBox())
                    {
                        richTextBox.Rtf = factDetail.Text;
                        RTFUtils.AppendTextToRtb(richTextBox, strMarks.ToString(), font, color);

                        // Convert the tags to rich text document to superscript
                        int intBeginning = richTextBox.Text.IndexOf("[SprScrptLft", 0);
                        // The loop body runs at most once because of the break, so only the first
                        // marker found is made superscript.
                        while (intBeginning != -1)
                        {
                            int endPos = richTextBox.Text.IndexOf("SprScrptRt]", intBeginning);
                            // The selection runs from the start of the left marker to the end of
                            // the right marker, so that the superscript call covers the whole
                            // marked region.
                            richTextBox.Select(intBeginning, endPos - intBeginning + "SprScrptRt]".Length);
                            RTFUtils.SetSuperscriptForDelimitedRegion(richTextBox, "[SprScrptLft", "SprScrptRt]");
                            break;
                        }

                        factDetail.Text = richTextBox.Rtf;
                    }
                    // The markers are plain text inside the RTF, so they can be removed by string
                    // replacement once the region has its superscript formatting.
                    factDetail.Text = factDetail.Text.Replace("[SprScrptLft", string.Empty);
                    factDetail.Text = factDetail.Text.Replace("SprScrptRt]", string.Empty);
                    // Alignment is applied again after the RichTextBox round trip, and the final
                    // paragraph tag is removed from the result.
                    factDetail.Text = RTFUtils.ReplaceTextAlignment(factDetail.Text, textAlignment);
                    factDetail.Text = ReportUtils.RemoveLastParagraphTag(factDetail.Text);
                }
            }
        }
    }

    /// <summary>
    /// List of notes that reports bind to under the name "ItemNotes"; GetItemProperties always
    /// describes NoteContents, even when the list is empty.
    /// </summary>
    public class NotesCollection: List<NoteContents>, ITypedList
    {
        #region ITypedList Members
        
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "ItemNotes";
        }
        
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return  TypeDescriptor.GetProperties(typeof(NoteContents));
        }
        
        #endregion
    }

    /// <summary>
    /// A note row for binding; both text fields start as empty strings rather than null, and
    /// NoteType starts at the enum's default value.
    /// </summary>
    public class NoteContents
    {
        private string noteTypeText ;
        public NoteContents()
        {
            noteTypeText = string.Empty;
            noteText = string.Empty;
        }
        public string NoteTypeText
        {
            get { return noteTypeText; }
            set{ noteTypeText = value; }
        }
        private string noteText ;
        public string NoteText
        {
            get { return noteText; }
            set{ noteText = value; }
        }
        private FGSNoteType noteType;
        public FGSNoteType NoteType
        {
            get{ return noteType ;}
            set{ noteType = value ;}
        }
    }

    /// <summary>
    /// List bound under the name "FactDetails"; its column schema comes from FactDetail's
    /// properties, whatever the list holds.
    /// </summary>
    public class FactDetailCollection : List<FactDetail>, ITypedList
    {
        #region ITypedList Members

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "FactDetails";
        }
        
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(FactDetail));
        }
        #endregion
    }

    /// <summary>
    /// One label/value pair for a report row. Type holds the label text, and Text holds RTF once
    /// CreateFactDetails and the citation step have run. The parameterless constructor leaves both
    /// null.
    /// </summary>
    public class FactDetail
    {
        // It maintains all the source's of fact details of a person
        private readonly List<int> citationIds;
        private string type;
        private string text;

        public FactDetail()
        {
            citationIds = new List<int>();
        }

        public FactDetail(string type, string text)
        {
            this.type = type;
            this.text = text;

            citationIds = new List<int>();
        }


        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// The list reference cannot be replaced, but callers add ids to it directly, as
        /// CreateFactDetails does.
        /// </summary>
        public List<int> CitationIds
        {
            get { return citationIds; }            
        }
    }

}
