/*
 * Shared helpers for building published reports. They choose which facts and notes of a person or
 * relationship appear, format names, facts, headers and footers into text or RTF, write values
 * into XML elements, and map a ChartReportType to its title, editing view and saved preferred
 * options. GetFactListForFactContainer drives fact selection through GetAllFactsOfType or
 * GetPreferredFactOfType and falls back to blank or auto-numbered placeholder facts. FormatFact
 * feeds GetFormattedFactLabel, and WriteSource passes through WriteSourceCustom,
 * ApplyReportBodyFormattingToNote and RemoveLastParagraphTag. Shared static state is limited to
 * the Privatize flag, which every PersonFormatInfoFactory result obeys, and a citation formatter
 * prepared once by the static constructor. FormatSuperscript borrows a shared rich text box and
 * clears it after each use, while most other RTF work is delegated to RTFUtils or done in a
 * short-lived BackgroundWorkerRichTextBox.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.Shared.Fonts;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Settings = FTM.UI.PublishModule.Properties.Settings;
using TextAlignment = DevExpress.XtraPrinting.TextAlignment;

namespace FTM.UI.PublishModule.Utilities
{
    /// <summary>
    /// The class is static, and Privatize is its only settable state, so a change to Privatize
    /// affects every name formatted afterwards by any report until it is changed back.
    /// </summary>
    public static class ReportUtils
    {
        /// <summary>
        /// Read only by PersonFormatInfoFactory. While it is true, every PersonFormatInfo that
        /// method builds is wrapped in a PrivatizedPersonFormatInfo, so FormatPersonName output
        /// follows this flag for all reports.
        /// </summary>
        internal static bool Privatize { get; set; }
        /// <summary>
        /// Built once by the static constructor from a clone of the shared default, so the option
        /// change made there stays local to this copy. Readonly fixes the reference, not the
        /// settings held inside it.
        /// </summary>
        private static readonly RtfFormatInfo CitationFormatter;
        /// <summary>
        /// GetFactListForFactContainer compares this with a shared fact type's ID to recognise the
        /// relationship fact type that gets an automatic reference number when no fact of that type
        /// exists.
        /// </summary>
        private const int UnionAutomatedRecordFactTypeId = 64;

        /// <summary>
        /// Runs once before the first use of any ReportUtils member, so CitationFormatter is ready
        /// before any caller can reach it.
        /// </summary>
        static ReportUtils()
        {
            // clone the default citation formatter so we can do stuff to the clone without affecting the non-clone
            CitationFormatter = (RtfFormatInfo)CitationFormatInfo.Default.Clone();
            // mask out the flag that allows rtf sanitizing since we don't want that!
            CitationFormatter.Options &= ~CitationFormatInfo.FormatOptions.SanitizeRtf;

        }

        /// <summary>
        /// Returns at most one personal (general) note and at most one
        /// research note, each in a one-element list keyed by its type. A type with no qualifying
        /// note has no key at all, so callers must check with ContainsKey or TryGetValue.
        /// </summary>
        public static Dictionary<NoteType, List<INote>> GroupPersonNotesByType(IPerson person, bool includePersonNotes, bool includeResearchNotes, bool includePrivateNotes)
        {
            // A key is added only when the first qualifying note of that type is found, which is
            // why an absent type has no entry rather than an empty list.
            var dictionary = new Dictionary<NoteType, List<INote>>();
            // I know this looks stupid. We just want to short-circuit out the loop if there's at least one "preferred" note
            var haveAtLeastOnePersonNote = false;
            var haveAtLeastOneResearchNote = false;
            // The person must also implement INoteContainer, or the cast throws
            // InvalidCastException. Notes are visited in the order GetAll returns them, and that
            // order decides which note is picked.
            foreach (var note in ((INoteContainer)person).Notes.GetAll())
            {
                // At most one general note is taken:
                // the first qualifying one in the person's notes
                // in order.
                if (!haveAtLeastOnePersonNote && includePersonNotes && note.Type == NoteType.General)
                {
                    // A private note is skipped unless includePrivateNotes is set, and the flag
                    // stays false, so the loop can still take a later public general note.
                    // Example: notes [private general, public general] with includePrivateNotes
                    // false yield the second note.
                    if (note.IsPrivate == false || (note.IsPrivate && includePrivateNotes))
                    {
                        List<INote> list;

                        if (!dictionary.ContainsKey(note.Type))
                        {
                            list = new List<INote>();
                            dictionary[note.Type] = list;
                        }
                        else
                        {
                            list = dictionary[note.Type];
                        }
                        haveAtLeastOnePersonNote = true;
                        list.Add(note);
                    }
                }
                // This is a separate if, not an else-if, and the two flags are independent.
                // Finding a general note therefore never stops the search for a research note in
                // the same pass.
                if (!haveAtLeastOneResearchNote && includeResearchNotes && (note.Type == NoteType.Research))
                {
                    if ((note.IsPrivate == false) || (note.IsPrivate && includePrivateNotes))
                    {
                        List<INote> list;

                        if (!dictionary.ContainsKey(note.Type))
                        {
                            list = new List<INote>();
                            dictionary[note.Type] = list;
                        }
                        else
                        {
                            list = dictionary[note.Type];
                        }
                        haveAtLeastOneResearchNote = true;
                        list.Add(note);
                    }
                }
            }

            // dictionary now contains, for each type of note relevant to this report, at least one "preferred" note
            return dictionary;
        }

        /// <summary>
        /// Returns the person's Photo when it is set. Otherwise it returns the first item of the
        /// person's media collection when the person is a media container, and otherwise null, so
        /// callers must handle a null result.
        /// </summary>
        public static IMedia RetrieveDefaultMediaForSelectedPerson(IPerson person, IDataService dbManager)
        {
            IMedia media = person.Photo;
            if (media == null && person is IMediaContainer)
                media = ((IMediaContainer)person).Media.GetAll().FirstOrDefault();

            return media;
        }

        /// <summary>
        /// Builds the report's fact list in the order of options.IncludedItemsList, appending each
        /// type's facts as one block. Shared fact types are read only from sharedFactContainer and
        /// other types only from factContainer. Either container may be null, and then that type
        /// yields at most a blank or automatic placeholder fact.
        /// </summary>
        public static IList<IFact> GetFactListForFactContainer(IFactContainer factContainer, ItemsToIncludeOptions options, IDataService dataService, IFactContainer sharedFactContainer)
        {
            var returnFactList = new List<IFact>();
            for (var tmp = 0; tmp < options.IncludedItemsList.Count; tmp++)
            {
                var curFactOption = options.IncludedItemsList[tmp];
                var curFactType = dataService.FactTypes.Get(curFactOption.FactTypeID);
                // A fact type ID that no longer resolves is skipped entirely, with no blank
                // placeholder added for it.
                if (curFactType == null) continue;
                // A bit test on the Info flags: any other flags set on the type do not change the
                // result.
                var factTypeIsShared = (curFactType.Info & FactTypeInfo.SharedFact) == FactTypeInfo.SharedFact;

                var factsOfCurTypeInDb = new List<IFact>();

                // Preferred-only mode needs both the report-wide switch and this item's own
                // switch. If either one is false, every visible fact of the type is included.
                var onlyPreferredFacts = options.FactsIncludeOnlyPreferred && curFactOption.FactOptionsIncludeOnlyPreferred;
                if (factTypeIsShared && sharedFactContainer != null)
                {
                    if (!onlyPreferredFacts)
                    {
                        var allFactsOfType = GetAllFactsOfType(sharedFactContainer, curFactOption.FactTypeID, options.FactsIncludePrivateFacts);
                        foreach (var fact in allFactsOfType)
                        {
                            if (fact == null) continue;
                            // Facts that format to null or empty text are dropped, so they also do
                            // not count when deciding below whether a placeholder is needed.
                            if (string.IsNullOrEmpty(fact.ToString())) continue;
                            factsOfCurTypeInDb.Add(fact);
                        }
                    }
                    else
                    {
                        // In preferred-only mode at most one fact per type is kept. A private
                        // preferred fact, with private facts excluded, yields none and does not
                        // fall back to another fact of the type.
                        var preferredFactOfType = GetPreferredFactOfType(sharedFactContainer,
                            curFactOption.FactTypeID, options.FactsIncludePrivateFacts);
                        if ((preferredFactOfType != null) && !string.IsNullOrEmpty(preferredFactOfType.ToString()))
                        {
                            factsOfCurTypeInDb.Add(preferredFactOfType);
                        }
                    }
                }
                // Only non-shared types are read from the person's own container. Shared types
                // never fall back to it, even when sharedFactContainer is null.
                if (factsOfCurTypeInDb.Count == 0 && factContainer != null && !factTypeIsShared)
                {
                    if (!onlyPreferredFacts)
                    {
                        var allFactsOfType = GetAllFactsOfType(factContainer, curFactOption.FactTypeID, options.FactsIncludePrivateFacts);
                        foreach (var fact in allFactsOfType)
                        {
                            if (fact == null) continue;
                            if (string.IsNullOrEmpty(fact.ToString())) continue;
                            factsOfCurTypeInDb.Add(fact);
                        }
                    }
                    else
                    {
                        var preferredFactOfType = GetPreferredFactOfType(factContainer, curFactOption.FactTypeID, options.FactsIncludePrivateFacts);
                        if ((preferredFactOfType != null) && !string.IsNullOrEmpty(preferredFactOfType.ToString()))
                        {
                            factsOfCurTypeInDb.Add(preferredFactOfType);
                        }
                    }
                }
                // When nothing survived the filters, a placeholder fact is built from the type and
                // given the type's sentence format, so it renders like a real fact of that type.
                if (factsOfCurTypeInDb.Count == 0) // didn't find any facts so add a "Blank"
                {
                    var newEmptyFactData = new FactData { Type = new FactTypeData(curFactType) };
                    var newEmptyFact = new Fact(null, newEmptyFactData) {Type = {SentenceFormat = curFactType.SentenceFormat}};
                    var added = false;
                    // The placeholder is kept when blank facts are requested. The added flag
                    // records this so the reference-number branches below do not insert the same
                    // object twice.
                    if (options.FactsIncludeBlankFacts)
                    {
                        factsOfCurTypeInDb.Add(newEmptyFact);
                        added = true;
                    }

                    // check if we should do the RIN
                    if ((int)curFactType.ID == (int)FactTypeID.PersonReferenceID // is RIN
                        && factTypeIsShared == false // is personal RIN-type fact
                        && FTM.Shared.Settings.Default.AutoRINPersonEnabled // We have RINs enabled
                        && (factContainer != null))
                    {
                        // This branch handles the personal reference-number type with auto
                        // numbering on, and it fills the placeholder's text even when blank facts
                        // are off. The list holds the same object, so setting Text after the
                        // earlier Add still changes the entry already added. factContainer must be
                        // an IPerson here, or the cast throws.
                        newEmptyFact.Text = ((IPerson)factContainer).GetAutoReferenceNumber();
                        if (!added)
                        {
                            factsOfCurTypeInDb.Add(newEmptyFact);
                        }
                    }
                    else if ((FTM.Shared.Settings.Default.AutoRINUnionEnabled && factTypeIsShared) // We have Union RINs enabled & is shared fact
                             && ((int)curFactType.ID == UnionAutomatedRecordFactTypeId // is union RIN
                             && (sharedFactContainer != null)))
                    {
                        // The same rule applies to a shared type whose ID equals
                        // UnionAutomatedRecordFactTypeId, when union auto numbering is on.
                        // sharedFactContainer must then be an IRelationship for the cast to
                        // succeed.
                        newEmptyFact.Text = ((IRelationship)sharedFactContainer).GetAutoReferenceNumber();
                        if (!added)
                        {
                            factsOfCurTypeInDb.Add(newEmptyFact);
                        }
                    }
                }
                // The block is empty for a type with no facts and no placeholder, so such a type
                // simply does not appear in the output.
                returnFactList.AddRange(factsOfCurTypeInDb);
            }

            return returnFactList;
        }

        /// <summary>
        /// Returns a new list, never null. A null container gives an empty list.
        /// </summary>
        private static IList<IFact> GetAllFactsOfType(IFactContainer container, FactTypeID factTypeId, bool includePrivate)
        {
            var factList = new List<IFact>();
            if (container != null)
            {
                foreach (IFact fact in container.Facts.FindAll(factTypeId))
                {
                    if (fact != null)
                    {
                        // Uses the non-short-circuit & on bools. Every public fact is kept, and
                        // private facts are kept only when includePrivate is true: private and
                        // included gives kept, private and excluded gives dropped, public gives
                        // kept either way.
                        if ((fact.IsPrivate & includePrivate) || (!fact.IsPrivate))
                        {
                            factList.Add(fact);
                        }
                    }
                }
            }
            return factList;
        }

        /// <summary>
        /// Returns the container's preferred fact of the type. It returns null when there is no
        /// container, no preferred fact, or the preferred fact is private and includePrivate is
        /// false.
        /// </summary>
        private static IFact GetPreferredFactOfType(IFactContainer container, FactTypeID factTypeId, bool includePrivate)
        {
            IFact returnFact = null;
            if (container != null)
            {
                var prefFact = container.Facts.GetPreferred(factTypeId);
                if (prefFact != null)
                {
                    if (prefFact.IsPrivate && includePrivate || !prefFact.IsPrivate)
                    {
                        returnFact = prefFact;
                    }
                }
            }

            return returnFact;
        }

        public static string FormatFact(IncludedItemOptions itemOption, IFact fact, bool useShortPlaceNames)
        {
            // The fact's formatter is cloned before the place format is changed, so the override
            // does not leak into the fact's own formatter. The fact must implement IFormattableEx,
            // or the cast throws.
            var ffi = (FactFormatInfo)((IFormattableEx)fact).Formatter.Clone();
            var factFormatString = itemOption.GenerateFormatString(fact);

            if (useShortPlaceNames)
            {
                // Overrides the clone's place format with the fixed code "DN" only when
                // useShortPlaceNames is true. Otherwise the place format of the fact's own
                // formatter stays.
                ffi.PlaceFormat = "DN";
            }
            // Collapses a colon followed by an empty semicolon-separated segment; for example
            // "Birth: ; London" becomes "Birth: London". Only that exact character sequence is
            // replaced.
            return fact.ToString(factFormatString, ffi).Replace(": ; ", ": ");
        }

        /// <summary>
        /// Produces RTF for a centred title page: blank lines, the title, blank lines, the
        /// localized "By" text, blank lines, the author, and trailing blank lines. A fresh
        /// TitlePageReportOptions supplies the title and author fonts, so these are the defaults of
        /// that class, not saved user choices.
        /// </summary>
        public static string GenerateRtfForDefaultTitlePage(string bookTitle, string authorName)
        {
            var chapterOptions = new FTM.UI.PublishModule.Models.ReportOptions.TitlePageReportOptions();
            var returnText = String.Empty;
            // The text box is disposed at the end of the using block, which is why Rtf is read
            // inside it.
            using (var rtbToFixNewLines = new BackgroundWorkerRichTextBox())
            {
                AppendTextToRtb2(rtbToFixNewLines, Environment.NewLine + Environment.NewLine, chapterOptions.TitleFont, Color.Black);
                AppendTextToRtb2(rtbToFixNewLines, bookTitle + Environment.NewLine, chapterOptions.TitleFont, Color.Black);

                AppendTextToRtb2(rtbToFixNewLines, Environment.NewLine + Environment.NewLine, chapterOptions.TitleFont, Color.Black);
                AppendTextToRtb2(rtbToFixNewLines, GlobalStrings.By + Environment.NewLine, chapterOptions.AuthorFont, Color.Black);

                AppendTextToRtb2(rtbToFixNewLines, Environment.NewLine + Environment.NewLine, chapterOptions.AuthorFont, Color.Black);
                AppendTextToRtb2(rtbToFixNewLines, authorName + Environment.NewLine, chapterOptions.AuthorFont, Color.Black);

                AppendTextToRtb2(rtbToFixNewLines, Environment.NewLine + Environment.NewLine, chapterOptions.AuthorFont, Color.Black);

                // Alignment is applied last, across the whole selection, so every appended
                // paragraph ends up centred whatever alignment was in effect when it was appended.
                rtbToFixNewLines.SelectAll();
                rtbToFixNewLines.SelectionAlignment = HorizontalAlignment.Center;
                returnText = rtbToFixNewLines.Rtf;
            }
            return returnText;
        }

        public static List<IPerson> GetImmediateFamily(IPerson person)
        {
            // Both family helpers are one-line delegates; the family lists are computed entirely
            // by FTM.Shared.Utils.
            return FTM.Shared.Utils.GetImmediateFamily(person);
        }

        public static List<IPerson> GetExtendedFamily(IPerson person)
        {
            return FTM.Shared.Utils.GetExtendedFamily(person);
        }

        /// <summary>
        /// Writes &lt;element&gt;text&lt;/element&gt;. XmlWriter.WriteString escapes characters
        /// such as &lt; and &amp;, so RTF or markup passed as text is stored as character data, not
        /// as child elements.
        /// </summary>
        public static void WriteElement(XmlWriter xmlWriter, string element, string text)
        {
            xmlWriter.WriteStartElement(element);
            xmlWriter.WriteString(text);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes up to three sibling elements for one fact. A null fact writes nothing, and a
        /// private fact writes the localized Private text in all three columns without reading its
        /// date or place. A public fact always writes the fact column but writes the date and place
        /// columns only when they are present, so readers must allow those to be missing.
        /// </summary>
        public static void WriteFactDateAndPlace(XmlWriter xmlWriter, IFact fact, string factColID, string dateColID, string placeColID, FactFormatInfo ffi)
        {
            if (fact != null)
            {
                if (!fact.IsPrivate)
                {
                    WriteElement(xmlWriter, factColID, fact.ToString(ffi));
                    if (fact.Date != null)
                    {
                        WriteElement(xmlWriter, dateColID, fact.Date.ToString());
                    }
                    if (fact.Place != null)
                    {
                        // ffi is read here, so it must be non-null whenever the fact has a place.
                        // The place is formatted with ffi's place format.
                        WriteElement(xmlWriter, placeColID, fact.Place.ToString(ffi.PlaceFormat));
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
        /// Builds a new PersonFormatInfo on each call. When Privatize is on, the base instance is
        /// wrapped before options are applied, so the settings below go onto the wrapper. With null
        /// itemOptions the defaults are returned as built.
        /// </summary>
        public static PersonFormatInfo PersonFormatInfoFactory(IncludedItemOptions itemOptions)
        {
            PersonFormatInfo pfi = new PersonFormatInfo();
            if (Privatize)
            {
                pfi = new PrivatizedPersonFormatInfo(pfi);
            }
            if (itemOptions != null)
            {
                pfi.FamilyNamesInAllCaps = itemOptions.NameLastNameInCapps;
                // Options are only OR-ed in, so a false setting adds None and never clears a flag
                // that was already set. Example: NameUseAKA true and the other two false leaves
                // Options equal to its initial flags plus UseNickname.
                pfi.Options |= itemOptions.NameUseAKA ? PersonFormatInfo.FormatOptions.UseNickname : PersonFormatInfo.FormatOptions.None;
                pfi.Options |= itemOptions.NameUseMarriedNames ? PersonFormatInfo.FormatOptions.IncludeMarriedNames : PersonFormatInfo.FormatOptions.None;
                pfi.Options |= itemOptions.NameIncludeTitle ? PersonFormatInfo.FormatOptions.IncludeTitle : PersonFormatInfo.FormatOptions.None;
            }
            return pfi;
        }

        /// <summary>
        /// Uses altNameFormatString in place of the options' name format, while still taking
        /// capitalisation and flags from nameOptions. A null person gives an empty string.
        /// </summary>
        public static string FormatPersonName(IPerson person, IncludedItemOptions nameOptions, string altNameFormatString)
        {

            var returnName = string.Empty;
            PersonFormatInfo pfi = PersonFormatInfoFactory(nameOptions);

            if (person != null)
                returnName = person.ToString(altNameFormatString, pfi);
            return returnName;
        }

        /// <summary>
        /// Returns an empty string for a null person without reading nameOptions.NameFormatString.
        /// For a non-null person, nameOptions must be non-null, since its format string is read
        /// directly.
        /// </summary>
        public static string FormatPersonName(IPerson person, IncludedItemOptions nameOptions)
        {

            var returnName = string.Empty;
            PersonFormatInfo pfi = PersonFormatInfoFactory(nameOptions);

            if (person != null)
                returnName = person.ToString(nameOptions.NameFormatString, pfi);
            return returnName;
        }

        /// <summary>
        /// Normalises text to RTF carrying the options' font, colour and alignment. Font and
        /// ForeColor are set on the box before the content, so plain text takes them on, while text
        /// detected as RTF is loaded through Rtf and keeps the formatting in its own markup. The
        /// alignment is then rewritten in the RTF string after the box is disposed.
        /// </summary>
        public static string ApplyFormattingToNonUserEditableRichText(TextOptions textOptions, string text)
        {
            string returnString;
            using (BackgroundWorkerRichTextBox rtb2 = new BackgroundWorkerRichTextBox())
            {
                rtb2.Font = textOptions.TextFont;
                // TextColor is stored as a colour name and converted with Color.FromName, not
                // parsed as an ARGB value.
                rtb2.ForeColor = Color.FromName(textOptions.TextColor);
                if (StringIsRtf(text))
                    rtb2.Rtf = text;

                else
                    rtb2.Text = text;
                returnString = rtb2.Rtf;
            }
            returnString = RTFUtils.ReplaceTextAlignment(returnString, textOptions.TextAlignment);
            return returnString;
        }

        /// <summary>
        /// Rewrites the font, colour and alignment of existing RTF in one call to RTFUtils.
        /// richTextCtrl is passed through as given and may be null.
        /// </summary>
        public static string ApplyReportBodyFormattingToNote(TextOptions textOptions, string note, RichTextBox richTextCtrl = null)
        {
            return RTFUtils.ReplaceFontColorAlignment(note, textOptions.TextFont, Color.FromName(textOptions.TextColor), textOptions.TextAlignment, richTextCtrl);
        }

        /// <summary>
        /// Writes a citation using the text of its parameterless ToString.
        /// </summary>
        internal static void WriteSource(XmlWriter xmlWriter, ICitation source, TextOptions textOptions)
        {
            WriteSourceCustom(xmlWriter, source.ToString(), textOptions);
        }

        /// <summary>
        /// Emits &lt;tabSource&gt;&lt;colSource&gt;…&lt;/colSource&gt;&lt;/tabSource&gt;. The body
        /// formatting is applied first, and the final paragraph tag is then removed from the
        /// rewritten RTF.
        /// </summary>
        internal static void WriteSourceCustom(XmlWriter xmlWriter, string source, TextOptions textOptions)
        {
            xmlWriter.WriteStartElement("tabSource");
            var temp = ApplyReportBodyFormattingToNote(textOptions, source);
            temp = RemoveLastParagraphTag(temp);
            WriteElement(xmlWriter, "colSource", temp);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Declared as an extension on string, so callers can write rtf.RemoveLastParagraphTag();
        /// the work itself is done in RTFUtils.
        /// </summary>
        public static string RemoveLastParagraphTag(this string rtfText)
        {
            return RTFUtils.RemoveLastParagraphTag(rtfText);
        }

        /// <summary>
        /// Returns the citations' IDs in list order, keeping duplicates. A null list throws.
        /// </summary>
        public static List<SourceID> GetSourceXref(List<ICitation> sourceList)
        {
            return sourceList.ConvertAll(source => source.ID);
        }

        /// <summary>
        /// Always applies the font and colour. Unless useDefaultAlignment is true, it keeps the
        /// vertical band of the control's current alignment (top, middle or bottom) and replaces
        /// only the horizontal part with the option's left, centre or right. Example: a TopRight
        /// control with Center options becomes TopCenter.
        /// </summary>
        public static void SetControlOptions(this XRControl control, TextOptions options, bool useDefaultAlignment = false)
        {
            control.Font = options.TextFont;
            control.ForeColor = Color.FromName(options.TextColor);
            var alignToUse = control.TextAlignment;

            if (useDefaultAlignment == false)
            {
                // Within each band, any option value other than Center or Right maps to the Left
                // variant.
                if ((alignToUse == TextAlignment.MiddleRight) ||
                    (alignToUse == TextAlignment.MiddleLeft) ||
                    (alignToUse == TextAlignment.MiddleCenter))
                {
                    // middle alignment
                    alignToUse = TextAlignment.MiddleLeft;
                    if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Center) alignToUse = TextAlignment.MiddleCenter;
                    else if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Right) alignToUse = TextAlignment.MiddleRight;
                }
                else if ((alignToUse == TextAlignment.BottomRight) ||
                         (alignToUse == TextAlignment.BottomLeft) ||
                         (alignToUse == TextAlignment.BottomCenter))
                {
                    // bottom alignment
                    alignToUse = TextAlignment.BottomLeft;
                    if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Center) alignToUse = TextAlignment.BottomCenter;
                    else if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Right) alignToUse = TextAlignment.BottomRight;
                }
                else if ((alignToUse == TextAlignment.TopRight) ||
                         (alignToUse == TextAlignment.TopLeft) ||
                         (alignToUse == TextAlignment.TopCenter))
                {
                    // top alignment
                    alignToUse = TextAlignment.TopLeft;
                    if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Center) alignToUse = TextAlignment.TopCenter;
                    else if (options.TextAlignment == FTM.Charting.Shared.Models.TextAlignment.Right) alignToUse = TextAlignment.TopRight;
                }

                // Only labels, rich text and page-info controls receive the new alignment; any
                // other XRControl keeps its alignment, though its font and colour were already
                // set. A current alignment outside the nine listed values is written back
                // unchanged.
                if (control is XRLabel)
                {
                    (control as XRLabel).TextAlignment = alignToUse;
                }
                else if (control is XRRichText)
                {
                    (control as XRRichText).TextAlignment = alignToUse;
                }
                else if (control is XRPageInfo)
                {
                    (control as XRPageInfo).TextAlignment = alignToUse;
                }
            }

        }

        /// <summary>
        /// Extension wrapper over RTFUtils.AppendTextToRtb that appends the text using the given
        /// font and colour.
        /// </summary>
        public static void AppendTextToRtb2(this RichTextBox rtb, String textToAppend, Font textFont, Color fontColor)
        {
            RTFUtils.AppendTextToRtb(rtb, textToAppend, textFont, fontColor);
        }

        /// <summary>
        /// Extension wrapper; all the delimiter handling is done in RTFUtils.
        /// </summary>
        public static void SetSuperscriptForDelimitedRegion(this RichTextBox rtb, string leftDelimiter, string rightDelimiter)
        {
            RTFUtils.SetSuperscriptForDelimitedRegion(rtb, leftDelimiter, rightDelimiter);
        }

        /// <summary>
        /// Delegates RTF detection to RTFUtils. ApplyFormattingToNonUserEditableRichText uses the
        /// answer to choose between assigning Rtf and assigning Text.
        /// </summary>
        public static bool StringIsRtf(string s)
        {
            return RTFUtils.StringIsRtf(s);
        }

        /// <summary>
        /// Delegates to FTM.Shared.Utils with the same arguments.
        /// </summary>
        public static IPerson GetSpouse(IPerson person, IRelationship rel)
        {
            return FTM.Shared.Utils.GetSpouse(person, rel);
        }

        /// <summary>
        /// Maps a report type to its localized title and appends " for " plus the person's Name
        /// when both a title and a person exist. Unlisted types and Unknown give an empty string,
        /// and then no suffix is added even when a person is passed.
        /// </summary>
        public static string GetSuggestedReportSaveName(ChartReportType reportType, IPerson selectedPerson)
        {
            var savedAs = string.Empty;

            switch (reportType)
            {
                case ChartReportType.Ancestor:
                    savedAs = GenealogyReportsResource.GenealogyReport_B_Ahnentafel;
                    break;
                case ChartReportType.CalendarReportChartType:
                    savedAs = OtherReportsResource.OtherReport_A_Calendar;
                    break;
                case ChartReportType.TextItem:
                    savedAs = OtherReportsResource.OtherReport_B_TextItem;
                    break;
                case ChartReportType.TitlePage:
                    savedAs = OtherReportsResource.OtherReport_C_TitlePage;
                    break;
                case ChartReportType.CustomReportChartType:
                    savedAs = PersonReportsResource.PersonReport_B_Custom;
                    break;
                case ChartReportType.DocumentedFacts:
                    savedAs = SourceReportsResource.SourceReport_C_Documented_Events;
                    break;
                case ChartReportType.UnDocumentedEvents:
                    savedAs = SourceReportsResource.SourceReport_D_UnDocumented_Events;
                    break;
                case ChartReportType.FamilyGroupSheet:
                    savedAs = RelationshipReportsResource.RelationshipReport_A_Family_Group_Sheet;
                    break;
                case ChartReportType.FamilyView:
                    savedAs = RelationshipReportsResource.RelationshipReport_F_Family_View;
                    break;
                case ChartReportType.Individual:
                    savedAs = PersonReportsResource.PersonReport_A_Individual;
                    break;
                case ChartReportType.KinshipReport:
                    savedAs = RelationshipReportsResource.RelationshipReport_B_Kinship;
                    break;
                case ChartReportType.LdsReportChartType:
                    savedAs = PersonReportsResource.PersonReport_D_LDS;
                    break;
                case ChartReportType.LdsSummary:
                    savedAs = PersonReportsResource.PersonReport_D_LDS_Summary;
                    break;
                case ChartReportType.MarriageReportChartType:
                    savedAs = RelationshipReportsResource.RelationshipReport_C_Marriage;
                    break;
                case ChartReportType.MediaItemChartType:
                    savedAs = ErrorReportsResource.MediaReport_A_MediaItem;
                    break;
                case ChartReportType.MediaUsageChartType:
                    savedAs = ErrorReportsResource.MediaReport_C_MediaUsage;
                    break;
                case ChartReportType.OutlineDescendant:
                    savedAs = RelationshipReportsResource.RelationshipReport_E_Outline;
                    break;
                case ChartReportType.OutlineAncestor:
                    savedAs = RelationshipReportsResource.RelationshipReport_G_OutlineAncestor;
                    break;
                case ChartReportType.ReportsParentage:
                    savedAs = RelationshipReportsResource.RelationshipReport_D_Parentage;
                    break;
                case ChartReportType.ReportsPhotoAlbum:
                    savedAs = ErrorReportsResource.MediaReport_B_PhotoAlbum;
                    break;
                case ChartReportType.PlaceReportA:
                    savedAs = SpecialtyChartResource.PlaceReport_A_PlaceUsage;
                    break;
                case ChartReportType.Register:
                    savedAs = GenealogyReportsResource.GenealogyReport_A_Register;
                    break;
                case ChartReportType.ReportsRelationship:
                    savedAs = AncestorChartResources.Chart_C_Relationship;
                    break;
                case ChartReportType.ReportsResearchNote:
                    savedAs = PersonReportsResource.PersonReport_C_ResearchNote;
                    break;
                case ChartReportType.SourceBibliography:
                    savedAs = SourceReportsResource.SourceReport_B_Bibliography;
                    break;
                case ChartReportType.SourceReportA:
                    savedAs = SourceReportsResource.SourceReport_A_Source_Usage;
                    break;
                case ChartReportType.TaskList:
                    savedAs = PersonReportsResource.PersonReport_E_TaskList;
                    break;
                // Unlike GetLocalizedReportTypeName, the legacy and Register types have their own
                // titles here, and TitlePage, TableOfContents, BookIndex and Placeholder are
                // named.
                case ChartReportType.Legacy_Ahnentafel_Report:
                    savedAs = GenealogyReportsResource.GenealogyReport_D_Legacy_Ahnentafel;
                    break;
                case ChartReportType.Legacy_Register_Report:
                    savedAs = GenealogyReportsResource.GenealogyReport_C_Legacy_Register;
                    break;
                case ChartReportType.DataErrorsChartType:
                    savedAs = PersonReportsResource.PersonReport_F_DataErrors;
                    break;
                case ChartReportType.TableOfContents:
                    savedAs = OtherReportsResource.OtherReport_D_TableOfContents;
                    break;
                case ChartReportType.BookIndex:
                    savedAs = OtherReportsResource.OtherReport_E_Index;
                    break;
                case ChartReportType.Placeholder:
                    savedAs = OtherReportsResource.OtherReport_F_PlaceHolder;
                    break;
                case ChartReportType.Timeline:
                    savedAs = PersonReportsResource.PersonReport_G_Timeline;
                    break;
                case ChartReportType.Descendant:
                    savedAs = GenealogyReportsResource.GenealogyReport_E_Descendant;
                    break;
                case ChartReportType.Surname:
                    savedAs = PersonReportsResource.PersonReport_H_Surname;
                    break;
                case ChartReportType.ListOfIndividuals:
                    savedAs = PersonReportsResource.PersonReport_I_ListOfIndividuals;
                    break;
                case ChartReportType.Unknown:
                    savedAs = string.Empty;
                    break;
            }

            // Equals(string.Empty) is an ordinal comparison, so a resource that resolves to empty
            // text also gets no suffix.
            if (!savedAs.Equals(string.Empty) && selectedPerson != null)
            {
                savedAs = savedAs + " for " + selectedPerson.Name;
            }

            return savedAs;
        }

        /// <summary>
        /// For TitlePage, TextItem, Placeholder, TableOfContents and BookIndex, null is passed as
        /// the person, so the name carries no " for " suffix. Every other type is named for the
        /// person.
        /// </summary>
        public static string GetSuggestedReportSaveNameForABook(ChartReportType reportType, IPerson person)
        {
            string suggestedSaveName;
            if (reportType == ChartReportType.TitlePage || reportType == ChartReportType.TextItem || reportType == ChartReportType.Placeholder
                || reportType == ChartReportType.TableOfContents || reportType == ChartReportType.BookIndex)
            {
                suggestedSaveName = GetSuggestedReportSaveName(reportType, null);
            }
            else
            {
                suggestedSaveName = GetSuggestedReportSaveName(reportType, person);
            }

            return suggestedSaveName;
        }

        /// <summary>
        /// Returns the first item whose FactTypeID is Name; when none exists, a new default
        /// IncludedItemOptions is returned, so the result is never null. When a match is found, the
        /// caller gets the list's own object, and changes to it alter that entry.
        /// </summary>
        public static IncludedItemOptions GetNameOptions(IList<IncludedItemOptions> itemsList)
        {
            var nameOptions = new IncludedItemOptions();
            foreach (var nextIncludedItemOption in itemsList)
            {
                if (nextIncludedItemOption.FactTypeID == FactTypeID.Name)
                {
                    nameOptions = nextIncludedItemOption;
                    break;
                }
            }
            return nameOptions;
        }

        /// <summary>
        /// Strips the label part of the format string before formatting, so only the fact content
        /// is rendered. The format string is processed even for a null fact and must itself be
        /// non-null.
        /// </summary>
        public static string FormatFactWithoutLabel(IFact fact, string factFormatString, FactFormatInfo ffi)
        {
            factFormatString = RemoveFactLabelFormat(factFormatString);

            var returnString = string.Empty;
            if (fact != null)
            {
                returnString = fact.ToString(factFormatString, ffi);
            }
            return returnString;
        }

        /// <summary>
        /// Works like the string overload, but the format string comes from
        /// item.GenerateFormatString, which is called before fact is checked for null.
        /// </summary>
        public static string FormatFactWithoutLabel(IFact fact, IncludedItemOptions item, FactFormatInfo factFormatInfo)
        {
            var resultStr = string.Empty;
            var factFormatString = item.GenerateFormatString(fact);

            factFormatString = RemoveFactLabelFormat(factFormatString);

            if (fact != null)
            {
                resultStr = fact.ToString(factFormatString, factFormatInfo);
            }
            return resultStr;
        }

        /// <summary>
        /// Looks for the first case-insensitive occurrence of "lf:", then of "ls:", then of "la:",
        /// trying a later token only when the earlier ones are absent. It returns everything after
        /// the token it finds, so any text before the token is dropped too. Example: "xLS:abc" has
        /// no "lf:", finds "ls:" at index 1, and returns "abc"; with no token found, the string is
        /// returned unchanged.
        /// </summary>
        private static string RemoveFactLabelFormat(string formatString)
        {
            var resultStr = formatString;
            var indexOfSegmentEnding = "lf:";
            var lastIndexOfSegmentEnding = formatString.IndexOf(indexOfSegmentEnding, StringComparison.InvariantCultureIgnoreCase);

            if (lastIndexOfSegmentEnding == -1)
            {
                indexOfSegmentEnding = "ls:";
                lastIndexOfSegmentEnding = formatString.IndexOf(indexOfSegmentEnding, StringComparison.InvariantCultureIgnoreCase);
                if (lastIndexOfSegmentEnding == -1)
                {
                    indexOfSegmentEnding = "la:";
                    lastIndexOfSegmentEnding = formatString.IndexOf(indexOfSegmentEnding,StringComparison.InvariantCultureIgnoreCase);
                }
            }

            if (lastIndexOfSegmentEnding != -1)
            {
                resultStr = formatString.Substring(lastIndexOfSegmentEnding + indexOfSegmentEnding.Length);
            }
            return resultStr;
        }

        /// <summary>
        /// Returns the view Type to instantiate for a report type. Types not listed, such as
        /// Unknown, get BasePublishDetailsEditReportView rather than null. Both Ahnentafel types
        /// share AncestorReportView, and the Register, Legacy Register and Descendant types share
        /// DescendantReportView.
        /// </summary>
        public static Type SelectViewForReportType(ChartReportType reportType)
        {
            var returnType = typeof(BasePublishDetailsEditReportView);
            switch (reportType)
            {
                case ChartReportType.Ancestor:
                case ChartReportType.Legacy_Ahnentafel_Report:
                    returnType = typeof(AncestorReportView);
                    break;
                case ChartReportType.CalendarReportChartType:
                    returnType = typeof(PublishDetailsEditCalendarReportView);
                    break;
                case ChartReportType.CustomReportChartType:
                    returnType = typeof(PublishDetailsEditCustomReportView);
                    break;
                case ChartReportType.DocumentedFacts:
                    returnType = typeof(PublishDetailsEditDocumentedFactsReportView);
                    break;
                case ChartReportType.UnDocumentedEvents:
                    returnType = typeof(PublishDetailsEditUnDocumentedFactsReportView);
                    break;
                case ChartReportType.FamilyGroupSheet:
                    returnType = typeof(PublishDetailsEditFamilyGroupSheetView);
                    break;
                case ChartReportType.FamilyView:
                    returnType = typeof(PublishDetailsEditFamilyViewReportView);
                    break;
                case ChartReportType.Individual:
                    returnType = typeof(PublishDetailsEditIndividualReportView);
                    break;
                case ChartReportType.KinshipReport:
                    returnType = typeof(PublishDetailsEditKinshipReportView);
                    break;
                case ChartReportType.LdsReportChartType:
                    returnType = typeof(PublishDetailsEditLdsReportView);
                    break;
                case ChartReportType.LdsSummary:
                    returnType = typeof(PublishDetailsEditLdsSummaryReportView);
                    break;
                case ChartReportType.MarriageReportChartType:
                    returnType = typeof(PublishDetailsEditMarriageReportView);
                    break;
                case ChartReportType.MediaItemChartType:
                    returnType = typeof(PublishDetailsEditMediaItemReportView);
                    break;
                case ChartReportType.MediaUsageChartType:
                    returnType = typeof(PublishDetailsEditMediaUsageReportView);
                    break;
                case ChartReportType.OutlineDescendant:
                    returnType = typeof(PublishDetailsEditOutlineDescendantReportView);
                    break;
                case ChartReportType.OutlineAncestor:
                    returnType = typeof(PublishDetailsEditOutlineAncestorReportView);
                    break;
                case ChartReportType.ReportsParentage:
                    returnType = typeof(PublishDetailsEditParentageReportView);
                    break;
                case ChartReportType.ReportsPhotoAlbum:
                    returnType = typeof(PublishDetailsEditPhotoAlbumReportView);
                    break;
                case ChartReportType.PlaceReportA:
                    returnType = typeof(PublishDetailsEditPlaceUsageReportView);
                    break;
                case ChartReportType.ReportsRelationship:
                    returnType = typeof(PublishDetailsEditRelationshipChartView);
                    break;
                case ChartReportType.ReportsResearchNote:
                    returnType = typeof(PublishDetailsEditResearchNoteReportView);
                    break;
                case ChartReportType.SourceBibliography:
                    returnType = typeof(PublishDetailsEditSourceBibliographyReportView);
                    break;
                case ChartReportType.SourceReportA:
                    returnType = typeof(PublishDetailsEditSourceUsageReportView);
                    break;
                case ChartReportType.TaskList:
                    returnType = typeof(PublishDetailsEditTaskListReportView);
                    break;
                case ChartReportType.TextItem:
                    returnType = typeof(TextItemReportView);
                    break;
                case ChartReportType.TitlePage:
                    returnType = typeof(TitlePageReportView);
                    break;
                case ChartReportType.TableOfContents:
                    returnType = typeof(TableOfContentsReportView);
                    break;
                case ChartReportType.BookIndex:
                    returnType = typeof(IndexReportView);
                    break;
                case ChartReportType.DataErrorsChartType:
                    returnType = typeof(DataErrorsReportView);
                    break;
                case ChartReportType.Placeholder:
                    returnType = typeof(PlaceholderReportView);
                    break;
                case ChartReportType.Timeline:
                    returnType = typeof(TimelineReportView);
                    break;
                case ChartReportType.Legacy_Register_Report:
                case ChartReportType.Descendant:
                case ChartReportType.Register:
                    returnType = typeof(DescendantReportView);
                    break;
                case ChartReportType.Surname:
                    returnType = typeof(SurnameReportView);
                    break;
                case ChartReportType.ListOfIndividuals:
                    returnType = typeof(IndexOfIndividualsReportView);
                    break;
            }

            return returnType;
        }

        /// <summary>
        /// Fills the options' people from the IndividualsToInclude setting. The family choices are
        /// computed from RootPerson. SelectedIndividuals resolves each saved ID and skips IDs that
        /// no longer resolve, so a deleted person drops out silently. Any other setting adds
        /// nobody.
        /// </summary>
        public static void PopulateSavedIndividuals(SelectedIndividualReportOptions siro, IDataService dataManager)
        {
            switch (siro.IndividualsToInclude)
            {
                case IndividualsToInclude.ImmediateFamily:
                    {
                        siro.AddPeople(GetImmediateFamily(siro.RootPerson));
                        break;
                    }
                case IndividualsToInclude.ExtendedFamily:
                    {
                        siro.AddPeople(GetExtendedFamily(siro.RootPerson));
                        break;
                    }
                case IndividualsToInclude.SelectedIndividuals:
                    {
                        // The list capacity is pre-sized to the saved ID count, which is the most
                        // people that can be found.
                        var people = new List<IPerson>(siro.PersonIds.Count);
                        foreach (int personId in siro.PersonIds)
                        {
                            var person = dataManager.People.Get(personId);
                            if (person != null)
                            {
                                people.Add(person);
                            }
                        }

                        siro.AddPeople(people);
                        break;
                    }
                case IndividualsToInclude.AllIndividuals:
                    {
                        siro.AddPeople(dataManager.People.GetAll());
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds the header or footer text for one book page. Page numbers are decimal or
        /// lower-case Roman, and with chapter numbering the chapter number and " - " come before
        /// the page number. Example: BookTitle_PageNumber, title "Family History", chapter 3, page
        /// 12, chapter numbering on, decimal gives "Family History: 3 - 12".
        /// </summary>
        public static string FormatBookHeaderFooter(int pageNumber, BookHeaderFooterFormat headerFooterFormat, string bookTitle,
            string chapterName, bool useChapterPageNumbering, int chapterNumber, bool useRomanNumerals)
        {
            string returnString;
            // Computed for every format, including those that show no number. chapterNumber itself
            // is always written in decimal.
            var pageNumberString = useRomanNumerals ? RomanNumerals.FromInteger(pageNumber).ToLower() : Convert.ToString(pageNumber);

            switch (headerFooterFormat)
            {
                case BookHeaderFooterFormat.BookTitle:
                    returnString = bookTitle;
                    break;
                case BookHeaderFooterFormat.BookTitle_PageNumber:
                    if (useChapterPageNumbering)
                    {
                        returnString = bookTitle + ": " + chapterNumber + " - " + pageNumberString;
                    }
                    else
                    {
                        returnString = bookTitle + ": " + pageNumberString;
                    }
                    break;
                case BookHeaderFooterFormat.BookTitle_ChapterName:
                    returnString = bookTitle + ": " + chapterName;
                    break;
                case BookHeaderFooterFormat.ChapterName:
                    returnString = chapterName;
                    break;
                case BookHeaderFooterFormat.ChapterName_PageNumber:
                    if (useChapterPageNumbering)
                    {
                        returnString = chapterName + ": " + chapterNumber + " - " + pageNumberString;
                    }
                    else
                    {
                        returnString = chapterName + ": " + pageNumberString;
                    }
                    break;
                // PageNumber and PageNumberOnly produce the same text. Page 7 with chapter
                // numbering off gives "7"; with chapter numbering on and chapter 2 it gives "2 -
                // 7".
                case BookHeaderFooterFormat.PageNumber:
                case BookHeaderFooterFormat.PageNumberOnly:
                    if(useChapterPageNumbering)
                    {
                        returnString = Convert.ToString(chapterNumber) + " - " + pageNumberString;
                    }
                    else
                    {
                        returnString = pageNumberString;
                    }
                    break;
                // NoHeaderFooter and any value not listed give an empty string.
                case BookHeaderFooterFormat.NoHeaderFooter:
                    returnString = string.Empty;
                    break;
                default:
                    returnString = string.Empty;
                    break;
            }
            return returnString;
        }

        /// <summary>
        /// True for exactly the four formats whose FormatBookHeaderFooter output includes the page
        /// number. When a format is added, the two methods must be changed together.
        /// </summary>
        public static bool FormatContainsPageNumber(BookHeaderFooterFormat format)
        {
            bool returnBool = false;
            if ((format == BookHeaderFooterFormat.PageNumber) || (format == BookHeaderFooterFormat.PageNumberOnly) || (format == BookHeaderFooterFormat.BookTitle_PageNumber)
                || (format == BookHeaderFooterFormat.ChapterName_PageNumber))
            {
                returnBool = true;
            }
            return returnBool;
        }

        /// <summary>
        /// True only for a Name fact whose ID equals the ID of the person's preferred Name fact.
        /// Facts of other types give false without consulting the person. fact must be non-null,
        /// and person must be non-null for Name facts.
        /// </summary>
        public static bool FactIsPreferredNameFact(IPerson person, IFact fact)
        {
            bool returnBool = false;
            if (fact.Type.ID == FactTypeID.Name)
            {
                IFact prefNameFact = person.Facts.GetPreferred(FactTypeID.Name);
                if((prefNameFact != null) && prefNameFact.ID == fact.ID)
                {
                    returnBool = true;
                }
            }
            return returnBool;
        }

        /// <summary>
        /// Returns the first relationship from GetRelationships(false) that has both partners set
        /// and joins person and selectedSpouse in either role. It returns null if either argument
        /// is null or no such relationship exists.
        /// </summary>
        public static IRelationship FindRelationshipWithSpecificSpouse(IPerson person, IPerson selectedSpouse)
        {
            IRelationship returnRel = null;
            if (person != null && selectedSpouse != null)
            {
                foreach (var rel in person.GetRelationships(false))
                {
                    if (rel.Primary != null && rel.Secondary != null)
                    {
                        if(rel.Primary.ID == person.ID || rel.Secondary.ID == person.ID )
                        {
                            if(rel.Secondary.ID == selectedSpouse.ID || rel.Primary.ID == selectedSpouse.ID)
                            {
                                returnRel = rel;
                                break;
                            }
                        }
                    }
                }
            }
            return returnRel;
        }

        /// <summary>
        /// Sets only Width, measured from the control's current Text and Font. Call it after the
        /// text and font are final, since later changes are not tracked.
        /// </summary>
        public static void SizeXRControlToFitText(ReportUnit reportUnit, XRControl control)
        {
            control.Width = MeasureWidthOfTextStringForReport(reportUnit, control.Text, control.Font);
        }

        /// <summary>
        /// Measures with a screen Graphics created from window handle zero and disposed afterwards.
        /// For HundredthsOfAnInch the width is measured in inches and multiplied by 100. Any other
        /// unit is measured in millimetres and multiplied by 10, giving tenths of a millimetre.
        /// </summary>
        public static int MeasureWidthOfTextStringForReport(ReportUnit reportUnit, String text, Font font)
        {
            int widthOfText;
            using (var curGraphicsForFont = Graphics.FromHwnd(IntPtr.Zero))
            {
                int xResMultiplyBy;
                if (reportUnit == ReportUnit.HundredthsOfAnInch)
                {
                    curGraphicsForFont.PageUnit = GraphicsUnit.Inch;
                    xResMultiplyBy = 100;
                }
                else
                {
                    curGraphicsForFont.PageUnit = GraphicsUnit.Millimeter;
                    xResMultiplyBy = 10;
                }

                // Adding 1 before truncating gives floor(width) plus 1 unit, so the result is
                // never narrower than the measured text. Example: 2.345 inches gives 234.5 + 1 =
                // 235.5, truncated to 235.
                widthOfText = (int)(curGraphicsForFont.MeasureString(text, font).Width * xResMultiplyBy + 1);
            }
            return widthOfText;
        }

        /// <summary>
        /// Mutates the options passed in. When RootPerson is null, it is set to the data service's
        /// current person before the report is created, so the caller's object keeps that person
        /// afterwards.
        /// </summary>
        public static PersistableReport CreatePersistableReport(BaseReportOptions baseReportOptions, IDataService dataManager)
        {
            if (baseReportOptions.RootPerson == null)
            {
                baseReportOptions.RootPerson = dataManager.People.Get(dataManager.CurrentPerson);
            }
            return new PersistableReport(baseReportOptions);
        }

        /// <summary>
        /// A null type gives false; otherwise FactTypeIdIsVital decides.
        /// </summary>
        public static bool FactTypeIsVital(IFactType type)
        {
            bool retValue = false;
            if (type != null)
            {
                retValue = FactTypeIdIsVital(type.ID);
            }
            return retValue;
        }
        /// <summary>
        /// Only Birth, Death and Marriage count as vital.
        /// </summary>
        public static bool FactTypeIdIsVital(FactTypeID factTypeId)
        {
            bool retValue = false;
            if ((factTypeId == FactTypeID.Birth) ||
                (factTypeId == FactTypeID.Death) ||
                (factTypeId == FactTypeID.Marriage))
            {
                retValue = true;
            }
            return retValue;
        }

        /// <summary>
        /// Maps a sort property to its localized label. NoSorting and any other value give an empty
        /// string.
        /// </summary>
        public static string GetSortFactPropertyAsLocalizedString(SortFactProperty sortFactProperty)
        {
            string retString;
            switch (sortFactProperty)
            {
                case SortFactProperty.Place:
                    retString = GlobalStrings.Place;
                    break;
                case SortFactProperty.Date:
                    retString = GlobalStrings.Date;
                    break;
                case SortFactProperty.Description:
                    retString = GlobalStrings.Description;
                    break;
                default:
                    retString = String.Empty;
                    break;
            }
            return retString;
        }
        /// <summary>
        /// The inverse of GetSortFactPropertyAsLocalizedString, using exact, case-sensitive
        /// comparison with the localized strings. Text that matches none of them, including null,
        /// gives NoSorting.
        /// </summary>
        public static SortFactProperty GetSortFactPropertyFromLocalizedString(string localizedString)
        {
            if (localizedString == GlobalStrings.Place) return SortFactProperty.Place;
            if (localizedString == GlobalStrings.Date) return SortFactProperty.Date;
            return localizedString == GlobalStrings.Description ? SortFactProperty.Description : SortFactProperty.NoSorting;
        }


        /// <summary>
        /// Orders facts so those the container marks preferred come first. Two preferred facts
        /// compare equal. Two non-preferred facts compare by date only when the two-argument
        /// constructor asked for it, and otherwise compare equal. Example: for A non-preferred and
        /// B preferred, Compare(A, B) is 1, so B sorts ahead.
        /// </summary>
        public class PreferredFactComparer : IComparer<IFact>
        {
            private readonly FactDateComparer _factDateComp;
            private readonly IFactContainer _factContainer;
            /// <summary>
            /// Stays false unless the two-argument constructor sets it, since the one-argument
            /// constructor leaves the default.
            /// </summary>
            private readonly bool _sortNonpreferredChronologically;

            public PreferredFactComparer(IFactContainer factContainer)
            {
                _factContainer = factContainer;
                _factDateComp = new FactDateComparer();
            }

            /// <summary>
            /// Chains to the one-argument constructor first, so the container and date comparer are
            /// set before the flag.
            /// </summary>
            public PreferredFactComparer(IFactContainer container, bool sortNonpreferredChronologically)
                : this(container)
            {
                _sortNonpreferredChronologically = sortNonpreferredChronologically;
            }

            public int Compare(IFact x, IFact y)
            {
                // IMPT: preferred = true means that it comes to the top of the sorted list
                var result = 0;
                var xIsPreferred = FTM.Shared.Utils.FactIsPreferred(_factContainer, x);
                var yIsPreferred = FTM.Shared.Utils.FactIsPreferred(_factContainer, y);

                // The three ifs cover separate cases. When both facts are preferred, none of them
                // applies and result stays 0.
                if (!xIsPreferred && !yIsPreferred)
                {
                    // neither are preferred
                    result = _sortNonpreferredChronologically ? _factDateComp.Compare(x, y) : 0;
                }

                if (xIsPreferred && !yIsPreferred)
                {
                    // x is preferred but y is not
                    result = -1;
                }

                if (!xIsPreferred && yIsPreferred)
                {
                    // y is preferred by x is not
                    result = 1;
                }

                return result;
            }
        }

        /// <summary>
        /// Collects notes from all given facts, grouped by fact type, in fact order and then note
        /// order; notes from several facts of one type share a single list. Types with no
        /// qualifying note get no key. Each fact must implement INoteContainer, and the key is the
        /// fact's Type object, so grouping depends on how IFactType instances compare as dictionary
        /// keys.
        /// </summary>
        public static Dictionary<IFactType, List<INote>> GroupFactNotesByType(IList<IFact> facts, bool includePrivateNotes)
        {
            var returnNotes = new Dictionary<IFactType, List<INote>>();

            for (var curFact = 0; curFact < facts.Count; curFact++)
            {
                var fact = facts[curFact] as IFact;
                var notesForFact = ((INoteContainer)fact).Notes.GetAll();

                for (var curNote = 0; curNote < notesForFact.Count; curNote++)
                {
                    var note = notesForFact[curNote] as INote;
                    // Private notes are included only when includePrivateNotes is true.
                    if (note.IsPrivate == false || (note.IsPrivate && includePrivateNotes))
                    {
                        List<INote> list;

                        if (!returnNotes.ContainsKey(fact.Type))
                        {
                            list = new List<INote>();
                            returnNotes[fact.Type] = list;
                        }
                        else
                        {
                            list = returnNotes[fact.Type];
                        }
                        list.Add(note);
                    }
                }
            }

            return returnNotes;
        }

        /// <summary>
        /// Creates a new options object for the report type and loads its saved preferred settings
        /// with Set when a saved string exists and parses as XML. Types not listed, such as
        /// TitlePage, TableOfContents, BookIndex, Placeholder and Unknown, return null. Both
        /// Ahnentafel types share one saved setting, and the Register, Legacy Register and
        /// Descendant types share another.
        /// </summary>
        public static BaseReportOptions RetrievePreferredOptionsForReportType(ChartReportType reportType, IDataService dataService)
        {
            BaseReportOptions returnOptions = null;
            string xmlString = string.Empty;

            switch (reportType)
            {
                case ChartReportType.Ancestor:
                case ChartReportType.Legacy_Ahnentafel_Report:
                    xmlString = Settings.Default.AhnentafelReportPreferredSettings;
                    returnOptions = new AncestorReportOptions();
                    break;
                case ChartReportType.CalendarReportChartType:
                    xmlString = Settings.Default.CalendarReportPreferredSettings;
                    returnOptions = new CalendarReportOptions();
                    break;
                case ChartReportType.CustomReportChartType:
                    xmlString = Settings.Default.CustomReportPreferredSettings;
                    returnOptions = new CustomReportOptions();
                    break;
                case ChartReportType.DataErrorsChartType:
                    xmlString = Settings.Default.DataErrorsReportPreferredSettings;
                    returnOptions = new DataErrorsReportOptions();
                    break;
                case ChartReportType.Legacy_Register_Report:
                case ChartReportType.Descendant:
                case ChartReportType.Register:
                    xmlString = Settings.Default.DescendanctReportPreferredSettings;
                    returnOptions = new DescendantReportOptions();
                    break;
                case ChartReportType.DocumentedFacts:
                    xmlString = Settings.Default.DocumentedFactsPreferredSettings;
                    returnOptions = new DocumentedFactsReportOptions();
                    break;
                case ChartReportType.UnDocumentedEvents:
                    xmlString = Settings.Default.UnDocumentedFactsPreferredSettings;
                    returnOptions = new UnDocumentedFactsReportOptions();
                    break;
                case ChartReportType.FamilyGroupSheet:
                    xmlString = Settings.Default.FamilyGroupSheetPreferredSettings;
                    returnOptions = new FamilyGroupSheetReportOptions();
                    break;
                case ChartReportType.FamilyView:
                    xmlString = Settings.Default.FamilyViewPreferredSettings;
                    returnOptions = new FamilyViewReportOptions();
                    break;
                case ChartReportType.Individual:
                    xmlString = Settings.Default.IndividualReportPreferredSettings;
                    returnOptions = new IndividualReportOptions(dataService);
                    break;
                case ChartReportType.KinshipReport:
                    xmlString = Settings.Default.KinshipReportPreferredSettings;
                    returnOptions = new KinshipReportOptions();
                    break;
                case ChartReportType.LdsReportChartType:
                    xmlString = Settings.Default.LDSOrdinanceReportPreferredSettings;
                    returnOptions = new LdsReportOptions();
                    break;
                case ChartReportType.LdsSummary:
                    xmlString = Settings.Default.LDSOrdinanceSummaryReportPreferredSettings;
                    returnOptions = new LdsSummaryReportOptions();
                    break;
                case ChartReportType.MarriageReportChartType:
                    xmlString = Settings.Default.MarriageReportPreferredSettings;
                    returnOptions = new MarriageReportOptions();
                    break;
                case ChartReportType.MediaItemChartType:
                    xmlString = Settings.Default.MediaItemReportPreferredSettings;
                    returnOptions = new MediaItemReportOptions();
                    break;
                case ChartReportType.MediaUsageChartType:
                    xmlString = Settings.Default.MediaUsageReportPreferredSettings;
                    returnOptions = new MediaUsageReportOptions();
                    break;
                case ChartReportType.OutlineDescendant:
                    xmlString = Settings.Default.OutlineDescendantReportPreferredSettings;
                    returnOptions = new OutlineDescendantReportOptions();
                    break;
                case  ChartReportType.OutlineAncestor:
                    xmlString = Settings.Default.OutlineAncestorReportPreferredSettings;
                    returnOptions = new OutlineAncestorReportOptions();
                    break;
				case ChartReportType.ReportsParentage:
                    xmlString = Settings.Default.ParentageReportPreferredSettings;
                    // Parentage options come from a factory method rather than a constructor. Its
                    // saved settings are applied the same way as for the other types.
                    returnOptions = SelectedIndividualReportOptions.GenerateParentageReportOptions();
                    break;
                case ChartReportType.ReportsPhotoAlbum:
                    xmlString = Settings.Default.PhotoAlbumReportPreferredSettings;
                    returnOptions = new PhotoAlbumReportOptions();
                    break;
                case ChartReportType.PlaceReportA:
                    xmlString = Settings.Default.PlaceUsageReportPreferredSettings;
                    returnOptions = new PlaceUsageReportOptions();
                    break;
                case ChartReportType.ReportsRelationship:
                    xmlString = Settings.Default.RelationshipReportPreferredSettings;
                    returnOptions = new RelationshipReportOptions();
                    break;
                case ChartReportType.ReportsResearchNote:
                    xmlString = Settings.Default.ResearchNoteReportPreferredSettings;
                    returnOptions = new ResearchNoteReportOptions();
                    break;
                case ChartReportType.SourceBibliography:
                    xmlString = Settings.Default.SourceBibliographyPreferredSettings;
                    returnOptions = new SourceBibliographyReportOptions();
                    break;
                case ChartReportType.SourceReportA:
                    xmlString = Settings.Default.SourceUsageReportPreferredSettings;
                    returnOptions = new SourceUsageReportOptions();
                    break;
                case ChartReportType.Surname:
                    xmlString = Settings.Default.SurnameReportPreferredSettings;
                    returnOptions = new SurnameReportOptions();
                    break;
                case ChartReportType.TaskList:
                    xmlString = Settings.Default.TaskListReportPreferredSettings;
                    returnOptions = new TaskListReportOptions();
                    break;
                case ChartReportType.TextItem:
                    xmlString = Settings.Default.TextItemReportPreferredSettings;
                    returnOptions = new TextItemReportOptions();
                    break;
                case ChartReportType.Timeline:
                    xmlString = Settings.Default.TimelineReportPreferredSettings;
                    returnOptions = new TimelineReportOptions();
                    break;
                case ChartReportType.ListOfIndividuals:
                    xmlString = Settings.Default.IndexOfIndividualsReportPreferredSettings;
                    returnOptions = new IndexOfIndividualsReportOptions();
                    break;
            }

            // Empty or unparseable saved XML is never passed to Set, so the new object keeps its
            // defaults.
            if (xmlString.Length > 0 && returnOptions != null && SettingsAreValidXml(xmlString))
            {
                returnOptions.Set(xmlString);
            }

            // The data service is attached after Set, so Set runs without it, except for
            // IndividualReportOptions, which received it in its constructor. A null dataService
            // leaves IDataService as the constructor set it.
            if ((returnOptions != null) && (dataService != null))
            {
                returnOptions.IDataService = dataService;
            }

            return returnOptions;
        }

        /// <summary>
        /// Parses the whole string into a throwaway XmlDocument, and any exception during parsing
        /// means the string is invalid. A null string counts as valid.
        /// </summary>
        private static bool SettingsAreValidXml(string settings)
        {
            var retValue = true;
            var xmlDoc = new XmlDocument();
            if (settings != null)
            {
                try
                {
                    xmlDoc.LoadXml(settings);
                }
                catch (Exception)
                {
                    retValue = false;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Shares titles with GetSuggestedReportSaveName, but returns an empty string for
        /// TitlePage, TableOfContents, Index, Placeholder and Unknown.
        /// </summary>
        /// <summary>
        /// How a page watermark shows a report's background image: stretched, zoomed, or at its own
        /// size (centred, tiled and top layouts).
        /// </summary>
        public static DevExpress.XtraPrinting.Drawing.ImageViewMode GetImageViewMode(LayoutPosition layout)
        {
            // Every value other than STRETCH and ZOOM falls through to Clip.
            switch (layout)
            {
                case LayoutPosition.STRETCH:
                    return DevExpress.XtraPrinting.Drawing.ImageViewMode.Stretch;
                case LayoutPosition.ZOOM:
                    return DevExpress.XtraPrinting.Drawing.ImageViewMode.Zoom;
                default:
                    return DevExpress.XtraPrinting.Drawing.ImageViewMode.Clip;
            }
        }

        /// <summary>
        /// Like GetSuggestedReportSaveName without the person suffix, but both Ahnentafel types
        /// share one title, and the Register, Legacy Register and Descendant types all use the
        /// Descendant title. Types not listed, including TitlePage, TableOfContents, BookIndex,
        /// Placeholder and Unknown, give an empty string.
        /// </summary>
        public static string GetLocalizedReportTypeName(ChartReportType reportType)
        {
            string localizedReport = string.Empty;
            switch (reportType)
            {
                case ChartReportType.Ancestor:
                case ChartReportType.Legacy_Ahnentafel_Report:
                    localizedReport = GenealogyReportsResource.GenealogyReport_B_Ahnentafel;
                    break;
                case ChartReportType.CalendarReportChartType:
                    localizedReport = OtherReportsResource.OtherReport_A_Calendar;
                    break;
                case ChartReportType.CustomReportChartType:
                    localizedReport = PersonReportsResource.PersonReport_B_Custom;
                    break;
                case ChartReportType.DataErrorsChartType:
                    localizedReport = PersonReportsResource.PersonReport_F_DataErrors;
                    break;
                case ChartReportType.Legacy_Register_Report:
                case ChartReportType.Descendant:
                case ChartReportType.Register:
                    localizedReport = GenealogyReportsResource.GenealogyReport_E_Descendant;
                    break;
                case ChartReportType.DocumentedFacts:
                    localizedReport = SourceReportsResource.SourceReport_C_Documented_Events;
                    break;
                case ChartReportType.UnDocumentedEvents:
                    localizedReport = SourceReportsResource.SourceReport_D_UnDocumented_Events;
                    break;
                case ChartReportType.FamilyGroupSheet:
                    localizedReport = RelationshipReportsResource.RelationshipReport_A_Family_Group_Sheet;
                    break;
                case ChartReportType.FamilyView:
                    localizedReport = RelationshipReportsResource.RelationshipReport_F_Family_View;
                    break;
                case ChartReportType.Individual:
                    localizedReport = PersonReportsResource.PersonReport_A_Individual;
                    break;
                case ChartReportType.KinshipReport:
                    localizedReport = RelationshipReportsResource.RelationshipReport_B_Kinship;
                    break;
                case ChartReportType.LdsReportChartType:
                    localizedReport = PersonReportsResource.PersonReport_D_LDS;
                    break;
                case ChartReportType.LdsSummary:
                    localizedReport = PersonReportsResource.PersonReport_D_LDS_Summary;
                    break;
                case ChartReportType.MarriageReportChartType:
                    localizedReport = RelationshipReportsResource.RelationshipReport_C_Marriage;
                    break;
                case ChartReportType.MediaItemChartType:
                    localizedReport = ErrorReportsResource.MediaReport_A_MediaItem;
                    break;
                case ChartReportType.MediaUsageChartType:
                    localizedReport = ErrorReportsResource.MediaReport_C_MediaUsage;
                    break;
                case ChartReportType.OutlineDescendant:
                    localizedReport = RelationshipReportsResource.RelationshipReport_E_Outline;
                    break;
                case ChartReportType.OutlineAncestor:
                    localizedReport = RelationshipReportsResource.RelationshipReport_G_OutlineAncestor;
                    break;
                case ChartReportType.ReportsParentage:
                    localizedReport = RelationshipReportsResource.RelationshipReport_D_Parentage;
                    break;
                case ChartReportType.ReportsPhotoAlbum:
                    localizedReport = ErrorReportsResource.MediaReport_B_PhotoAlbum;
                    break;
                case ChartReportType.PlaceReportA:
                    localizedReport = SpecialtyChartResource.PlaceReport_A_PlaceUsage;
                    break;
                case ChartReportType.ReportsRelationship:
                    localizedReport = AncestorChartResources.Chart_C_Relationship;
                    break;
                case ChartReportType.ReportsResearchNote:
                    localizedReport = PersonReportsResource.PersonReport_C_ResearchNote;
                    break;
                case ChartReportType.SourceBibliography:
                    localizedReport = SourceReportsResource.SourceReport_B_Bibliography;
                    break;
                case ChartReportType.SourceReportA:
                    localizedReport = SourceReportsResource.SourceReport_A_Source_Usage;
                    break;
                case ChartReportType.Surname:
                    localizedReport = PersonReportsResource.PersonReport_H_Surname;
                    break;
                case ChartReportType.TaskList:
                    localizedReport = PersonReportsResource.PersonReport_E_TaskList;
                    break;
                case ChartReportType.TextItem:
                    localizedReport = OtherReportsResource.OtherReport_B_TextItem;
                    break;
                case ChartReportType.Timeline:
                    localizedReport = PersonReportsResource.PersonReport_G_Timeline;
                    break;
                case ChartReportType.ListOfIndividuals:
                    localizedReport = PersonReportsResource.PersonReport_I_ListOfIndividuals;
                    break;
            }
            return localizedReport;
        }

        /// <summary>
        /// Treats missing data as private. A null person, or no preferred fact of the type, gives
        /// true; only an existing public preferred fact gives false.
        /// </summary>
        public static bool PreferredFactIsPrivate(IPerson person, FactTypeID factTypeId)
        {
            var retValue = true;
            if (person != null)
            {
                var preferredFact = person.Facts.GetPreferred(factTypeId);

                if (preferredFact != null)
                {
                    retValue = preferredFact.IsPrivate;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Works on the shared Utils.ThreadSafeRichTextBox. It loads the RTF, finds each
        /// leftDelimiter…rightDelimiter span in the plain text, sets the span's font (an italic
        /// version of font when italicizeSuperscript is true), and runs the RTFUtils superscript
        /// step. The finally block clears the shared box whether or not an exception occurs, so the
        /// next user starts with it empty.
        /// </summary>
        public static string FormatSuperscript(string richText, string leftDelimiter, string rightDelimiter, bool italicizeSuperscript, Font font)
        {
            var wrapRtb = Utils.ThreadSafeRichTextBox;
            try
            {
                wrapRtb.Rtf = richText;
                var searchStart = 0;
                var done = false;
                while (!done)
                {
                    // Indexes come from the plain Text, and Select uses them as character
                    // positions. The search resumes after the previous right delimiter, so spans
                    // never overlap. Example: text "a[1]b[2]" with "[" and "]" selects index 1,
                    // length 3, then searches from 4 and selects index 5, length 3.
                    var leftDelimiterIndex = wrapRtb.Text.IndexOf(leftDelimiter, searchStart);
                    if (leftDelimiterIndex == -1)
                    {
                        done = true;
                    }
                    else
                    {
                        var rightDelimiterIndex = wrapRtb.Text.IndexOf(rightDelimiter, leftDelimiterIndex + leftDelimiter.Length);
                        if (rightDelimiterIndex == -1)
                        {
                            // A left delimiter with no closing partner ends the scan, and that
                            // delimiter and all later text stay unformatted.
                            done = true;
                            continue;
                        }
                        wrapRtb.Select(leftDelimiterIndex, rightDelimiterIndex - leftDelimiterIndex + rightDelimiter.Length);
                        wrapRtb.SelectionFont = italicizeSuperscript ? FontFactory.CreateFont(font, FontStyle.Italic) : font;
                        // Runs once for each span found, after the current span's font has been
                        // applied.
                        RTFUtils.SetSuperscriptForDelimitedRegion(wrapRtb, leftDelimiter, rightDelimiter);
                        searchStart = rightDelimiterIndex + rightDelimiter.Length;
                    }

                }
                // Read inside try so the result is captured before the finally block clears the
                // box.
                return wrapRtb.Rtf;
            }
            finally
            {
                wrapRtb.Clear();
            }
        }

        /// <summary>
        /// Replaces CR-LF pairs with a space, then replaces with an underscore each entry of the
        /// comma-separated invalid list that CleanFileName2 returns. Empty entries from the split
        /// are skipped. The title must be non-null.
        /// </summary>
        public static string ReportNameFromTitle(string title)
        {
            var retTitle = title.Replace("\r\n", " ");
            string invalid;
            Utils.CleanFileName2(retTitle, 100, out invalid).Trim();

            foreach (var nextChar in invalid.Split(new char[] { ',' }))
            {
                if (!string.IsNullOrEmpty(nextChar))
                {
                    retTitle = retTitle.Replace(nextChar, @"_");
                }
            }
            return retTitle;
        }

        /// <summary>
        /// Appends an underscore and the local time in yyyy-MM-dd_HH-mm form. The stamp uses no
        /// colons or slashes, and names made from the same title in different minutes differ.
        /// </summary>
        public static string ReportFileNameFromTitle(string title)
        {
            var retTitle = ReportNameFromTitle(title);
            var date = "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm");
            return retTitle + date;
        }

        /// <summary>
        /// Formats the whole fact with FormatFact and returns the text up to and including the
        /// first colon; for example "Birth: 1900" gives "Birth:". With no colon and labels enabled,
        /// it formats just the label through the options' label format. With no colon and labels
        /// off, it returns an empty string.
        /// </summary>
        public static string GetFormattedFactLabel(IFact fact, IncludedItemOptions options, bool useShortPlaceName)
        {
            var formattedLabel = string.Empty;
            var strToSearch = FormatFact(options, fact, useShortPlaceName);

            var indexOfSemiColon = strToSearch.IndexOf(":", StringComparison.InvariantCultureIgnoreCase);
            if (indexOfSemiColon != -1)
            {
                formattedLabel = strToSearch.Substring(0, (indexOfSemiColon + 1));
            }
            else if(indexOfSemiColon == -1 && options.FactOptionsIncludeFactLabel)
            {
                string labelFormat = options.GetLabelFormatString(options.FactLabelFormat, options.FactLabelCase);
                formattedLabel = fact.ToString(labelFormat);
            }

            return formattedLabel;
        }

        /// <summary>
        /// Classifies a child by comparing the two given spouses with the selected relationship's
        /// partners by ID. With both spouses: a matching primary and secondary gives Ours, a
        /// matching primary with a different secondary gives His, and a matching secondary without
        /// a matching primary gives Hers. With only a primary, a match gives His; with only a
        /// secondary, a match gives Hers. A null child or relationship, or no match, gives Unknown.
        /// </summary>
        public static BlendedFamilyChildOwner GetBlendedChildOwnerType(IChild blendedKid, IPerson primary, IPerson secondary, IRelationship selectedRelationship)
        {
            var childOwnerType = BlendedFamilyChildOwner.Unknown;

            if (blendedKid != null)
            {
                if (selectedRelationship != null)
                {
                    if (primary != null && secondary != null)
                    {
                        // we have both the primary and secondary spouse info
                        if (selectedRelationship.Primary != null &&
                            selectedRelationship.Primary.ID == primary.ID)
                        {
                            //we have the same primary in both cases... check for Mine vs Hers
                            if (selectedRelationship.Secondary != null &&
                                selectedRelationship.Secondary.ID == secondary.ID)
                            {
                                childOwnerType = BlendedFamilyChildOwner.Ours;
                            }
                            else if (selectedRelationship.Secondary != null &&
                                selectedRelationship.Secondary.ID != secondary.ID)
                            {
                                // This branch also needs a non-null Secondary, so a relationship
                                // whose Secondary is null leaves the result Unknown.
                                childOwnerType = BlendedFamilyChildOwner.His;
                            }
                        }
                        else if (selectedRelationship.Secondary != null &&
                                 selectedRelationship.Secondary.ID == secondary.ID)
                        {
                            // if the primary spouses' do not match, but the secondarys' do
                            // check the primary spouse in the relationship and this is equal
                            // to the person being reported on then it is MINE else it is is HERS
                            if (selectedRelationship.Primary != null &&
                                selectedRelationship.Primary.ID == primary.ID)
                            {
                                childOwnerType = BlendedFamilyChildOwner.Ours;
                            }
                            else
                            {
                                // has to be HERS otherwise, check is covered in above block
                                childOwnerType = BlendedFamilyChildOwner.Hers;
                            }
                        }
                    }
                    else if (primary != null)
                    {
                        // we have only a primary
                        if (selectedRelationship.Primary != null &&
                            selectedRelationship.Primary.ID == primary.ID)
                        {
                            childOwnerType = BlendedFamilyChildOwner.His;
                        }
                    }
                    else if (secondary != null)
                    {
                        // we have only a secondary
                        if (selectedRelationship.Secondary != null &&
                            selectedRelationship.Secondary.ID == secondary.ID)
                        {
                            childOwnerType = BlendedFamilyChildOwner.Hers;
                        }
                    }
                }
            }
            return childOwnerType;
        }

        /// <summary>
        /// Maps the three known thumbnail widths 35, 60 and 85 to indexes 0, 1 and 2. Any other
        /// width gives 3.
        /// </summary>
        public static int GetThumbnailIndexFromWidth(int width)
        {
            switch (width)
            {
                case 85:
                    return 2;
                case 60:
                    return 1;
                case 35:
                    return 0;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// The inverse mapping, where index 3 and any other value give 110. Round trip: width 60
        /// gives 1 and back to 60, but width 100 gives 3 and comes back as 110.
        /// </summary>
        public static int GetThumbnailWidthFromIndex(int index)
        {
            switch (index)
            {
                case 2:
                    return 85;
                case 1:
                    return 60;
                case 0:
                    return 35;
                default:
                    return 110;
            }
        }
    }
}
