/*
 * Helpers for the publishing module's reports pick which facts and notes of a person or
 * relationship appear in a report. They also format names, facts, citations and header or footer
 * text, and turn rich text into the RTF strings and XML elements that report controls consume.
 * Several switch tables map a ChartReportType to its edit view, report class, data provider,
 * preferred saved options and localized names, so a new report type needs a case in each table.
 * The static Privatize flag is shared state that PersonFormatInfoFactory reads, so setting it
 * changes every name formatted afterwards until it is cleared. Data providers for person-list
 * reports rely on PopulateSavedIndividuals having filled the options' person list, and
 * GetReportBindableDataSourceForType calls it before it builds those providers.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.Shared.Fonts;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using RelationshipType = TaldaTor.Shared.RelationshipType;
using TextAlignment = DevExpress.XtraPrinting.TextAlignment;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Books;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Views;

#endregion

namespace FTM.UI.PublishModule.Utilities
{
    /// <summary>
    /// Has only static members plus the nested PreferredFactComparer, and its only state is the
    /// static Privatize flag and the CitationFormatter field set in the static constructor.
    /// </summary>
    public class ReportUtils
    {
        /// <summary>
        /// Runs once, before the class is first used, and fills the static readonly
        /// CitationFormatter field. It works on the result of Clone, not on
        /// CitationFormatInfo.Default itself, so the flag change below is made on that result.
        /// </summary>
        static ReportUtils()
        {
            CitationFormatter = (RtfFormatInfo)CitationFormatInfo.Default.Clone();
            // Clears the IncludeAllText, IncludeAlreadyPrintedFootnote and Suppress flags with
            // AND-NOT and leaves every other option bit as it came from Clone.
            CitationFormatter.Options &= ~(RtfFormatInfo.FormatOptions.IncludeAllText
                                           | RtfFormatInfo.FormatOptions.IncludeAlreadyPrintedFootnote
                                           | RtfFormatInfo.FormatOptions.Suppress);
        }

        /// <summary>
        /// Builds a map from note type to notes, but keeps at most one person note (the first
        /// eligible ConstructorDefaultNote or OnTheFlyNote) and at most one research note. The
        /// result therefore has at most two keys, each with a one-item list. An excluded private
        /// note does not set its group's flag, so the next eligible note of that group is taken
        /// instead. A person with no notes, or with both include flags false, gives an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<TaldaTor.Shared.Interfaces.NoteType, List<TaldaTor.Shared.Interfaces.INote>> GroupPersonNotesByType(TaldaTor.Shared.Interfaces.IPerson person, bool includePersonNotes,
                                                                                                                                      bool includeResearchNotes, bool includePrivateNotes)
        {
            var retDictionary = new Dictionary<TaldaTor.Shared.Interfaces.NoteType, List<TaldaTor.Shared.Interfaces.INote>>();
            // Both person-note types share this one flag, so a ConstructorDefaultNote kept first
            // blocks any later OnTheFlyNote, and the reverse.
            bool hasOutputPersonNote = false;
            bool hasOutputResearchNote = false;
            // Notes are examined in the order GetAll returns them, and that order decides which
            // note wins each group.
            foreach (TaldaTor.Shared.Interfaces.INote note in person.Notes.GetAll())
            {
                if (!hasOutputPersonNote && includePersonNotes &&
                    (note.Type == TaldaTor.Shared.Interfaces.NoteType.ConstructorDefaultNote ||
                     note.Type == TaldaTor.Shared.Interfaces.NoteType.OnTheFlyNote))
                {
                    //This handles the condition where the note is private and
                    //user has elected to exclude private notes
                    if (!note.IsPrivate || (note.IsPrivate && includePrivateNotes))
                    {
                        List<TaldaTor.Shared.Interfaces.INote> notesList;
                        // Creates the list the first time a note of this type is kept, so a key
                        // exists only when it has at least one note.
                        if (!(retDictionary.ContainsKey(note.Type)))
                        {
                            notesList = new List<TaldaTor.Shared.Interfaces.INote>();
                            retDictionary[note.Type] = notesList;
                        }
                        else
                        {
                            notesList = retDictionary[note.Type];
                        }

                        hasOutputPersonNote = true;
                        notesList.Add(note);
                    }
                }

                // Research notes are tracked apart from person notes. A note can't pass both tests
                // because the types differ, so one pass over the notes fills both groups.
                if (!hasOutputResearchNote && includeResearchNotes && note.Type == TaldaTor.Shared.Interfaces.NoteType.ResearchNoteNote)
                {
                    // Same privacy rule as the person-note branch: a private note passes only when
                    // includePrivateNotes is true.
                    if (!note.IsPrivate || (note.IsPrivate && includePrivateNotes))
                    {
                        List<TaldaTor.Shared.Interfaces.INote> notesList;
                        if (!(retDictionary.ContainsKey(note.Type)))
                        {
                            notesList = new List<TaldaTor.Shared.Interfaces.INote>();
                            retDictionary[note.Type] = notesList;
                        }
                        else
                        {
                            notesList = retDictionary[note.Type];
                        }

                        hasOutputResearchNote = true;
                        notesList.Add(note);
                    }
                }
            }

            return retDictionary;
        }

        /// <summary>
        /// Returns the person's Photo if it is set. Otherwise, when the person object also
        /// implements IMediaContainer, it returns the first item of that media collection, and
        /// otherwise null.
        /// </summary>
        public static TaldaTor.Shared.Interfaces.IMedia RetrieveDefaultMediaForSelectedPerson(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IDataService dbManager)
        {
            TaldaTor.Shared.Interfaces.IMedia media = person.Photo;

            if (media == null)
            {
                // The as-cast gives null for a person type that is not a media container, and
                // media then stays null.
                TaldaTor.Shared.Interfaces.IMediaContainer mediaContainer = person as TaldaTor.Shared.Interfaces.IMediaContainer;
                if (mediaContainer != null)
                {
                    // FirstOrDefault gives null when the media collection is empty, so a person
                    // with no photo and no media returns null.
                    media = mediaContainer.Media.GetAll().FirstOrDefault();
                }
            }

            return media;
        }

        /// <summary>
        /// Builds the ordered list of facts to print for one person or relationship. For each
        /// included item in list order it looks up the fact type, takes facts of shared types from
        /// sharedFactContainer and others from factContainer, and drops facts whose formatted text
        /// is empty. When nothing remains it may emit one blank or auto-reference-number
        /// placeholder. Example: items [Birth, Death], a person with two public births and no
        /// death, and FactsIncludeBlankFacts true give both births followed by one empty Death
        /// fact.
        /// </summary>
        public static IList<TaldaTor.Shared.Interfaces.IFact> GetFactListForFactContainer(TaldaTor.Shared.Interfaces.IFactContainer factContainer, ItemsToIncludeOptions options,
                                                                                          TaldaTor.Shared.Interfaces.IDataService dataService, TaldaTor.Shared.Interfaces.IFactContainer sharedFactContainer)
        {
            var facts = new List<TaldaTor.Shared.Interfaces.IFact>();
            // Each included item is handled on its own. Its facts are collected in a fresh
            // outputFacts list and appended to the result in one block.
            for (int i = 0; i < options.IncludedItemsList.Count; i++)
            {
                var item = options.IncludedItemsList[i];

                // A fact type the data service doesn't know is skipped entirely, with no blank
                // placeholder for it.
                var type = dataService.FactTypes.Get(item.FactTypeID);

                if (type == null)
                {
                    continue;
                }

                // A type is shared when its Info carries the IsSharedType flag. Shared facts are
                // read only from sharedFactContainer.
                bool isSharedFact = (type.Info & FactTypeInfo.IsSharedType) == FactTypeInfo.IsSharedType;
                var outputFacts = new List<TaldaTor.Shared.Interfaces.IFact>();

                // Preferred-only mode needs both the report-wide flag and the per-item flag. If
                // either is false, every matching fact of the type is taken.
                bool useOnlyPreferredFacts = options.FactsIncludeOnlyPreferred && item.FactOptionsIncludeOnlyPreferred;

                // A shared type with a null sharedFactContainer gathers nothing here and goes on
                // to the placeholder handling below.
                if (isSharedFact && (sharedFactContainer != null))
                {
                    if (!useOnlyPreferredFacts)
                    {
                        foreach (TaldaTor.Shared.Interfaces.IFact fact in GetAllFactsOfType(sharedFactContainer, item.FactTypeID,
                                                                                            options.FactsIncludePrivateFacts))
                        {
                            if (fact != null)
                            {
                                // A fact is kept only if its default formatted text is non-empty,
                                // so facts that would print as nothing are dropped. The same test
                                // guards every other add in this method.
                                string formattedFactText = ((IFormattableEx)fact).ToString();
                                if (!string.IsNullOrEmpty(formattedFactText))
                                {
                                    outputFacts.Add(fact);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only the preferred fact is considered. If it is private and private
                        // facts are excluded, no other fact of the type is taken in its place.
                        var fact = GetPreferredFactOfType(sharedFactContainer, item.FactTypeID, options.FactsIncludePrivateFacts);
                        if (fact != null)
                        {
                            string formattedFactText = ((IFormattableEx)fact).ToString();
                            if (!string.IsNullOrEmpty(formattedFactText))
                            {
                                outputFacts.Add(fact);
                            }
                        }
                    }
                }

                // The type test here repeats isSharedFact, so only non-shared types read
                // factContainer. A shared type never falls back to the person's own facts, even
                // when its shared container gave nothing.
                if (outputFacts.Count == 0 && (factContainer != null) && ((type.Info & FactTypeInfo.IsSharedType) != FactTypeInfo.IsSharedType))
                {
                    if (!useOnlyPreferredFacts)
                    {
                        foreach (TaldaTor.Shared.Interfaces.IFact fact in GetAllFactsOfType(factContainer, item.FactTypeID, options.FactsIncludePrivateFacts))
                        {
                            if (fact != null)
                            {
                                string formattedFactText = ((IFormattableEx)fact).ToString();
                                if (!string.IsNullOrEmpty(formattedFactText))
                                {
                                    outputFacts.Add(fact);
                                }
                            }
                        }
                    }
                    else
                    {
                        var fact = GetPreferredFactOfType(factContainer, item.FactTypeID, options.FactsIncludePrivateFacts);
                        if (fact != null)
                        {
                            string formattedFactText = ((IFormattableEx)fact).ToString();
                            if (!string.IsNullOrEmpty(formattedFactText))
                            {
                                outputFacts.Add(fact);
                            }
                        }
                    }
                }

                //if we include blank facts and the person is null, create a blank sample fact
                if (outputFacts.Count == 0)
                {
                    // The placeholder is built from a fresh FactData for this type and has no
                    // date, place or text. The next line copies the type's SentenceFormat onto the
                    // placeholder's Type so that it is phrased like a real fact of the type.
                    var fd = new FactData { Type = new FactTypeData(type) };
                    var fact = new Fact(null, fd);
                    fact.Type.SentenceFormat = type.SentenceFormat;

                    // Records whether the placeholder is already in the output, so the auto-number
                    // branches below don't add the same object a second time.
                    bool factAddedToOutput = false;
                    if (options.FactsIncludeBlankFacts)
                    {
                        outputFacts.Add(fact);
                        factAddedToOutput = true;
                    }

                    // With person auto-numbering enabled and a non-shared AutoReferenceNumber
                    // item, the placeholder gets the person's auto number. It is output even when
                    // blank facts are excluded.
                    if (type.ID == FactTypeID.AutoReferenceNumber
                        && !isSharedFact
                        && Settings.Default.AutoRINPersonEnabled
                        && (factContainer != null))
                    {
                        // Requires factContainer to be an IPerson here, because the explicit cast
                        // throws InvalidCastException for any other type.
                        fact.Text = ((TaldaTor.Shared.Interfaces.IPerson)factContainer).GetAutoReferenceNumber();
                        if (!factAddedToOutput)
                        {
                            outputFacts.Add(fact);
                        }
                    }
                    else if (Settings.Default.AutoRINUnionEnabled
                             && isSharedFact
                             && type.ID == FactTypeID.UnionAutoReferenceNumber
                             && (sharedFactContainer != null))
                    {
                        // Union counterpart of the branch above: sharedFactContainer must be an
                        // IRelationship for this cast, and its auto number fills the placeholder.
                        fact.Text = ((IRelationship)sharedFactContainer).GetAutoReferenceNumber();
                        if (!factAddedToOutput)
                        {
                            outputFacts.Add(fact);
                        }
                    }
                }

                // Facts are appended one item at a time, so the result follows the included-items
                // order and, within an item, the container's order.
                facts.AddRange(outputFacts);
            }

            return facts;
        }


        /// <summary>
        /// Returns every fact of the type held by the container, skipping null entries and, unless
        /// includePrivate is true, private facts. A null container gives an empty list, never null.
        /// </summary>
        private static IList<TaldaTor.Shared.Interfaces.IFact> GetAllFactsOfType(TaldaTor.Shared.Interfaces.IFactContainer container, FactTypeID factTypeId, bool includePrivate)
        {
            var retList = new List<TaldaTor.Shared.Interfaces.IFact>();
            if (container != null)
            {
                var allFacts = container.Facts.FindAll(factTypeId);

                foreach (TaldaTor.Shared.Interfaces.IFact fact in allFacts)
                {
                    if (fact != null)
                    {
                        //uses || construct to compact code and utilize short-circuiting
                        if ((fact.IsPrivate && includePrivate) || !fact.IsPrivate)
                        {
                            retList.Add(fact);
                        }
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Returns the container's preferred fact of the type. It gives null when the container is
        /// null, when there is no preferred fact, or when that fact is private and includePrivate
        /// is false.
        /// </summary>
        private static TaldaTor.Shared.Interfaces.IFact GetPreferredFactOfType(TaldaTor.Shared.Interfaces.IFactContainer container, FactTypeID factTypeId, bool includePrivate)
        {
            TaldaTor.Shared.Interfaces.IFact retFact = null;
            if (container != null)
            {
                var fact = container.Facts.GetPreferred(factTypeId);

                if (fact != null)
                {
                    if ((fact.IsPrivate && includePrivate) || !fact.IsPrivate)
                    {
                        retFact = fact;
                    }
                }
            }

            return retFact;
        }

        /// <summary>
        /// Formats a fact with the sentence format that the item options generate for it. The
        /// formatter used is the Clone of the fact's own Formatter, so the PlaceFormat change below
        /// is made on that clone and not on the Formatter the fact holds.
        /// </summary>
        public static string FormatFact(IncludedItemOptions itemOption, TaldaTor.Shared.Interfaces.IFact fact, bool useShortPlaceNames)
        {
            var ffi = (FactFormatInfo)((IFormattableEx)fact).Formatter.Clone();
            string sentenceFormat = itemOption.GenerateFormatString(fact);
            if (useShortPlaceNames)
            {
                // Changes the place format only when short place names are requested; otherwise
                // the place format from the clone stays as it is.
                ffi.PlaceFormat = "DN";
            }

            // Collapses a label followed by an empty first segment. For example "Birth: ; 1900"
            // becomes "Birth: 1900".
            return ((IFormattable)(fact)).ToString(sentenceFormat, ffi).Replace(": ; ", ": ");
        }

        /// <summary>
        /// Builds the RTF for a default title page. The title is set in the title font and the
        /// localized "By" line and the author in the author font, with pairs of blank lines between
        /// them and every line centred. Fonts come from a newly constructed TitlePageReportOptions.
        /// </summary>
        public static string GenerateRtfForDefaultTitlePage(string bookTitle, string authorName)
        {
            var titleOptions = new TitlePageReportOptions();

            string returnValue;
            // ReSharper disable once UseObjectOrCollectionInitializer
            using (var rtb = new RichTextBox())
            // ReSharper restore UseObjectOrCollectionInitializer
            {
                // The order of these appends is the order on the page: blank lines, title, blank
                // lines, "By", blank lines, author, blank lines. Each run is black and uses the
                // font of its block.
                AppendTextToRtb2(rtb, Environment.NewLine + Environment.NewLine, titleOptions.TitleFont, Color.Black);
                AppendTextToRtb2(rtb, bookTitle + Environment.NewLine, titleOptions.TitleFont, Color.Black);
                AppendTextToRtb2(rtb, Environment.NewLine + Environment.NewLine, titleOptions.TitleFont, Color.Black);
                AppendTextToRtb2(rtb, GlobalStrings.By + Environment.NewLine, titleOptions.AuthorFont, Color.Black);
                AppendTextToRtb2(rtb, Environment.NewLine + Environment.NewLine, titleOptions.AuthorFont, Color.Black);
                AppendTextToRtb2(rtb, authorName + Environment.NewLine, titleOptions.AuthorFont, Color.Black);
                AppendTextToRtb2(rtb, Environment.NewLine + Environment.NewLine, titleOptions.AuthorFont, Color.Black);

                // Alignment is set after all text is appended, by selecting everything, so every
                // paragraph added above is centred.
                rtb.SelectAll();
                rtb.SelectionAlignment = HorizontalAlignment.Center;
                // The Rtf is read inside the using block, before the RichTextBox is disposed.
                returnValue = rtb.Rtf;
            }

            return returnValue;
        }

        public static List<TaldaTor.Shared.Interfaces.IPerson> GetImmediateFamily(TaldaTor.Shared.Interfaces.IPerson person)
        {
            // Pass-through to Utils. PopulateSavedIndividuals uses it for the ImmediateFamily
            // choice.
            return Utils.GetImmediateFamily(person);
        }

        public static List<TaldaTor.Shared.Interfaces.IPerson> GetExtendedFamily(TaldaTor.Shared.Interfaces.IPerson person)
        {
            // Pass-through to Utils. PopulateSavedIndividuals uses it for the ExtendedFamily
            // choice.
            return Utils.GetExtendedFamily(person);
        }

        /// <summary>
        /// Static switch read by PersonFormatInfoFactory. While it is true, every PersonFormatInfo
        /// built there is wrapped in PrivatizedPersonFormatInfo, which affects every name formatted
        /// through this class until the flag is cleared.
        /// </summary>
        internal static bool Privatize { get; set; }

        // ReSharper disable once InconsistentNaming
        private static readonly RtfFormatInfo CitationFormatter;

        /// <summary>
        /// Writes one element holding the text. XmlWriter.WriteString escapes markup characters, so
        /// RTF or other text can be passed as it is.
        /// </summary>
        public static void WriteElement(XmlWriter xmlWriter, string element, string text)
        {
            xmlWriter.WriteStartElement(element);
            xmlWriter.WriteString(text);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the fact, date and place columns for one fact. A null fact writes nothing, and a
        /// private fact writes the localized Private text into all three columns. Otherwise the
        /// date and place elements are written only when present, so a row may hold only the fact
        /// column.
        /// </summary>
        public static void WriteFactDateAndPlace(XmlWriter xmlWriter, TaldaTor.Shared.Interfaces.IFact fact, string factColID, string dateColID, string placeColID, FactFormatInfo ffi)
        {
            if (fact != null)
            {
                if (!fact.IsPrivate)
                {
                    // The fact column is formatted with the caller's FactFormatInfo. The place
                    // column below uses only that object's PlaceFormat string, and the date uses
                    // its own default format.
                    WriteElement(xmlWriter, factColID, ((IFormattableEx)fact).ToString(ffi));
                    if (fact.Date != null)
                    {
                        WriteElement(xmlWriter, dateColID, ((IFormattableEx)fact.Date).ToString());
                    }

                    if (fact.Place != null)
                    {
                        WriteElement(xmlWriter, placeColID, ((IFormattableEx)fact.Place).ToString(ffi.PlaceFormat));
                    }
                }
                else
                {
                    WriteElement(xmlWriter, factColID, GlobalStrings.Private);
                    WriteElement(xmlWriter, dateColID, GlobalStrings.Private);
                    WriteElement(xmlWriter, placeColID, GlobalStrings.Private);
                }
            }
        }

        /// <summary>
        /// Builds the name formatter for a report. It starts from a default PersonFormatInfo, wraps
        /// it when Privatize is set, then copies the item's all-caps family-name choice and ORs in
        /// the AKA, married-names and title flags. Flags are only added here, so an option set to
        /// false leaves the base object's bit as it was. A null itemOptions returns the base
        /// object, wrapped or not, with no changes.
        /// </summary>
        public static PersonFormatInfo PersonFormatInfoFactory(IncludedItemOptions itemOptions)
        {
            var pfi = new PersonFormatInfo();

            if (Privatize)
            {
                // The wrap happens before any option is applied, so the options below are set on
                // the wrapper.
                pfi = new PrivatizedPersonFormatInfo(pfi);
            }

            if (itemOptions != null)
            {
                pfi.FamilyNamesInAllCaps = itemOptions.NameLastNameInCapps;
                if (itemOptions.NameUseAKA)
                {
                    pfi.Options |= PersonFormatInfo.FormatOptions.IsAKA;
                }

                if (itemOptions.NameUseMarriedNames)
                {
                    pfi.Options |= PersonFormatInfo.FormatOptions.IncludeAllMarriedNames;
                }

                if (itemOptions.NameIncludeTitle)
                {
                    pfi.Options |= PersonFormatInfo.FormatOptions.IncludeTitle;
                }
            }

            return pfi;
        }

        /// <summary>
        /// Formats a person with an explicit format string instead of the one stored in
        /// nameOptions. A null person gives an empty string, and nameOptions may be null because it
        /// only feeds PersonFormatInfoFactory.
        /// </summary>
        public static string FormatPersonName(TaldaTor.Shared.Interfaces.IPerson person, IncludedItemOptions nameOptions, string altNameFormatString)
        {
            string formattedPerson = string.Empty;
            var pfi = PersonFormatInfoFactory(nameOptions);
            if (person != null)
            {
                formattedPerson = ((IFormattable)person).ToString(altNameFormatString, pfi);
            }

            return formattedPerson;
        }

        /// <summary>
        /// Same as the overload above but reads nameOptions.NameFormatString, so nameOptions must
        /// be non-null whenever person is non-null.
        /// </summary>
        public static string FormatPersonName(TaldaTor.Shared.Interfaces.IPerson person, IncludedItemOptions nameOptions)
        {
            string formattedPerson = string.Empty;
            var pfi = PersonFormatInfoFactory(nameOptions);
            if (person != null)
            {
                formattedPerson = ((IFormattable)person).ToString(nameOptions.NameFormatString, pfi);
            }

            return formattedPerson;
        }

        /// <summary>
        /// Produces RTF for text the user cannot edit. Plain text takes the font and colour from
        /// the options, while text that is already RTF keeps its own embedded formatting. In both
        /// cases the paragraph alignment is then replaced with the alignment from the options.
        /// </summary>
        public static string ApplyFormattingToNonUserEditableRichText(TextOptions textOptions, string text)
        {
            string retVal;
            using (var rtb = new RichTextBox())
            {
                // Font and colour are set before the content, so plain text assigned through Text
                // is rendered with them.
                rtb.Font = textOptions.TextFont;
                rtb.ForeColor = Color.FromName(textOptions.TextColor);
                // StringIsRtf decides the path: RTF goes in through the Rtf property and anything
                // else through Text.
                if (StringIsRtf(text))
                {
                    rtb.Rtf = text;
                }
                else
                {
                    rtb.Text = text;
                }

                // Reading Rtf back turns plain input into RTF too, so the value is RTF for either
                // kind of input.
                retVal = rtb.Rtf;
            }

            // Alignment is replaced on the RTF string through RTFUtils after the control is
            // disposed.
            retVal = RTFUtils.ReplaceTextAlignment(retVal, textOptions.TextAlignment);
            return retVal;
        }

        public static string ApplyReportBodyFormattingToNote(TextOptions textOptions, string note, RichTextBox richTextCtrl = null)
        {
            // Applies font, colour and alignment to a note's RTF in one RTFUtils call.
            // richTextCtrl is passed through as given and is null by default.
            return RTFUtils.ReplaceFontColorAlignment(note, textOptions.TextFont, Color.FromName(textOptions.TextColor), textOptions.TextAlignment, richTextCtrl);
        }

        internal static void WriteSource(XmlWriter xmlWriter, TaldaTor.Shared.Interfaces.ICitation source, TextOptions textOptions)
        {
            // Formats the citation with its default IFormattableEx text and hands the string to
            // WriteSourceCustom.
            WriteSourceCustom(xmlWriter, ((IFormattableEx)source).ToString(), textOptions);
        }

        /// <summary>
        /// Wraps one source in a tabSource element that has a single colSource child holding the
        /// formatted RTF.
        /// </summary>
        internal static void WriteSourceCustom(XmlWriter xmlWriter, string source, TextOptions textOptions)
        {
            xmlWriter.WriteStartElement("tabSource");

            // The report body font, colour and alignment are applied first, and the last paragraph
            // tag is then removed from that final RTF.
            string sourceRtf = ApplyReportBodyFormattingToNote(textOptions, source);
            sourceRtf = RemoveLastParagraphTag(sourceRtf);
            WriteElement(xmlWriter, "colSource", sourceRtf);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Removes the last ParagraphTag ("\pard") from the rich text string
        /// </summary>
        /// <param name="rtfText">The RTF text.</param>
        /// <returns></returns>
        public static string RemoveLastParagraphTag(string rtfText)
        {
            return RTFUtils.RemoveLastParagraphTag(rtfText);
        }

        public static List<TaldaTor.Shared.Interfaces.SourceID> GetSourceXref(List<TaldaTor.Shared.Interfaces.ICitation> sourceList)
        {
            // Maps each citation to its ID in the same order. Duplicates are kept and an empty
            // list gives an empty list.
            var returnValue = sourceList.ConvertAll<TaldaTor.Shared.Interfaces.SourceID>(source => source.ID);
            return returnValue;
        }

        /// <summary>
        /// Applies the font and colour from the options to any report control and, unless
        /// useDefaultAlignment is true, changes only the horizontal part of its alignment. The
        /// vertical band of the current alignment (top, middle or bottom) is kept, and the
        /// horizontal part becomes left, centre or right from the options. For example, MiddleRight
        /// with Center gives MiddleCenter.
        /// </summary>
        public static void SetControlOptions(XRControl control, TextOptions options, bool useDefaultAlignment)
        {
            control.Font = options.TextFont;
            control.ForeColor = Color.FromName(options.TextColor);

            TextAlignment textAlignment = control.TextAlignment;

            // With useDefaultAlignment true the control keeps the alignment it already has and
            // only font and colour change.
            if (!useDefaultAlignment)
            {
                // A current alignment outside these nine values passes through unchanged and is
                // written back as it was.
                if (textAlignment == TextAlignment.TopLeft
                    || textAlignment == TextAlignment.TopCenter
                    || textAlignment == TextAlignment.TopRight)
                {
                    // Left is the fallback: any option value other than Center or Right gives the
                    // left variant of the band.
                    textAlignment = TextAlignment.TopLeft;
                    if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Center)
                    {
                        textAlignment = TextAlignment.TopCenter;
                    }
                    else if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Right)
                    {
                        textAlignment = TextAlignment.TopRight;
                    }
                }
                else if (textAlignment == TextAlignment.MiddleLeft
                         || textAlignment == TextAlignment.MiddleCenter
                         || textAlignment == TextAlignment.MiddleRight)
                {
                    textAlignment = TextAlignment.MiddleLeft;
                    if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Center)
                    {
                        textAlignment = TextAlignment.MiddleCenter;
                    }
                    else if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Right)
                    {
                        textAlignment = TextAlignment.MiddleRight;
                    }
                }
                else if (textAlignment == TextAlignment.BottomLeft
                         || textAlignment == TextAlignment.BottomCenter
                         || textAlignment == TextAlignment.BottomRight)
                {
                    textAlignment = TextAlignment.BottomLeft;
                    if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Center)
                    {
                        textAlignment = TextAlignment.BottomCenter;
                    }
                    else if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Right)
                    {
                        textAlignment = TextAlignment.BottomRight;
                    }
                }

                // The new value is written only to XRLabel, XRRichText and XRPageInfo. Other
                // control types get the font and colour but keep their alignment.
                if (control is XRLabel)
                {
                    (control as XRLabel).TextAlignment = textAlignment;
                }
                else if (control is XRRichText)
                {
                    (control as XRRichText).TextAlignment = textAlignment;
                }
                else if (control is XRPageInfo)
                {
                    (control as XRPageInfo).TextAlignment = textAlignment;
                }
            }
        }

        public static void AppendTextToRtb2(RichTextBox rtb, string textToAppend, Font textFont, Color fontColor)
        {
            // Pass-through to RTFUtils. GenerateRtfForDefaultTitlePage calls it once for each
            // styled run.
            RTFUtils.AppendTextToRtb(rtb, textToAppend, textFont, fontColor);
        }

        public static bool StringIsRtf(string s)
        {
            // Pass-through to RTFUtils. ApplyFormattingToNonUserEditableRichText uses it to choose
            // between the Rtf and Text properties.
            return RTFUtils.StringIsRtf(s);
        }

        public static TaldaTor.Shared.Interfaces.IPerson GetSpouse(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IRelationship rel)
        {
            // Pass-through to Utils for the given person and relationship.
            return Utils.GetSpouse(person, rel);
        }

        /// <summary>
        /// Suggests a file name for saving a report: the localized report name from a resource
        /// table, then " for " and the person's Name when a person is given. For example,
        /// Individual with a selected person gives the individual report name, then " for ", then
        /// that person's Name. Unknown, or any value without a case, leaves the name empty.
        /// </summary>
        public static string GetSuggestedReportSaveName(ChartReportType reportType, TaldaTor.Shared.Interfaces.IPerson selectedPerson)
        {
            string saveName = string.Empty;

            switch (reportType)
            {
                case ChartReportType.Ahnentafel:
                    saveName = GenealogyReportsResource.GenealogyReport_B_Ahnentafel;
                    break;
                case ChartReportType.Calendar:
                    saveName = OtherReportsResource.OtherReport_A_Calendar;
                    break;
                case ChartReportType.Custom:
                    saveName = PersonReportsResource.PersonReport_B_Custom;
                    break;
                case ChartReportType.DocumentedFacts:
                    saveName = SourceReportsResource.SourceReport_C_Documented_Events;
                    break;
                case ChartReportType.FamilyGroupSheet:
                    saveName = RelationshipReportsResource.RelationshipReport_A_Family_Group_Sheet;
                    break;
                case ChartReportType.FamilyView:
                    saveName = RelationshipReportsResource.RelationshipReport_F_Family_View;
                    break;
                case ChartReportType.Individual:
                    saveName = PersonReportsResource.PersonReport_A_Individual;
                    break;
                case ChartReportType.Kinship:
                    saveName = RelationshipReportsResource.RelationshipReport_B_Kinship;
                    break;
                case ChartReportType.Lds:
                    saveName = PersonReportsResource.PersonReport_D_LDS;
                    break;
                case ChartReportType.ListOfChildren:
                    saveName = PersonReportsResource.PersonReport_D_LDS_Summary;
                    break;
                case ChartReportType.Marriage:
                    saveName = RelationshipReportsResource.RelationshipReport_C_Marriage;
                    break;
                case ChartReportType.MediaItem:
                    saveName = ErrorReportsResource.MediaReport_A_MediaItem;
                    break;
                case ChartReportType.MediaUsage:
                    saveName = ErrorReportsResource.MediaReport_C_MediaUsage;
                    break;
                case ChartReportType.Outline:
                    saveName = RelationshipReportsResource.RelationshipReport_E_Outline;
                    break;
                case ChartReportType.OutlineAncestor:
                    saveName = RelationshipReportsResource.RelationshipReport_G_OutlineAncestor;
                    break;
                case ChartReportType.Parentage:
                    saveName = RelationshipReportsResource.RelationshipReport_D_Parentage;
                    break;
                case ChartReportType.PhotoAlbum:
                    saveName = ErrorReportsResource.MediaReport_B_PhotoAlbum;
                    break;
                case ChartReportType.PlaceUsage:
                    saveName = SpecialtyChartResource.PlaceReport_A_PlaceUsage;
                    break;
                case ChartReportType.Register:
                    saveName = GenealogyReportsResource.GenealogyReport_A_Register;
                    break;
                case ChartReportType.Relationship:
                    saveName = AncestorChartResources.Chart_C_Relationship;
                    break;
                case ChartReportType.ResearchNote:
                    saveName = PersonReportsResource.PersonReport_C_ResearchNote;
                    break;
                case ChartReportType.SourceBibliography:
                    saveName = SourceReportsResource.SourceReport_B_Bibliography;
                    break;
                case ChartReportType.SourceUsage:
                    saveName = SourceReportsResource.SourceReport_A_Source_Usage;
                    break;
                case ChartReportType.Surname:
                    saveName = PersonReportsResource.PersonReport_H_Surname;
                    break;
                case ChartReportType.TaskList:
                    saveName = PersonReportsResource.PersonReport_E_TaskList;
                    break;
                case ChartReportType.UndocumentedFacts:
                    saveName = SourceReportsResource.SourceReport_D_UnDocumented_Events;
                    break;
                case ChartReportType.LegacyAhnentafel:
                    saveName = GenealogyReportsResource.GenealogyReport_D_Legacy_Ahnentafel;
                    break;
                case ChartReportType.LegacyRegister:
                    saveName = GenealogyReportsResource.GenealogyReport_C_Legacy_Register;
                    break;
                case ChartReportType.DataErrors:
                    saveName = PersonReportsResource.PersonReport_F_DataErrors;
                    break;
                case ChartReportType.TextItem:
                    saveName = OtherReportsResource.OtherReport_B_TextItem;
                    break;
                case ChartReportType.TableOfContents:
                    saveName = OtherReportsResource.OtherReport_D_TableOfContents;
                    break;
                case ChartReportType.Index:
                    saveName = OtherReportsResource.OtherReport_E_Index;
                    break;
                case ChartReportType.Placeholder:
                    saveName = OtherReportsResource.OtherReport_F_PlaceHolder;
                    break;
                case ChartReportType.Timeline:
                    saveName = PersonReportsResource.PersonReport_G_Timeline;
                    break;
                case ChartReportType.Descendant:
                    saveName = GenealogyReportsResource.GenealogyReport_E_Descendant;
                    break;
                case ChartReportType.IndexOfIndividuals:
                    saveName = PersonReportsResource.PersonReport_I_ListOfIndividuals;
                    break;
                case ChartReportType.TitlePage:
                    saveName = OtherReportsResource.OtherReport_C_TitlePage;
                    break;
                case ChartReportType.Unknown:
                    saveName = string.Empty;
                    break;
            }

            // The suffix is added only when a report name was found, so an empty name stays empty
            // even when a person is given.
            if (saveName.Length > 0 && selectedPerson != null)
            {
                saveName += " for " + selectedPerson.Name;
            }

            return saveName;
        }

        /// <summary>
        /// Variant for books. Title page, text item, placeholder, table of contents and index
        /// sections are named without a person, and every other type gets the person exactly as in
        /// GetSuggestedReportSaveName.
        /// </summary>
        public static string GetSuggestedReportSaveNameForABook(ChartReportType reportType, TaldaTor.Shared.Interfaces.IPerson person)
        {
            string saveName;
            if ((reportType == ChartReportType.TitlePage)
                || (reportType == ChartReportType.TextItem)
                || (reportType == ChartReportType.Placeholder)
                || (reportType == ChartReportType.TableOfContents)
                || (reportType == ChartReportType.Index))
            {
                saveName = GetSuggestedReportSaveName(reportType, null);
            }
            else
            {
                saveName = GetSuggestedReportSaveName(reportType, person);
            }

            return saveName;
        }

        /// <summary>
        /// Returns the first included item whose fact type is PersonalName. When there is none, or
        /// the list is empty, a newly constructed IncludedItemOptions with its defaults is returned
        /// instead.
        /// </summary>
        public static IncludedItemOptions GetNameOptions(IList<IncludedItemOptions> itemsList)
        {
            var nameItem = new IncludedItemOptions();

            foreach (IncludedItemOptions item in itemsList)
            {
                if (item.FactTypeID == FactTypeID.PersonalName)
                {
                    nameItem = item;
                    break;
                }
            }

            return nameItem;
        }

        /// <summary>
        /// Formats a fact with the given format string after its label portion is removed. A null
        /// fact gives an empty string. factFormatString must not be null, because
        /// RemoveFactLabelFormat calls IndexOf on it before the fact is checked.
        /// </summary>
        public static string FormatFactWithoutLabel(TaldaTor.Shared.Interfaces.IFact fact, string factFormatString, FactFormatInfo ffi)
        {
            factFormatString = RemoveFactLabelFormat(factFormatString);

            string formattedFactText = string.Empty;
            if (fact != null)
            {
                formattedFactText = ((IFormattable)fact).ToString(factFormatString, ffi);
            }

            return formattedFactText;
        }

        /// <summary>
        /// Same as the overload above, except that the format string comes from
        /// item.GenerateFormatString for this fact and then has its label portion removed.
        /// </summary>
        public static string FormatFactWithoutLabel(TaldaTor.Shared.Interfaces.IFact fact, IncludedItemOptions item, FactFormatInfo factFormatInfo)
        {
            string formattedFactText = string.Empty;

            string factFormatString = item.GenerateFormatString(fact);
            factFormatString = RemoveFactLabelFormat(factFormatString);

            if (fact != null)
            {
                formattedFactText = ((IFormattable)fact).ToString(factFormatString, factFormatInfo);
            }

            return formattedFactText;
        }

        /// <summary>
        /// Drops everything up to and including the first label marker found. It tries "lf:" first,
        /// then "ls:", then "la:", ignoring case, and returns a string with none of them unchanged.
        /// Example: "ab LS:xy" gives "xy". "la:1 lf:2" gives "2", because "lf:" is searched for
        /// first wherever it sits.
        /// </summary>
        private static string RemoveFactLabelFormat(string formatString)
        {
            string retVal = formatString;

            string stringToLookFor = "lf:";
            int locOfFactLabelInRow = formatString.IndexOf(stringToLookFor, StringComparison.InvariantCultureIgnoreCase);
            if (locOfFactLabelInRow == -1)
            {
                stringToLookFor = "ls:";
                locOfFactLabelInRow = formatString.IndexOf(stringToLookFor, StringComparison.InvariantCultureIgnoreCase);
                if (locOfFactLabelInRow == -1)
                {
                    stringToLookFor = "la:";
                    locOfFactLabelInRow = formatString.IndexOf(stringToLookFor, StringComparison.InvariantCultureIgnoreCase);
                }
            }

            if (locOfFactLabelInRow != -1)
            {
                // The substring starts just past the marker, so the marker's three characters go
                // together with the text before it.
                retVal = formatString.Substring(locOfFactLabelInRow + stringToLookFor.Length);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the options editor view for a report type. Related types share one view, such as
        /// Ahnentafel with LegacyAhnentafel and Descendant with Register and LegacyRegister. A type
        /// with no case, such as Unknown, gets a plain BasePublishDetailsEditReportView.
        /// </summary>
        public static UserControl SelectViewForReportType(ChartReportType reportType)
        {
            // This base view is the result only when no case matches; otherwise a matching case
            // replaces it.
            BasePublishDetailsEditReportView thisView = new BasePublishDetailsEditReportView();
            switch (reportType)
            {
                case ChartReportType.Ahnentafel:
                case ChartReportType.LegacyAhnentafel:
                    thisView = new AncestorReportView();
                    break;
                case ChartReportType.Calendar:
                    thisView = new PublishDetailsEditCalendarReportView();
                    break;
                case ChartReportType.Custom:
                    thisView = new PublishDetailsEditCustomReportView();
                    break;
                case ChartReportType.DocumentedFacts:
                    thisView = new PublishDetailsEditDocumentedFactsReportView();
                    break;
                case ChartReportType.UndocumentedFacts:
                    thisView = new PublishDetailsEditUnDocumentedFactsReportView();
                    break;
                case ChartReportType.FamilyGroupSheet:
                    thisView = new PublishDetailsEditFamilyGroupSheetView();
                    break;
                case ChartReportType.FamilyView:
                    thisView = new PublishDetailsEditFamilyViewReportView();
                    break;
                case ChartReportType.Individual:
                    thisView = new PublishDetailsEditIndividualReportView();
                    break;
                case ChartReportType.Kinship:
                    thisView = new PublishDetailsEditKinshipReportView();
                    break;
                case ChartReportType.Lds:
                    thisView = new PublishDetailsEditLdsReportView();
                    break;
                case ChartReportType.ListOfChildren:
                    thisView = new PublishDetailsEditLdsSummaryReportView();
                    break;
                case ChartReportType.Marriage:
                    thisView = new PublishDetailsEditMarriageReportView();
                    break;
                case ChartReportType.MediaItem:
                    thisView = new PublishDetailsEditMediaItemReportView();
                    break;
                case ChartReportType.MediaUsage:
                    thisView = new PublishDetailsEditMediaUsageReportView();
                    break;
                case ChartReportType.Outline:
                    thisView = new PublishDetailsEditOutlineDescendantReportView();
                    break;
                case ChartReportType.OutlineAncestor:
                    thisView = new PublishDetailsEditOutlineAncestorReportView();
                    break;
                case ChartReportType.Parentage:
                    thisView = new PublishDetailsEditParentageReportView();
                    break;
                case ChartReportType.PhotoAlbum:
                    thisView = new PublishDetailsEditPhotoAlbumReportView();
                    break;
                case ChartReportType.PlaceUsage:
                    thisView = new PublishDetailsEditPlaceUsageReportView();
                    break;
                case ChartReportType.Descendant:
                case ChartReportType.Register:
                case ChartReportType.LegacyRegister:
                    thisView = new DescendantReportView();
                    break;
                case ChartReportType.Relationship:
                    thisView = new PublishDetailsEditRelationshipChartView();
                    break;
                case ChartReportType.ResearchNote:
                    thisView = new PublishDetailsEditResearchNoteReportView();
                    break;
                case ChartReportType.SourceBibliography:
                    thisView = new PublishDetailsEditSourceBibliographyReportView();
                    break;
                case ChartReportType.SourceUsage:
                    thisView = new PublishDetailsEditSourceUsageReportView();
                    break;
                case ChartReportType.Surname:
                    thisView = new SurnameReportView();
                    break;
                case ChartReportType.TaskList:
                    thisView = new PublishDetailsEditTaskListReportView();
                    break;
                case ChartReportType.TextItem:
                    thisView = new TextItemReportView();
                    break;
                case ChartReportType.TitlePage:
                    thisView = new TitlePageReportView();
                    break;
                case ChartReportType.TableOfContents:
                    thisView = new TableOfContentsReportView();
                    break;
                case ChartReportType.Index:
                    thisView = new IndexReportView();
                    break;
                case ChartReportType.DataErrors:
                    thisView = new DataErrorsReportView();
                    break;
                case ChartReportType.Placeholder:
                    thisView = new PlaceholderReportView();
                    break;
                case ChartReportType.Timeline:
                    thisView = new TimelineReportView();
                    break;
                case ChartReportType.IndexOfIndividuals:
                    thisView = new IndexOfIndividualsReportView();
                    break;
            }

            return thisView;
        }

        /// <summary>
        /// Adds people to the options according to the IndividualsToInclude choice. The choices are
        /// the root person's immediate or extended family, the people listed by ID, or everyone in
        /// the data service. A null choice, or any value without a case, adds nobody.
        /// </summary>
        public static void PopulateSavedIndividuals(SelectedIndividualReportOptions siro, TaldaTor.Shared.Interfaces.IDataService dataManager)
        {
            IndividualsToInclude? choice = siro.IndividualsToInclude;
            switch (choice)
            {
                case IndividualsToInclude.ImmediateFamily:
                    // The family choices start from RootPerson, so it must be set before this is
                    // called.
                    siro.AddPeople(GetImmediateFamily(siro.RootPerson));
                    break;
                case IndividualsToInclude.ExtendedFamily:
                    siro.AddPeople(GetExtendedFamily(siro.RootPerson));
                    break;
                case IndividualsToInclude.SelectedIndividuals:
                    // Capacity is the ID count. IDs the data service can't resolve are skipped
                    // without notice, so the list may end up shorter.
                    var peopleList = new List<TaldaTor.Shared.Interfaces.IPerson>(siro.PersonIds.Count);
                    foreach (int id in siro.PersonIds)
                    {
                        var person = dataManager.People.Get(id);
                        if (person != null)
                        {
                            peopleList.Add(person);
                        }
                    }

                    siro.AddPeople(peopleList);
                    break;
                case IndividualsToInclude.AllIndividuals:
                    // Passes everyone the data service returns for the AllIndividuals choice.
                    siro.AddPeople(dataManager.People.GetAll());
                    break;
            }
        }

        /// <summary>
        /// Creates the data source bound to a report of the options' type. Several cases cast
        /// reportOptions to a specific subclass, so the options object must match its
        /// ChartReportType or the cast throws InvalidCastException. Types whose provider reads the
        /// person list call PopulateSavedIndividuals first, so the list is filled before the
        /// provider is built. A type without a case gives null.
        /// </summary>
        public static IReportBindable GetReportBindableDataSourceForType(BaseReportOptions reportOptions, TaldaTor.Shared.Interfaces.IDataService dataManager)
        {
            IReportBindable tabularReportDocument = null;
            // ReSharper disable once SwitchStatementMissingSomeCases
            switch (reportOptions.ChartReportType)
            {
                case ChartReportType.LegacyRegister:
                    // LegacyRegister shares DescendantReportDataProvider with Descendant and
                    // Register, and LegacyAhnentafel shares AncestorReportDataProvider with
                    // Ahnentafel.
                    tabularReportDocument = new DescendantReportDataProvider((DescendantReportOptions)reportOptions, dataManager);
                    break;
                case ChartReportType.LegacyAhnentafel:
                    tabularReportDocument = new AncestorReportDataProvider((AncestorReportOptions)reportOptions, dataManager);
                    break;
                case ChartReportType.Ahnentafel:
                    tabularReportDocument = new AncestorReportDataProvider((AncestorReportOptions)reportOptions, dataManager);
                    break;
                case ChartReportType.Custom:
                    var customReportOptions = (SelectedIndividualReportOptions)reportOptions;
                    // People are loaded first because the provider's first argument is the
                    // PersonList just filled here.
                    PopulateSavedIndividuals(customReportOptions, dataManager);
                    tabularReportDocument = new MultiSortReportItemList(
                        customReportOptions.PersonList,
                        customReportOptions.ItemsToIncludeOptions,
                        customReportOptions.ItemsToIncludeOptions.PrimarySortField,
                        customReportOptions.ItemsToIncludeOptions.SecondarySortField,
                        dataManager,
                        customReportOptions.FontOptions);
                    break;
                case ChartReportType.Lds:
                    tabularReportDocument = new LdsOrdinanceReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.ListOfChildren:
                    tabularReportDocument = new LdsSummaryReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.DataErrors:
                    tabularReportDocument = new DataErrorsReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.DocumentedFacts:
                    tabularReportDocument = new DocumentedFactsReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.UndocumentedFacts:
                    tabularReportDocument = new UnDocumentedFactsReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.FamilyGroupSheet:
                    tabularReportDocument = new FGSFamily((FamilyGroupSheetReportOptions)reportOptions, dataManager);
                    break;
                case ChartReportType.FamilyView:
                    tabularReportDocument = new FamilyViewReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Individual:
                    tabularReportDocument = new IndividualReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Kinship:
                    tabularReportDocument = new KinshipReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Marriage:
                    tabularReportDocument = new MarriageReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.MediaItem:
                    tabularReportDocument = new MediaItemReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.MediaUsage:
                    tabularReportDocument = new MediaUsageReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Outline:
                    tabularReportDocument = new OutlineDescendantReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.OutlineAncestor:
                    tabularReportDocument = new OutlineAncestorReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Parentage:
                    tabularReportDocument = new ParentageReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.PhotoAlbum:
                    tabularReportDocument = new PhotoAlbumReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.PlaceUsage:
                    var siro = (SelectedIndividualReportOptions)reportOptions;
                    // The people are loaded into the options object, and the provider receives
                    // that same reportOptions object.
                    PopulateSavedIndividuals(siro, dataManager);

                    tabularReportDocument = new PlaceUsageReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Descendant:
                case ChartReportType.Register:
                    tabularReportDocument = new DescendantReportDataProvider((DescendantReportOptions)reportOptions, dataManager);
                    break;
                case ChartReportType.Relationship:
                    tabularReportDocument = new RelationshipReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.ResearchNote:
                    // Reuses the siro variable declared in the PlaceUsage section, since switch
                    // sections share one scope. It is assigned again here before use.
                    siro = (SelectedIndividualReportOptions)reportOptions;
                    PopulateSavedIndividuals(siro, dataManager);

                    tabularReportDocument = new NotesReportDataProvider((ResearchNoteReportOptions)reportOptions);
                    break;
                case ChartReportType.SourceBibliography:
                    tabularReportDocument = new SourceBibliographyReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.SourceUsage:
                    tabularReportDocument = new SourceUsageReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.TaskList:
                    tabularReportDocument = new TaskListReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.TextItem:
                    // TextItem and Timeline both get the generic BaseReportDocument.
                    tabularReportDocument = new BaseReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Calendar:
                    tabularReportDocument = new CalendarReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.TitlePage:
                    tabularReportDocument = new TitlePageDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.TableOfContents:
                    tabularReportDocument = new TableOfContentsReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Index:
                    tabularReportDocument = new IndexReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Placeholder:
                    tabularReportDocument = new PlaceholderReportDocument(reportOptions, dataManager);
                    break;
                case ChartReportType.Timeline:
                    tabularReportDocument = new BaseReportDocument(reportOptions, dataManager);
                    break;

                case ChartReportType.Surname:
                    // Requires reportOptions to be SurnameReportOptions: the as-casts give null
                    // for any other type, and PopulateSavedIndividuals reads members of its
                    // argument.
                    PopulateSavedIndividuals(reportOptions as SelectedIndividualReportOptions, dataManager);
                    tabularReportDocument = new SurnameStats(dataManager, ((SurnameReportOptions)reportOptions).SortBySurnameCount,
                                                             (reportOptions as SurnameReportOptions).CountOnlyIncludedIndividuals,
                                                             (reportOptions as SurnameReportOptions).PersonList);
                    break;
                case ChartReportType.IndexOfIndividuals:
                    var indexReportOptions = (SelectedIndividualReportOptions)reportOptions;
                    PopulateSavedIndividuals(indexReportOptions, dataManager);
                    // SelectedPeople is set in an object initializer, right after construction, to
                    // the list filled just above.
                    tabularReportDocument = new IndexOfIndividualsDataProvider(reportOptions, dataManager) { SelectedPeople = indexReportOptions.PersonList };
                    break;
            }

            return tabularReportDocument;
        }

        /// <summary>
        /// Builds header or footer text for a book page from the chosen format. With chapter
        /// numbering on, page numbers become "chapter - page". For example, BookTitleAndPageNumber
        /// with title "My Book", chapter 3 and page 12 gives "My Book: 3 - 12", or "My Book: 12"
        /// without chapter numbering. Custom and unlisted formats give an empty string.
        /// </summary>
        public static string FormatBookHeaderFooter(int pageNumber, BookHeaderFooterFormat headerFooterFormat, 
            string bookTitle, string chapterName, bool useChapterPageNumbering, int chapterNumber, bool useRomanNumerals)
        {
            string valueToReturn;
            // Roman page numbers are lowercased. Arabic ones come from Convert.ToString under the
            // current culture. pageText is computed for every format, even formats that don't
            // print it.
            string pageText = useRomanNumerals
                                  ? RomanNumerals.FromInteger(pageNumber).ToLower()
                                  : Convert.ToString(pageNumber);
            switch (headerFooterFormat)
            {
                case BookHeaderFooterFormat.BookTitle:
                    valueToReturn = bookTitle;
                    break;
                case BookHeaderFooterFormat.BookTitleAndPageNumber:
                    // chapterNumber is concatenated as an arabic integer in every format, even
                    // when pageText is Roman.
                    valueToReturn = useChapterPageNumbering ?
                        bookTitle + ": " + chapterNumber + " - " + pageText :
                        bookTitle + ": " + pageText;
                    break;
                case BookHeaderFooterFormat.BookTitleAndChapterName:
                    valueToReturn = bookTitle + ": " + chapterName;
                    break;
                case BookHeaderFooterFormat.ChapterName:
                    valueToReturn = chapterName;
                    break;
                case BookHeaderFooterFormat.ChapterNameAndPageNumber:
                    valueToReturn = useChapterPageNumbering ?
                        chapterName + ": " + chapterNumber + " - " + pageText :
                        chapterName + ": " + pageText;
                    break;
                case BookHeaderFooterFormat.PageNumberOnly:
                    valueToReturn = useChapterPageNumbering ?
                        Convert.ToString(chapterNumber) + " - " + pageText :
                        pageText;
                    break;
                case BookHeaderFooterFormat.Custom:
                    valueToReturn = string.Empty;
                    break;
                default:
                    valueToReturn = string.Empty;
                    break;
            }

            return valueToReturn;
        }

        public static bool FormatContainsPageNumber(BookHeaderFooterFormat format)
        {
            // True exactly for the three formats whose FormatBookHeaderFooter output contains the
            // page text, so the two methods must change together.
            return format == BookHeaderFooterFormat.PageNumberOnly ||
                   format == BookHeaderFooterFormat.BookTitleAndPageNumber ||
                   format == BookHeaderFooterFormat.ChapterNameAndPageNumber;
        }

        /// <summary>
        /// Creates the report layout object for a type. LegacyAhnentafel and LegacyRegister reuse
        /// AncestorReport and DescendantReport. A type without a case, such as Unknown, gives null.
        /// </summary>
        public static BaseReport GetReportForType(ChartReportType reportType)
        {
            BaseReport returnReport = null;
            switch (reportType)
            {
                case ChartReportType.Ahnentafel:
                    returnReport = new AncestorReport();
                    break;
                case ChartReportType.Custom:
                    returnReport = new SortableCustomReport();
                    break;
                case ChartReportType.Lds:
                    returnReport = new LdsOrdinanceReport();
                    break;
                case ChartReportType.ListOfChildren:
                    returnReport = new LdsSummaryReport();
                    break;
                case ChartReportType.DocumentedFacts:
                    returnReport = new DocumentedFactsReport();
                    break;
                case ChartReportType.UndocumentedFacts:
                    returnReport = new UnDocumentedFactsReport();
                    break;
                case ChartReportType.FamilyGroupSheet:
                    returnReport = new FGSReport();
                    break;
                case ChartReportType.FamilyView:
                    returnReport = new FamilyViewReport();
                    break;
                case ChartReportType.Individual:
                    returnReport = new IndividualReport();
                    break;
                case ChartReportType.Kinship:
                    returnReport = new KinshipReport();
                    break;
                case ChartReportType.Marriage:
                    returnReport = new MarriageReport();
                    break;
                case ChartReportType.MediaItem:
                    returnReport = new MediaItemReport();
                    break;
                case ChartReportType.MediaUsage:
                    returnReport = new MediaUsageReport();
                    break;
                case ChartReportType.Outline:
                    returnReport = new OutlineDescendantReport();
                    break;
                case ChartReportType.OutlineAncestor:
                    returnReport = new OutlineAncestorReport();
                    break;
                case ChartReportType.Parentage:
                    returnReport = new ParentageReport();
                    break;
                case ChartReportType.PhotoAlbum:
                    returnReport = new PhotoAlbumReport();
                    break;
                case ChartReportType.PlaceUsage:
                    returnReport = new PlaceUsageReport();
                    break;
                case ChartReportType.Descendant:
                case ChartReportType.Register:
                    returnReport = new DescendantReport();
                    break;
                case ChartReportType.Relationship:
                    returnReport = new RelationshipReport();
                    break;
                case ChartReportType.ResearchNote:
                    returnReport = new ResearchNoteReport();
                    break;
                case ChartReportType.SourceBibliography:
                    returnReport = new SourceBibliographyReport();
                    break;
                case ChartReportType.SourceUsage:
                    returnReport = new SourceUsageReport();
                    break;
                case ChartReportType.Surname:
                    returnReport = new SurnameReport();
                    break;
                case ChartReportType.TaskList:
                    returnReport = new TaskListReport();
                    break;
                case ChartReportType.LegacyAhnentafel:
                    returnReport = new AncestorReport();
                    break;
                case ChartReportType.LegacyRegister:
                    returnReport = new DescendantReport();
                    break;
                case ChartReportType.TextItem:
                    returnReport = new TextItemReport();
                    break;
                case ChartReportType.Calendar:
                    returnReport = new CalendarReport();
                    break;
                case ChartReportType.TitlePage:
                    returnReport = new TitlePageReport();
                    break;
                case ChartReportType.TableOfContents:
                    returnReport = new TableOfContentsReport();
                    break;
                case ChartReportType.Index:
                    returnReport = new IndexReport();
                    break;
                case ChartReportType.DataErrors:
                    returnReport = new DataErrorsReport();
                    break;
                case ChartReportType.Placeholder:
                    returnReport = new PlaceholderReport();
                    break;
                case ChartReportType.Timeline:
                    returnReport = new TimelineReport();
                    break;
                case ChartReportType.IndexOfIndividuals:
                    returnReport = new IndexOfIndividualsReport();
                    break;
            }

            return returnReport;
        }

        /// <summary>
        /// True only for a PersonalName fact whose ID equals that of the person's preferred name
        /// fact. Facts of other types give false without touching person. fact and its Type must be
        /// non-null.
        /// </summary>
        public static bool FactIsPreferredNameFact(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IFact fact)
        {
            bool valueToReturn = false;
            if (fact.Type.ID == FactTypeID.PersonalName)
            {
                var prefName = person.Facts.GetPreferred(FactTypeID.PersonalName);
                if (prefName != null && prefName.ID == fact.ID)
                {
                    valueToReturn = true;
                }
            }

            return valueToReturn;
        }

        /// <summary>
        /// Finds the first relationship of person, in the order GetRelationships(false) returns
        /// them, that has both sides set and has person on one side and selectedSpouse on one side.
        /// Sides are compared by ID, so either spouse may be Primary. A null person or spouse gives
        /// null.
        /// </summary>
        public static TaldaTor.Shared.Interfaces.IRelationship FindRelationshipWithSpecificSpouse(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IPerson selectedSpouse)
        {
            TaldaTor.Shared.Interfaces.IRelationship retRel = null;

            if (person != null && selectedSpouse != null)
            {
                foreach (TaldaTor.Shared.Interfaces.IRelationship rel in person.GetRelationships(false))
                {
                    if (rel.Primary != null && rel.Secondary != null)
                    {
                        if ((rel.Primary.ID == person.ID || rel.Secondary.ID == person.ID)
                            &&
                            (rel.Secondary.ID == selectedSpouse.ID || rel.Primary.ID == selectedSpouse.ID))
                        {
                            retRel = rel;
                            break;
                        }
                    }
                }
            }

            return retRel;
        }

        public static void SizeXRControlToFitText(ReportUnit reportUnit, XRControl control)
        {
            // Sets the control's width to the measured width of its current text in its current
            // font, in the report's units.
            control.Width = MeasureWidthOfTextStringForReport(reportUnit, control.Text, control.Font);
        }

        /// <summary>
        /// Measures text on a screen Graphics and converts it to report units: hundredths of an
        /// inch for HundredthsOfAnInch, and millimetres times 10 for any other unit. Example: a
        /// width measured as 1.5 inches becomes (int)(150 + 1) = 151.
        /// </summary>
        public static int MeasureWidthOfTextStringForReport(ReportUnit reportUnit, string text, Font font)
        {
            int retinput;
            // Graphics.FromHwnd(IntPtr.Zero) gives a context for the whole screen, so measurement
            // follows screen resolution. The using block disposes it.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                int multiplier;
                if (reportUnit == ReportUnit.HundredthsOfAnInch)
                {
                    // With the Inch page unit MeasureString returns inches, so times 100 gives
                    // hundredths of an inch.
                    g.PageUnit = GraphicsUnit.Inch;
                    multiplier = 100;
                }
                else
                {
                    // With the Millimeter page unit, times 10 gives tenths of a millimetre.
                    g.PageUnit = GraphicsUnit.Millimeter;
                    multiplier = 10;
                }

                // Adding 1 before the int cast truncates makes the result exceed the measured
                // width, so rounding down never leaves the control narrower than the text
                // measures.
                retinput = (int)(g.MeasureString(text, font).Width * multiplier + 1);
            }

            return retinput;
        }

        /// <summary>
        /// Wraps the options in a PersistableReport. When RootPerson is unset, it is first filled
        /// with the data service's current person, and this change stays on the caller's options
        /// object.
        /// </summary>
        public static PersistableReport CreatePersistableReport(BaseReportOptions baseReportOptions, TaldaTor.Shared.Interfaces.IDataService dataManager)
        {
            if (baseReportOptions.RootPerson == null)
            {
                baseReportOptions.RootPerson = dataManager.People.Get(dataManager.CurrentPerson);
            }

            return new PersistableReport(baseReportOptions);
        }

        public static bool FactTypeIsVital(TaldaTor.Shared.Interfaces.IFactType type)
        {
            // A null type gives false; otherwise the answer comes from FactTypeIdIsVital.
            bool isVital = false;
            if (type != null)
            {
                isVital = FactTypeIdIsVital(type.ID);
            }

            return isVital;
        }

        public static bool FactTypeIdIsVital(FactTypeID factTypeId)
        {
            bool isVital = false;
            // Only Birth, Death and Cremated count as vital here; every other ID gives false.
            if ((factTypeId == FactTypeID.Birth) || (factTypeId == FactTypeID.Death) || (factTypeId == FactTypeID.Cremated))
            {
                isVital = true;
            }

            return isVital;
        }

        /// <summary>
        /// Maps a sort property to its localized label. None, or any other value, gives an empty
        /// string. GetSortFactPropertyFromLocalizedString is the inverse.
        /// </summary>
        public static string GetSortFactPropertyAsLocalizedString(SortFactProperty sortFactProperty)
        {
            string retVal;
            switch (sortFactProperty)
            {
                case SortFactProperty.Place:
                    retVal = GlobalStrings.Place;
                    break;
                case SortFactProperty.Date:
                    retVal = GlobalStrings.Date;
                    break;
                case SortFactProperty.Description:
                    retVal = GlobalStrings.Description;
                    break;
                default:
                    retVal = string.Empty;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Inverse of GetSortFactPropertyAsLocalizedString. It compares with exact, case-sensitive
        /// string equality against the current GlobalStrings values, so GlobalStrings.Date maps to
        /// Date and back, and unmatched text maps to None.
        /// </summary>
        public static SortFactProperty GetSortFactPropertyFromLocalizedString(string localizedString)
        {
            SortFactProperty retVal;
            if (localizedString == GlobalStrings.Place)
            {
                retVal = SortFactProperty.Place;
            }
            else if (localizedString == GlobalStrings.Date)
            {
                retVal = SortFactProperty.Date;
            }
            else if (localizedString == GlobalStrings.Description)
            {
                retVal = SortFactProperty.Description;
            }
            else
            {
                retVal = SortFactProperty.None;
            }

            return retVal;
        }

        /// <summary>
        /// Sort order that puts facts preferred in the container before non-preferred ones. Two
        /// preferred facts compare equal. Two non-preferred facts compare by FactDateComparer when
        /// chronological sorting was requested, and are equal otherwise. For example, with
        /// preferred P and non-preferred A and B, chronological sorting puts P first, then A and B
        /// in FactDateComparer order.
        /// </summary>
        public class PreferredFactComparer : IComparer<TaldaTor.Shared.Interfaces.IFact>
        {
            private readonly FactDateComparer _factDateComp;
            private readonly TaldaTor.Shared.Interfaces.IFactContainer _factContainer;
            /// <summary>
            /// Stays false unless the two-argument constructor sets it, so the one-argument
            /// constructor leaves non-preferred facts comparing equal.
            /// </summary>
            private readonly bool _sortNonpreferredChronologically;

            public PreferredFactComparer(TaldaTor.Shared.Interfaces.IFactContainer factContainer)
            {
                _factContainer = factContainer;
                _factDateComp = new FactDateComparer();
            }

            public PreferredFactComparer(TaldaTor.Shared.Interfaces.IFactContainer container, bool sortNonpreferredChronologically)
                : this(container)
            {
                _sortNonpreferredChronologically = sortNonpreferredChronologically;
            }

            /// <summary>
            /// Preference is looked up through Utils.FactIsPreferred on each call. The three ifs
            /// are mutually exclusive, so at most one assigns. Because equal results are common, an
            /// unstable sort such as List&lt;T&gt;.Sort may reorder facts that compare equal.
            /// </summary>
            public int Compare(TaldaTor.Shared.Interfaces.IFact x, TaldaTor.Shared.Interfaces.IFact y)
            {
                int retVal = 0;
                bool xIsPreferred = Utils.FactIsPreferred(_factContainer, x);
                bool yIsPreferred = Utils.FactIsPreferred(_factContainer, y);

                if (!xIsPreferred && !yIsPreferred)
                {
                    retVal = _sortNonpreferredChronologically ? _factDateComp.Compare(x, y) : 0;
                }

                if (xIsPreferred && !yIsPreferred)
                {
                    retVal = -1;
                }

                if (!xIsPreferred && yIsPreferred)
                {
                    retVal = 1;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Groups the notes of all given facts under each fact's Type object, skipping private
        /// notes unless includePrivateNotes is true. Facts with the same type key add to one list,
        /// in fact order then note order. A fact with no eligible notes adds no key. Keys are
        /// matched by the IFactType's own equality.
        /// </summary>
        public static Dictionary<TaldaTor.Shared.Interfaces.IFactType, List<TaldaTor.Shared.Interfaces.INote>> GroupFactNotesByType(IList<TaldaTor.Shared.Interfaces.IFact> facts, bool includePrivateNotes)
        {
            var retDictionary = new Dictionary<TaldaTor.Shared.Interfaces.IFactType, List<TaldaTor.Shared.Interfaces.INote>>();
            //for each fact...
            for (int i = 0; i < facts.Count; i++)
            {
                TaldaTor.Shared.Interfaces.IFact fact = facts[i];
                //get all notes
                foreach (TaldaTor.Shared.Interfaces.INote note in fact.Notes.GetAll())
                {
                    //If the note is private and
                    //user has elected to exclude private notes, don't show it
                    if (!note.IsPrivate || (note.IsPrivate && includePrivateNotes))
                    {
                        List<TaldaTor.Shared.Interfaces.INote> notesList;
                        if (!(retDictionary.ContainsKey(fact.Type)))
                        {
                            notesList = new List<TaldaTor.Shared.Interfaces.INote>();
                            retDictionary[fact.Type] = notesList;
                        }
                        else
                        {
                            notesList = retDictionary[fact.Type];
                        }

                        notesList.Add(note);
                    }
                }
            }

            return retDictionary;
        }

        /// <summary>
        /// Creates the options object for a report type. If the user's saved preferred-settings
        /// string for that type is non-empty and parses as XML, it is loaded through Set; otherwise
        /// the options keep their constructed defaults. Types without a case, such as TitlePage,
        /// Placeholder or Unknown, return null.
        /// </summary>
        public static BaseReportOptions RetrievePreferredOptionsForReportType(ChartReportType reportType, TaldaTor.Shared.Interfaces.IDataService dataService)
        {
            BaseReportOptions returnOptions = null;
            string settings = string.Empty;
            switch (reportType)
            {
                case ChartReportType.Ahnentafel:
                case ChartReportType.LegacyAhnentafel:
                    // Ahnentafel and LegacyAhnentafel read the same saved setting.
                    settings = Properties.Settings.Default.AhnentafelReportPreferredSettings;
                    returnOptions = new AncestorReportOptions();
                    break;
                case ChartReportType.Calendar:
                    settings = Properties.Settings.Default.CalendarReportPreferredSettings;
                    returnOptions = new CalendarReportOptions();
                    break;
                case ChartReportType.Custom:
                    settings = Properties.Settings.Default.CustomReportPreferredSettings;
                    returnOptions = new CustomReportOptions();
                    break;
                case ChartReportType.DataErrors:
                    settings = Properties.Settings.Default.DataErrorsReportPreferredSettings;
                    returnOptions = new DataErrorsReportOptions();
                    break;
                case ChartReportType.Descendant:
                case ChartReportType.Register:
                case ChartReportType.LegacyRegister:
                    // Descendant, Register and LegacyRegister all read this one saved setting and
                    // share one options class.
                    settings = Properties.Settings.Default.DescendanctReportPreferredSettings;
                    returnOptions = new DescendantReportOptions();
                    break;
                case ChartReportType.DocumentedFacts:
                    settings = Properties.Settings.Default.DocumentedFactsPreferredSettings;
                    returnOptions = new DocumentedFactsReportOptions();
                    break;
                case ChartReportType.UndocumentedFacts:
                    settings = Properties.Settings.Default.UnDocumentedFactsPreferredSettings;
                    returnOptions = new UnDocumentedFactsReportOptions();
                    break;
                case ChartReportType.FamilyGroupSheet:
                    settings = Properties.Settings.Default.FamilyGroupSheetPreferredSettings;
                    returnOptions = new FamilyGroupSheetReportOptions();
                    break;
                case ChartReportType.FamilyView:
                    settings = Properties.Settings.Default.FamilyViewPreferredSettings;
                    returnOptions = new FamilyViewReportOptions();
                    break;
                case ChartReportType.Individual:
                    settings = Properties.Settings.Default.IndividualReportPreferredSettings;
                    returnOptions = new IndividualReportOptions(dataService);
                    break;
                case ChartReportType.Kinship:
                    settings = Properties.Settings.Default.KinshipReportPreferredSettings;
                    returnOptions = new KinshipReportOptions();
                    break;
                case ChartReportType.Lds:
                    settings = Properties.Settings.Default.LDSOrdinanceReportPreferredSettings;
                    returnOptions = new LdsReportOptions();
                    break;
                case ChartReportType.ListOfChildren:
                    settings = Properties.Settings.Default.LDSOrdinanceSummaryReportPreferredSettings;
                    returnOptions = new LdsSummaryReportOptions();
                    break;
                case ChartReportType.Marriage:
                    settings = Properties.Settings.Default.MarriageReportPreferredSettings;
                    returnOptions = new MarriageReportOptions();
                    break;
                case ChartReportType.MediaItem:
                    settings = Properties.Settings.Default.MediaItemReportPreferredSettings;
                    returnOptions = new MediaItemReportOptions();
                    break;
                case ChartReportType.MediaUsage:
                    settings = Properties.Settings.Default.MediaUsageReportPreferredSettings;
                    returnOptions = new MediaUsageReportOptions();
                    break;
                case ChartReportType.Outline:
                    settings = Properties.Settings.Default.OutlineDescendantReportPreferredSettings;
                    returnOptions = new OutlineDescendantReportOptions();
                    break;
                case ChartReportType.OutlineAncestor:
                    settings = Properties.Settings.Default.OutlineAncestorReportPreferredSettings;
                    returnOptions = new OutlineAncestorReportOptions();
                    break;
                case ChartReportType.Parentage:
                    settings = Properties.Settings.Default.ParentageReportPreferredSettings;
                    // Parentage options come from a factory method on
                    // SelectedIndividualReportOptions, not from a constructor.
                    returnOptions = SelectedIndividualReportOptions.GenerateParentageReportOptions();
                    break;
                case ChartReportType.PhotoAlbum:
                    settings = Properties.Settings.Default.PhotoAlbumReportPreferredSettings;
                    returnOptions = new PhotoAlbumReportOptions();
                    break;
                case ChartReportType.PlaceUsage:
                    settings = Properties.Settings.Default.PlaceUsageReportPreferredSettings;
                    returnOptions = new PlaceUsageReportOptions();
                    break;
                case ChartReportType.Relationship:
                    settings = Properties.Settings.Default.RelationshipReportPreferredSettings;
                    returnOptions = new RelationshipReportOptions();
                    break;
                case ChartReportType.ResearchNote:
                    settings = Properties.Settings.Default.ResearchNoteReportPreferredSettings;
                    returnOptions = new ResearchNoteReportOptions();
                    break;
                case ChartReportType.SourceBibliography:
                    settings = Properties.Settings.Default.SourceBibliographyPreferredSettings;
                    returnOptions = new SourceBibliographyReportOptions();
                    break;
                case ChartReportType.SourceUsage:
                    settings = Properties.Settings.Default.SourceUsageReportPreferredSettings;
                    returnOptions = new SourceUsageReportOptions();
                    break;
                case ChartReportType.Surname:
                    settings = Properties.Settings.Default.SurnameReportPreferredSettings;
                    returnOptions = new SurnameReportOptions();
                    break;
                case ChartReportType.TaskList:
                    settings = Properties.Settings.Default.TaskListReportPreferredSettings;
                    returnOptions = new TaskListReportOptions();
                    break;
                case ChartReportType.TextItem:
                    settings = Properties.Settings.Default.TextItemReportPreferredSettings;
                    returnOptions = new TextItemReportOptions();
                    break;
                case ChartReportType.Timeline:
                    settings = Properties.Settings.Default.TimelineReportPreferredSettings;
                    returnOptions = new TimelineReportOptions();
                    break;
                case ChartReportType.IndexOfIndividuals:
                    settings = Properties.Settings.Default.IndexOfIndividualsReportPreferredSettings;
                    returnOptions = new IndexOfIndividualsReportOptions();
                    break;
            }

            // Settings that fail to parse are skipped without any report, so a corrupt saved value
            // falls back to the defaults.
            if (settings.Length > 0 && returnOptions != null)
            {
                if (SettingsAreValidXml(settings))
                {
                    // Set receives the raw XML string; the parse above only decides whether it is
                    // passed on.
                    returnOptions.Set(settings);
                }
            }

            return returnOptions;
        }

        /// <summary>
        /// Returns false when LoadXml throws for any reason, and treats a null string as valid. The
        /// XmlDocument serves only as a parse check and is then discarded. With XmlResolver set to
        /// null, no external resources named in the text are resolved.
        /// </summary>
        private static bool SettingsAreValidXml(string settings)
        {
            bool retVal = true;
            var doc = new XmlDocument { XmlResolver = null };
            if (settings != null)
            {
                {
                    try
                    {
                        doc.LoadXml(settings);
                    }
                    catch (Exception)
                    {
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Display name for a report type, drawn from the same resource tables as the save name.
        /// Descendant, Register and LegacyRegister all show the Descendant name, and types with no
        /// case give an empty string.
        /// </summary>
        public static string GetLocalizedReportTypeName(ChartReportType reportType)
        {
            string localizedReportName = string.Empty;
            switch (reportType)
            {
                case ChartReportType.Ahnentafel:
                case ChartReportType.LegacyAhnentafel:
                    localizedReportName = GenealogyReportsResource.GenealogyReport_B_Ahnentafel;
                    break;
                case ChartReportType.Calendar:
                    localizedReportName = OtherReportsResource.OtherReport_A_Calendar;
                    break;
                case ChartReportType.Custom:
                    localizedReportName = PersonReportsResource.PersonReport_B_Custom;
                    break;
                case ChartReportType.DataErrors:
                    localizedReportName = PersonReportsResource.PersonReport_F_DataErrors;
                    break;
                case ChartReportType.Descendant:
                case ChartReportType.Register:
                case ChartReportType.LegacyRegister:
                    localizedReportName = GenealogyReportsResource.GenealogyReport_E_Descendant;
                    break;
                case ChartReportType.DocumentedFacts:
                    localizedReportName = SourceReportsResource.SourceReport_C_Documented_Events;
                    break;
                case ChartReportType.UndocumentedFacts:
                    localizedReportName = SourceReportsResource.SourceReport_D_UnDocumented_Events;
                    break;
                case ChartReportType.FamilyGroupSheet:
                    localizedReportName = RelationshipReportsResource.RelationshipReport_A_Family_Group_Sheet;
                    break;
                case ChartReportType.FamilyView:
                    localizedReportName = RelationshipReportsResource.RelationshipReport_F_Family_View;
                    break;
                case ChartReportType.Individual:
                    localizedReportName = PersonReportsResource.PersonReport_A_Individual;
                    break;
                case ChartReportType.Kinship:
                    localizedReportName = RelationshipReportsResource.RelationshipReport_B_Kinship;
                    break;
                case ChartReportType.Lds:
                    localizedReportName = PersonReportsResource.PersonReport_D_LDS;
                    break;
                case ChartReportType.ListOfChildren:
                    localizedReportName = PersonReportsResource.PersonReport_D_LDS_Summary;
                    break;
                case ChartReportType.Marriage:
                    localizedReportName = RelationshipReportsResource.RelationshipReport_C_Marriage;
                    break;
                case ChartReportType.MediaItem:
                    localizedReportName = ErrorReportsResource.MediaReport_A_MediaItem;
                    break;
                case ChartReportType.MediaUsage:
                    localizedReportName = ErrorReportsResource.MediaReport_C_MediaUsage;
                    break;
                case ChartReportType.Outline:
                    localizedReportName = RelationshipReportsResource.RelationshipReport_E_Outline;
                    break;
                case ChartReportType.OutlineAncestor:
                    localizedReportName = RelationshipReportsResource.RelationshipReport_G_OutlineAncestor;
                    break;
                case ChartReportType.Parentage:
                    localizedReportName = RelationshipReportsResource.RelationshipReport_D_Parentage;
                    break;
                case ChartReportType.PhotoAlbum:
                    localizedReportName = ErrorReportsResource.MediaReport_B_PhotoAlbum;
                    break;
                case ChartReportType.PlaceUsage:
                    localizedReportName = SpecialtyChartResource.PlaceReport_A_PlaceUsage;
                    break;
                case ChartReportType.Relationship:
                    localizedReportName = AncestorChartResources.Chart_C_Relationship;
                    break;
                case ChartReportType.ResearchNote:
                    localizedReportName = PersonReportsResource.PersonReport_C_ResearchNote;
                    break;
                case ChartReportType.SourceBibliography:
                    localizedReportName = SourceReportsResource.SourceReport_B_Bibliography;
                    break;
                case ChartReportType.SourceUsage:
                    localizedReportName = SourceReportsResource.SourceReport_A_Source_Usage;
                    break;
                case ChartReportType.Surname:
                    localizedReportName = PersonReportsResource.PersonReport_H_Surname;
                    break;
                case ChartReportType.TaskList:
                    localizedReportName = PersonReportsResource.PersonReport_E_TaskList;
                    break;
                case ChartReportType.TextItem:
                    localizedReportName = OtherReportsResource.OtherReport_B_TextItem;
                    break;
                case ChartReportType.Timeline:
                    localizedReportName = PersonReportsResource.PersonReport_G_Timeline;
                    break;
                case ChartReportType.IndexOfIndividuals:
                    localizedReportName = PersonReportsResource.PersonReport_I_ListOfIndividuals;
                    break;
            }

            return localizedReportName;
        }

        /// <summary>
        /// Returns true when the person is null or has no preferred fact of the type, so a missing
        /// fact is treated like a private one. Otherwise it returns the preferred fact's IsPrivate.
        /// </summary>
        public static bool PreferredFactIsPrivate(TaldaTor.Shared.Interfaces.IPerson person, FactTypeID factTypeId)
        {
            bool retVal = true;
            if (person != null)
            {
                var fact = person.Facts.GetPreferred(factTypeId);

                if (fact != null)
                {
                    retVal = fact.IsPrivate;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Walks the plain text for each leftDelimiter...rightDelimiter pair. It applies the font,
        /// italic when asked, and then hands the delimited region to RTFUtils for superscript. The
        /// search resumes after the right delimiter. For example, with delimiters "[" and "]"
        /// in "a[1]b[2]", the regions are indices 0-based 1..3 and 5..7. An unmatched left
        /// delimiter ends the loop, and the rest of the text is left as is.
        /// </summary>
        public static string FormatSuperscript(string richText, string leftDelimiter, string rightDelimiter, bool italicizeSuperscript, Font font)
        {
            // Loads the RTF into a RichTextBox that is never shown, so selections can restyle
            // regions. Delimiters are searched for in its plain Text.
            var rtb = new RichTextBox { Rtf = richText };
            int position = 0;
            bool done = false;

            while (!done)
            {
                // The search starts at position, which moves past each handled pair, so pairs are
                // processed left to right and none is visited twice.
                int leftBracketIndex = rtb.Text.IndexOf(leftDelimiter, position);
                if (leftBracketIndex != -1)
                {
                    int rightBracketIndex = rtb.Text.IndexOf(rightDelimiter, leftBracketIndex + leftDelimiter.Length);
                    if (rightBracketIndex == -1)
                    {
                        break;
                    }

                    // The selection covers both delimiters as well as the text between them.
                    rtb.Select(leftBracketIndex, rightBracketIndex - leftBracketIndex + rightDelimiter.Length);
                    rtb.SelectionFont = italicizeSuperscript
                                            ? FontFactory.CreateFont(font, FontStyle.Italic)
                                            : font;
                    // RTFUtils is called after the font change, with the box still holding this
                    // selection.
                    RTFUtils.SetSuperscriptForDelimitedRegion(rtb, leftDelimiter, rightDelimiter);
                    position = rightBracketIndex + rightDelimiter.Length;
                }
                else
                {
                    done = true;
                }
            }

            string retRtf = rtb.Rtf;
            // Disposed explicitly after Rtf is read, because the box was not created in a using
            // block.
            rtb.Dispose();
            return retRtf;
        }

        /// <summary>
        /// Returns the label part of the formatted fact, which is everything up to and including
        /// the first colon, so "Birth: 1900" gives "Birth:". If the formatted text has no colon and
        /// labels are enabled, the label is formatted alone with the options' label format and
        /// case. With labels off and no colon the result is empty.
        /// </summary>
        public static string GetFormattedFactLabel(TaldaTor.Shared.Interfaces.IFact fact, IncludedItemOptions options, bool useShortPlaceName)
        {
			string retLabel=string.Empty;
			string factWithLabel = FormatFact(options, fact, useShortPlaceName);
			int colonIndex = factWithLabel.IndexOf(":", StringComparison.InvariantCultureIgnoreCase);
			if(colonIndex!=-1)
			{
				retLabel = factWithLabel.Substring(0, colonIndex + 1);
			}
            	//if we can't split on a colon, then we have to reformat the fact
			else if(colonIndex==-1 && options.FactOptionsIncludeFactLabel)
			{
				string labelFormatString = options.GetLabelFormatString(options.FactLabelFormat, options.FactLabelCase);
            	retLabel = ((IFormattableEx)fact).ToString(labelFormatString);
			}

			return retLabel;
        }

        /// <summary>
        /// Classifies a blended-family child against the selected relationship by comparing IDs. It
        /// gives Ours when primary and secondary are the relationship's Primary and Secondary, His
        /// or Hers when only one side matches as described below, and Unknown otherwise. Unknown
        /// also covers a null child, a null relationship, or both parents null. blendedKid is only
        /// null-checked and doesn't otherwise affect the result.
        /// </summary>
        public static BlendedFamilyChildOwner GetBlendedChildOwnerType(TaldaTor.Shared.Interfaces.IChild blendedKid, TaldaTor.Shared.Interfaces.IPerson primary, TaldaTor.Shared.Interfaces.IPerson secondary, TaldaTor.Shared.Interfaces.IRelationship selectedRelationship)
        {
            BlendedFamilyChildOwner val = BlendedFamilyChildOwner.Unknown;
            if (blendedKid != null && selectedRelationship != null)
            {
                if (primary != null && secondary != null)
                {
                    if (selectedRelationship.Primary != null && selectedRelationship.Primary.ID == primary.ID)
                    {
                        if (selectedRelationship.Secondary != null && selectedRelationship.Secondary.ID == secondary.ID)
                        {
                            val = BlendedFamilyChildOwner.Ours;
                        }
                        else if (selectedRelationship.Secondary != null && selectedRelationship.Secondary.ID != secondary.ID)
                        {
                            // Primary matches but the relationship's Secondary is someone else, so
                            // the child is primary's. A null Secondary leaves Unknown.
                            val = BlendedFamilyChildOwner.His;
                        }
                    }
                    else if (selectedRelationship.Secondary != null && selectedRelationship.Secondary.ID == secondary.ID)
                    {
                        if (selectedRelationship.Primary != null && selectedRelationship.Primary.ID == primary.ID)
                        {
                            val = BlendedFamilyChildOwner.Ours;
                        }
                        else
                        {
                            // Secondary matches and primary is not the relationship's Primary, so
                            // the child is secondary's.
                            val = BlendedFamilyChildOwner.Hers;
                        }
                    }
                }
                else if (primary != null)
                {
                    // Only a primary parent given: His when it is the relationship's Primary.
                    if (selectedRelationship.Primary != null && selectedRelationship.Primary.ID == primary.ID)
                    {
                        val = BlendedFamilyChildOwner.His;
                    }
                }
                else if (secondary != null)
                {
                    // Only a secondary parent given: Hers when it is the relationship's Secondary.
                    if (selectedRelationship.Secondary != null && selectedRelationship.Secondary.ID == secondary.ID)
                    {
                        val = BlendedFamilyChildOwner.Hers;
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// Maps a thumbnail width back to its index: 35, 60 and 85 give 0, 1 and 2, and any other
        /// width, 110 included, gives 3. This is the inverse of GetThumbnailWidthFromIndex for
        /// those four pairs.
        /// </summary>
        public static int GetThumbnailIndexFromWidth(int width)
        {
            int val = 3;
            switch(width)
            {
                case 85:
                    val = 2;
                    break;
                case 60:
                    val = 1;
                    break;
                case 35:
                    val = 0;
                    break;
            }

            return val;
        }
        
        /// <summary>
        /// Maps index 0, 1 and 2 to widths 35, 60 and 85, and any other index to 110, so the pair
        /// round-trips for indexes 0 to 3.
        /// </summary>
        public static int GetThumbnailWidthFromIndex(int index)
        {
            int val = 110;
            switch(index)
            {
                case 2:
                    val = 85;
                    break;
                case 1:
                    val = 60;
                    break;
                case 0:
                    val = 35;
                    break;
            }

            return val;
        }
    }
}
