/*
 * Turns a person's or a couple's facts, notes and citations into text for a genealogy report:
 * plain strings, or rich text produced through a per-thread RichTextBox. The constructor reads the
 * report options once into fields: the fact-type lookup, the place format, the body and source
 * fonts and colors, and the source and private-fact switches. Every generator method reads these
 * fields. Each RTF-producing method clears the shared box, appends to it and reads its Rtf back
 * before returning, so the results can later be combined by BuildSpouseBio. Citations collected by
 * AddCitationsForFact during generation build up in _citationGenerator, and the Sources property
 * later numbers them in enumeration order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FTM.Charting.Shared.Formatters;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.Shared.Fonts;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Its protected members are meant for derived report types, which call the generators person
    /// by person and then read Sources once generation is done.
    /// </summary>
    public class GenealogyReportDataProvider
    {
        /// <summary>
        /// [ThreadStatic] gives each thread its own box, and the field initializer would only run
        /// once, so the box is created lazily by ThreadSafeRtf on first use in each thread.
        /// </summary>
        [ThreadStatic] private static RichTextBox _rtb;
        /// <summary>
        /// The default font and fore color of the box as first seen by the constructing thread.
        /// GetRichTextBox restores them so that formatting left over from an earlier use does not
        /// leak into the next one.
        /// </summary>
        private readonly Font _rtbFont;
        private readonly Color _rtbForeColor;

        /// <summary>
        /// Checked at the top of each per-fact loop. Setting it to true stops the loop at the next
        /// fact and returns whatever text has been built so far.
        /// </summary>
        public bool CancelReportGeneration { get; set; }

        /// <summary>
        /// The ?? creates the box on the first read in a thread and returns that same instance on
        /// every later read in that thread.
        /// </summary>
        public static RichTextBox ThreadSafeRtf => _rtb ?? (_rtb = new RichTextBox());

        /// <summary>
        /// Returns the one shared box, not a new one. Clear wipes whatever an earlier caller wrote,
        /// so each caller must read Rtf or Text before any other method calls GetRichTextBox again.
        /// </summary>
        internal RichTextBox GetRichTextBox()
        {
            ThreadSafeRtf.Clear();
            ThreadSafeRtf.Font = _rtbFont;
            ThreadSafeRtf.ForeColor = _rtbForeColor;
            return ThreadSafeRtf;
        }

        /// <summary>
        /// Builds a fresh list on every read from the citations added so far, so reading it before
        /// the generators have run yields fewer or no sources. When sources are switched off, an
        /// empty ReportSources is returned.
        /// </summary>
        public ReportSources Sources
        {
            get
            {
                List<BaseReportSource> sourceList = new List<BaseReportSource>();
                if (_includeSources)
                {
                    int sourceNumber = 1;
                    IDictionaryEnumerator enumerator;
                    // The cast requires _citationGenerator to still be a CitationStringGenerator,
                    // which the constructor assigns. The citations are numbered from 1 upward in
                    // the order the dictionary enumerator yields them, for example three citations
                    // become 1, 2 and 3.
                    for (enumerator = ((CitationStringGenerator)_citationGenerator).Enumerator; enumerator.MoveNext(); )
                    {
                        var dictionaryEntry = (DictionaryEntry)enumerator.Current;
                        string sourceText = ((ICitation)dictionaryEntry.Key).ToString("FRN");
                        // Each citation key is turned into text with the format "FRN" and then
                        // wrapped as RTF in the sources font and color, so every SourceText entry
                        // is a standalone RTF string.
                        sourceText = RTFUtils.GetRtfFromText(sourceText, _sourcesTextFont, _sourcesTextColor);
                        var source = new BaseReportSource
                        {
                            SourceText = sourceText,
                            SourceNumber = sourceNumber++
                        };
                        sourceList.Add(source);
                    }
                }

                var reportSources = new ReportSources();
                reportSources.Items.AddRange(sourceList);
                return reportSources;
            }
        }
        protected readonly IDataService _dataService;
        protected readonly BaseGenealogyReportOptions _reportOptions;
        protected ICitationStringGenerator _citationGenerator;
        /// <summary>
        /// Maps each fact type to its include options. FormatFact, the name formatting calls and
        /// the sentence builders index it directly, so a fact whose type has no entry, or a report
        /// with no Name entry, throws KeyNotFoundException.
        /// </summary>
        protected readonly Dictionary<FactTypeID, IncludedItemOptions> _includedItemLookup;
        protected string _placeFormat;
        protected Color _bodyTextColor;
        protected Font _bodyTextFont;
        protected Color _sourcesTextColor;
        protected Font _sourcesTextFont;
        /// <summary>
        /// Copied from CitationsInclude. Together with _citationGenerator it decides whether
        /// citations are recorded and whether markers are appended to the text.
        /// </summary>
        protected bool _includeSources;
        protected bool _showPrivateFacts;

        public GenealogyReportDataProvider(BaseGenealogyReportOptions reportOptions, IDataService dataService)
        {
            // Touching ThreadSafeRtf here creates this thread's box if needed and captures its
            // untouched defaults before any method changes them.
            _rtbFont = ThreadSafeRtf.Font;
            _rtbForeColor = ThreadSafeRtf.ForeColor;

            _dataService = dataService;
            _reportOptions = reportOptions;

            _citationGenerator = new CitationStringGenerator();
            _includedItemLookup = new Dictionary<FactTypeID, IncludedItemOptions>();

            foreach (IncludedItemOptions includeItem in _reportOptions.ItemsToIncludeOptions.IncludedItemsList)
            {
                if (CancelReportGeneration) break;

                // Dictionary.Add throws ArgumentException if the options list holds two entries
                // for the same FactTypeID.
                _includedItemLookup.Add(includeItem.FactTypeID, includeItem);
            }

            // This place-format code is later copied into every cloned FactFormatInfo and sentence
            // formatter that these methods create, so the short-place option affects both list
            // mode and sentence mode.
            _placeFormat = _reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName ? "DN" : "G";
            TextOptions bodyTextOptions;
            // The body text key holds the body text options and the sources key (used below) holds the source text
            // options. TryGetValue leaves the variable null when a key is absent, so the property
            // reads that follow would then throw.
            _reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out bodyTextOptions);

            _bodyTextColor = Color.FromName(bodyTextOptions.TextColor);
            _bodyTextFont = FontFactory.CreateFont(bodyTextOptions.TextFont, bodyTextOptions.TextFont.Style);

            TextOptions sourceTextOptions;
            _reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Sources, out sourceTextOptions);

            _sourcesTextColor = Color.FromName(sourceTextOptions.TextColor);
            _sourcesTextFont = FontFactory.CreateFont(sourceTextOptions.TextFont, sourceTextOptions.TextFont.Style);
            // Read once here. Later changes to the options object do not switch sources on or off
            // for this provider.
            _includeSources = reportOptions.ItemsToIncludeOptions.CitationsInclude;

            _showPrivateFacts = reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;
        }

        /// <summary>
        /// The body text options are looked up again on every call, so their font is used to size
        /// the superscript text between the citation tags. Any tags left behind after that are
        /// removed, for example "born&lt;CitLft&gt;1&lt;/CitRt&gt;" ends up as "born" followed by a
        /// superscript 1.
        /// </summary>
        protected string FormatFootnotes(string richTextWithFootnotes)
        {
            TextOptions bodyTextOptions;
            _reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out bodyTextOptions);

            return ReportUtils.FormatSuperscript(richTextWithFootnotes, "<CitLft>", "</CitRt>", false, bodyTextOptions.TextFont).Replace("<CitLft>", string.Empty).Replace("</CitRt>", string.Empty);
        }

        /// <summary>
        /// Produces either one line per fact under a heading with the person's name, or running
        /// sentences, depending on ListNonVitalFacts. Preferred vital and Name facts are dropped
        /// first. The survivors are sorted by date with preferred facts first, or, when the user's
        /// order is on, by LifeStoryFactComparer built from a copy of the list taken before
        /// sorting. Citations for every emitted fact are added to the shared generator when sources
        /// are on.
        /// </summary>
        protected string GenerateLifeStory(IPerson person, IList<IFact> facts)
        {
            StringBuilder lifeStory = new StringBuilder();

            // Works on a new List, so the caller's list is neither filtered nor reordered, and the
            // casts to List<IFact> in the sort below are valid.
            IList<IFact> filteredFacts = RemovePreferredVitalFacts(person, facts);

            //custom sort if sort by (user) specified order
            if (!_reportOptions.ItemsToIncludeOptions.FactsUseSpecifiedOrder) 
                ((List<IFact>)filteredFacts).Sort(new PreferredPrecedentFactDateComparer());
            else
                ((List<IFact>)filteredFacts).Sort(new LifeStoryFactComparer(new List<IFact>(filteredFacts)));

            if (_reportOptions.ListNonVitalFacts)
            {
                for (int i = 0; i < filteredFacts.Count; i++)
                {
                    if (CancelReportGeneration) break;

                    IFact fact = filteredFacts[i];

                    // A fact with no date, text or place produces no line and no citation at all,
                    // even when blank facts are included.
                    if (fact.Date == null && fact.Text == null && fact.Place == null) continue;

                    string formattedFact;
                    if (FTM.Shared.Utils.FactHasSupportedDateTypeEnumeration(fact))
                    {
                        // The clone keeps the place-format change from altering the fact's own
                        // formatter.
                        var formatter = (FactFormatInfo)fact.Formatter.Clone();
                        formatter.PlaceFormat = _placeFormat;
                        formattedFact = ReportUtils.FormatFact(_includedItemLookup[fact.Type.ID], fact, _reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName);
                        // Keeps everything up to and including the first colon of the standard
                        // text and replaces the rest with the enumerated-date wording. For "Birth:
                        // 1900, Town" only "Birth:" is kept. With no colon, IndexOf gives -1, the
                        // prefix is empty, and only the enumerated text remains.
                        formattedFact = formattedFact.Substring(0, formattedFact.IndexOf(":", StringComparison.Ordinal) + 1) + PersonBioFormatInfo.FormatFactWithEnumeratedDate(person.Sex, fact, formatter.PlaceFormat);
                    }
                    else if (fact.Type.ID == FactTypeID.Marriage)
                    {
                        // Marriage facts use the format string that the Marriage include options
                        // generate for this particular fact, instead of FormatFact.
                        formattedFact = fact.ToString(_includedItemLookup[FactTypeID.Marriage].GenerateFormatString(fact), (FactFormatInfo)fact.Formatter.Clone());
                    }
                    else
                    {
                        formattedFact = ReportUtils.FormatFact(_includedItemLookup[fact.Type.ID], fact, _reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName);

                        if (fact.Type.ID == FactTypeID.Name)
                        {
                            // The fact formats the pattern itself, and the result is then used as
                            // a composite format whose {0} receives the already formatted name.
                            formattedFact = string.Format(fact.ToString("Lf: {0}"), formattedFact);
                        }
                    }

                    // This reduces to: keep non-empty text always, and keep empty text only when
                    // FactsIncludeBlankFacts is on.
                    if ((formattedFact.Length == 0 && _reportOptions.ItemsToIncludeOptions.FactsIncludeBlankFacts) ||
                        formattedFact.Length != 0)
                    {
                        if (lifeStory.Length == 0)
                        {
                            // The heading is written only before the first kept fact, so a person
                            // with no kept facts gets an empty string rather than a lone heading.
                            lifeStory.Append(string.Format(BioSentences.Bio_MoreAbout + Environment.NewLine, ReportUtils.FormatPersonName(person, _includedItemLookup[FactTypeID.Name])));
                        }

                        if (_includeSources) _citationGenerator.AddCitationsForFact(fact);
                        // The citation must be added before GetCitationString is called for the
                        // same fact, so that the generator already knows the fact's citations when
                        // the marker text is built.
                        lifeStory.Append(formattedFact + (_includeSources ? _citationGenerator.GetCitationString(fact) : string.Empty));
                        // Line breaks go only between entries, so the final fact in the list is
                        // not followed by one.
                        if (i + 1 < filteredFacts.Count)
                        {
                            lifeStory.Append(Environment.NewLine);
                        }
                    }
                }
            }
            else
            {
                // show custom sentences
                var factBuilder = new IndividualFactSentenceFormatterBuilder(_includedItemLookup[FactTypeID.Name], _citationGenerator, ReportUtils.Privatize, PersonTokenContext.Relative, _includeSources);
                // The director is used twice: first with the individual-fact builder, then with
                // the shared-fact builder assigned below, giving two separate formatters.
                var director = new GenealogyReportSentenceDirector(factBuilder);
                director.ConstructSentenceFormatter();
                

                //descendent sentences
                director.Formatter.ShowPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;
                // This formatter is captured before FormatterBuilder is replaced and
                // ConstructSentenceFormatter runs again, so it keeps the individual-fact
                // formatter.
                var formatter = (DescendantFactSentenceFormatInfo)director.Formatter;
                formatter.PlaceFormat = _placeFormat;
                formatter.ShowPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;

                // shared facts
                director.FormatterBuilder = new SharedFactSentenceFormatterBuilder(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name], _reportOptions.ItemsToIncludeOptions.CitationsInclude, PersonTokenContext.Relative, person, _citationGenerator);
                director.ConstructSentenceFormatter();
                var sharedFactFormatter = (DescendantFactSentenceFormatInfo)director.Formatter;
                sharedFactFormatter.PlaceFormat = _placeFormat;
                sharedFactFormatter.ShowPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;
                // begun becomes true only after a sentence is actually written, so the first
                // non-empty sentence uses the Anchor context and all later ones use Relative. For
                // facts [A gives empty text, B, C], B is anchored and C is relative.
                int factsAlreadySeen = filteredFacts.Count;
                bool begun = false;
                for (int i = 0; i < factsAlreadySeen; i++)
                {
                    if (CancelReportGeneration) break;

                    var fact = filteredFacts[i];
                    var context = begun ? PersonTokenContext.Relative : PersonTokenContext.Anchor;

                    // Shared facts are written with the shared formatter and all other facts with
                    // the individual one. Both get the same context so the anchor passes correctly
                    // between the two kinds.
                    if (FTM.Shared.Utils.IsSharedFact(fact))
                    {
                        sharedFactFormatter.PersonTokenContext = context;
                        // The sentence is formatted once to test for emptiness and again to append
                        // it, and the citation is recorded in between. A fact whose sentence is
                        // empty records no citation.
                        if (!string.IsNullOrEmpty(fact.ToString(fact.Type.SentenceFormat, sharedFactFormatter)))
                        {
                            if (_includeSources) _citationGenerator.AddCitationsForFact(fact);
                            lifeStory.Append(fact.ToString(fact.Type.SentenceFormat, sharedFactFormatter) + " ");
                            begun = true;
                        }
                    }
                    else
                    {
                        var descendantFormatter = formatter;
                        descendantFormatter.PersonTokenContext = context;
                        if (!string.IsNullOrEmpty(fact.ToString(fact.Type.SentenceFormat, descendantFormatter)))
                        {
                            if (_includeSources) _citationGenerator.AddCitationsForFact(fact);
                            lifeStory.Append(fact.ToString(fact.Type.SentenceFormat, descendantFormatter) + " ");
                            begun = true;
                        }
                    }
                }
            }

            return lifeStory.ToString();
        }

        /// <summary>
        /// Returns a copy of the facts without those that are preferred for the person and whose
        /// type is either vital or Name. Non-preferred alternates of those types stay in the list.
        /// </summary>
        private static IList<IFact> RemovePreferredVitalFacts(IPerson person, IList<IFact> facts)
        {
            List<IFact> factsToReturn = new List<IFact>(facts);
            var factsToRemove = new List<IFact>();

            foreach (IFact fact in facts)
            {
                if ((ReportUtils.FactTypeIsVital(fact.Type) || fact.Type.ID == FactTypeID.Name) && FTM.Shared.Utils.FactIsPreferred(person, fact))
                {
                    factsToRemove.Add(fact);
                }
            }
            // The removal is done in a second pass over a separate list, and Remove takes out the
            // first matching occurrence of each collected fact.
            foreach (IFact fact in factsToRemove)
            {
                factsToReturn.Remove(fact);
            }

            return factsToReturn;
        }

        /// <summary>
        /// The result is empty unless notes were written. Otherwise it is RTF whose final paragraph
        /// tag is removed. Person and research notes come first, then the fact notes grouped by
        /// fact type, and the "notes for" label is written at most once.
        /// </summary>
        protected string GenerateNotes(IPerson person, IList<IFact> facts)
        {
            var richTextBox = GetRichTextBox();

            string formattedPersonName = ReportUtils.FormatPersonName(person, _includedItemLookup[FactTypeID.Name]);
            if (person != null)
            {
                // Person notes are grouped only when at least one of the person or research
                // switches is on. Private notes are included only when NotesPrivateInclude is on.
                if (_reportOptions.ItemsToIncludeOptions.NotesPersonInclude ||
                    _reportOptions.ItemsToIncludeOptions.NotesResearchInclude)
                {
                    var notes = ReportUtils.GroupPersonNotesByType(person, _reportOptions.ItemsToIncludeOptions.NotesPersonInclude, _reportOptions.ItemsToIncludeOptions.NotesResearchInclude, _reportOptions.ItemsToIncludeOptions.NotesPrivateInclude);
                    if (notes.Count > 0)
                    {
                        string notesForPersonLabel = string.Format(Thread.CurrentThread.CurrentUICulture, GlobalStrings.NotesForPersonLabel, formattedPersonName);
                        RTFUtils.AppendTextToRtb(richTextBox, notesForPersonLabel, _bodyTextFont, _bodyTextColor);
                        AppendPersonNotes(notes, richTextBox, _bodyTextColor, _bodyTextFont);
                    }
                }

                if (_reportOptions.ItemsToIncludeOptions.NotesFactInclude)
                {
                    var notes = ReportUtils.GroupFactNotesByType(facts, _reportOptions.ItemsToIncludeOptions.NotesPrivateInclude);

                    if (notes.Count > 0)
                    {
                        // An empty box here means no person notes were written, so the label has
                        // not appeared yet and is added before the fact notes.
                        if (string.IsNullOrEmpty(richTextBox.Text))
                        {
                            string notesForPerson = string.Format(Thread.CurrentThread.CurrentUICulture, GlobalStrings.NotesForPersonLabel, formattedPersonName);
                            RTFUtils.AppendTextToRtb(richTextBox, notesForPerson, _bodyTextFont, _bodyTextColor);
                        }

                        AppendFactNotes(notes, richTextBox, _bodyTextColor, _bodyTextFont, null);
                    }
                }
            }

            string output = string.Empty;

            // Reading Rtf only when Text is non-empty avoids returning the header of an empty RTF
            // document.
            if (!string.IsNullOrEmpty(richTextBox.Text))
            {
                output = richTextBox.Rtf;
                output = RTFUtils.RemoveLastParagraphTag(output);
            }

            return output;
        }

        /// <summary>
        /// Writes note groups in a fixed order: general notes, then source notes, then research
        /// notes. Only research notes get a blank line and a label before them. Keys of any other
        /// NoteType are ignored.
        /// </summary>
        private static void AppendPersonNotes(IDictionary<NoteType, List<INote>> notes, RichTextBox rtb, Color noteColor, Font noteFont)
        {
            if (notes.ContainsKey(NoteType.General))
            {
                foreach (var note in notes[NoteType.General])
                {
                    RTFUtils.AppendTextToRtb(rtb, note.Text, noteFont, noteColor);
                }
            }
            if (notes.ContainsKey(NoteType.SourceNoteType))
            {
                foreach (var note in notes[NoteType.SourceNoteType])
                {
                    RTFUtils.AppendTextToRtb(rtb, note.Text, noteFont, noteColor);
                }
            }
            if (notes.ContainsKey(NoteType.Research))
            {
                RTFUtils.AppendNewLine(rtb);
                RTFUtils.AppendTextToRtb(rtb, Resources.ResearchNotesLabel, noteFont, noteColor);
                foreach (var note in notes[NoteType.Research])
                {
                    RTFUtils.AppendTextToRtb(rtb, note.Text, noteFont, noteColor);
                }
            }
        }

        /// <summary>
        /// For each fact type: a new line, a label built from the fact type, then each note's text.
        /// A non-empty owner name is added to every label in brackets, for example " (Ann)", so
        /// that notes on shared facts show whose facts they are.
        /// </summary>
        protected static void AppendFactNotes(IEnumerable<KeyValuePair<IFactType, List<INote>>> notes, RichTextBox rtb, Color noteColor, Font noteFont, string sharedFactNoteOwnerName)
        {
            string ownerNameAddition = string.Empty;
            if (!string.IsNullOrEmpty(sharedFactNoteOwnerName)) ownerNameAddition = " (" + sharedFactNoteOwnerName + ")";
            foreach (var keyValuePair in notes)
            {
                var noteList = keyValuePair.Value;
                var factType = keyValuePair.Key;
                RTFUtils.AppendNewLine(rtb);
                RTFUtils.AppendTextToRtb(rtb, String.Format(Resources.FactNotesLabel, factType) + ownerNameAddition, noteFont, noteColor);
                foreach (var note in noteList)
                {
                    RTFUtils.AppendTextToRtb(rtb, note.Text, noteFont, noteColor);
                }
            }
        }

        /// <summary>
        /// Produces nothing unless a relationship is given, both the relationship-notes and
        /// general-notes switches are on, and the relationship is an INoteContainer. The output is
        /// RTF with a couple label followed by one paragraph per note.
        /// </summary>
        protected string GenerateRelationshipNotes(IRelationship relationship)
        {
            string output = string.Empty;
            if (relationship != null && _reportOptions.ItemsToIncludeOptions.NotesRelationshipInclude &&
                _reportOptions.ItemsToIncludeOptions.NotesInclude)
            {
                var richTextBox = GetRichTextBox();
                var noteContainer = relationship as INoteContainer;

                if (noteContainer != null)
                {
                    // The filter keeps every non-private note, and keeps private notes only when
                    // NotesPrivateInclude is on.
                    var notes = noteContainer.Notes.GetAll().Where(n => !n.IsPrivate || n.IsPrivate && _reportOptions.ItemsToIncludeOptions.NotesPrivateInclude).ToList();

                    if (notes.Count > 0)
                    {
                        var formattedPrimaryPersonName = ReportUtils.FormatPersonName(relationship.Primary, _includedItemLookup[FactTypeID.Name]);
                        var formattedSecondaryPersonName = ReportUtils.FormatPersonName(relationship.Secondary, _includedItemLookup[FactTypeID.Name]);
                        var notesForRelationshipLabel = string.Format(BioSentences.Bio_Relationship_NotesForCouple, formattedPrimaryPersonName, formattedSecondaryPersonName);

                        RTFUtils.AppendNewLine(richTextBox);
                        ReportUtils.AppendTextToRtb2(richTextBox, notesForRelationshipLabel, _bodyTextFont, _bodyTextColor);
                        // The flag puts a new line between consecutive notes but not between the
                        // label and the first note.
                        var isFirstParagraph = true;
                        foreach (INote note in notes)
                        {
                            if (!isFirstParagraph)
                                RTFUtils.AppendNewLine(richTextBox);

                            ReportUtils.AppendTextToRtb2(richTextBox, note.Text, _bodyTextFont, _bodyTextColor);
                            isFirstParagraph = false;
                        }
                    }

                    // Is inside the note-container branch, so a relationship without notes support
                    // returns the empty string.
                    if (!string.IsNullOrEmpty(richTextBox.Text))
                    {
                        output = richTextBox.Rtf;
                        output = ReportUtils.RemoveLastParagraphTag(output);
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Collects notes only from shared facts of the relationship, taking the facts from the
        /// primary person, or from the secondary when there is no primary. Each label is marked
        /// with the spouse's given name.
        /// </summary>
        protected string GenerateSharedFactNotes(IRelationship relationship, IPerson spouse)
        {
            string output = string.Empty;
            if (_reportOptions.ItemsToIncludeOptions.NotesInclude && _reportOptions.ItemsToIncludeOptions.NotesFactInclude && relationship != null)
            {
                var containerForFactList = relationship.Primary ?? relationship.Secondary;
                var facts = ReportUtils.GetFactListForFactContainer(containerForFactList, _reportOptions.ItemsToIncludeOptions, _dataService, relationship);
                // Removes items from the list that GetFactListForFactContainer returned, so that
                // only shared facts are grouped.
                RemoveNonsharedFacts(facts);
                var notes = ReportUtils.GroupFactNotesByType(facts, _reportOptions.ItemsToIncludeOptions.NotesPrivateInclude);

                if (notes.Count > 0)
                {
                    var spouseName = string.Empty;
                    // With no spouse the owner name stays empty, so AppendFactNotes adds no
                    // bracketed suffix.
                    if (spouse != null) spouseName = spouse.Name.GivenName;
                    var richTextBox = GetRichTextBox();
                    AppendFactNotes(notes, richTextBox, _bodyTextColor, _bodyTextFont, spouseName);
                    if (!string.IsNullOrEmpty(richTextBox.Text))
                    {
                        output = richTextBox.Rtf;
                        output = ReportUtils.RemoveLastParagraphTag(output);
                    }
                }
            }
            return output;
        }

        private static void RemoveNonsharedFacts(IList<IFact> facts)
        {
            // The non-shared facts are copied to a separate list with ToList first, because
            // removing from facts while enumerating the Where query over it would break the
            // enumeration.
            var nonSharedFacts = facts.Where(fact => !FTM.Shared.Utils.IsSharedFact(fact)).ToList();
            foreach (IFact fact in nonSharedFacts) facts.Remove(fact);
        }

        /// <summary>
        /// The couple's counterpart of GenerateLifeStory. Unlike that method it filters and sorts
        /// the caller's list in place, so facts must be a List&lt;IFact&gt; or the casts in the
        /// sort throw InvalidCastException. The heading names both partners through
        /// FormatRelationship.
        /// </summary>
        protected string GenerateLifeStoryForRelationship(IRelationship relationship, IList<IFact> facts)
        {
            StringBuilder lifeStory = new StringBuilder();
            if (relationship != null)
            {
                // Removes the relationship's preferred shared vital facts from the caller's own
                // list.
                RemovePreferredVitalFacts(relationship, facts);

                //custom sort if sort by (user) specified order
                if (!_reportOptions.ItemsToIncludeOptions.FactsUseSpecifiedOrder)
                    ((List<IFact>)facts).Sort(new PreferredPrecedentFactDateComparer());
                else
                    ((List<IFact>)facts).Sort(new LifeStoryFactComparer(new List<IFact>(facts)));

                if (_reportOptions.ListNonVitalFacts)
                {
                    for (int i = 0; i < facts.Count; i++)
                    {
                        if (CancelReportGeneration) break;

                        IFact fact = facts[i];

                        // A fact with no date, place or text is skipped before any formatting or
                        // citation work.
                        if (fact.Date == null && fact.Place == null && fact.Text == null) continue;

                        string formattedFact;
                        if (FTM.Shared.Utils.FactHasSupportedDateTypeEnumeration(fact))
                        {
                            var formatter = (FactFormatInfo)fact.Formatter.Clone();
                            formatter.PlaceFormat = _placeFormat;
                            formattedFact = ReportUtils.FormatFact(_includedItemLookup[fact.Type.ID], fact, _reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName);
                            // As in GenerateLifeStory, only the text up to the first colon is
                            // kept. Here the rest comes from the relationship's enumerated-date
                            // wording rather than from the fact.
                            formattedFact = formattedFact.Substring(0, formattedFact.IndexOf(":", StringComparison.Ordinal) + 1) + PersonBioFormatInfo.FormatRelationshipWithEnumeratedDate(relationship);
                        }
                        else
                        {
                            formattedFact = ReportUtils.FormatFact(_includedItemLookup[fact.Type.ID], fact, _reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName);
                        }

                        // For Name facts the first character of the formatted text is upper-cased
                        // through a char array. The name itself, formatted with the format string
                        // from the Name include options, is then appended after a space.
                        if (fact.Type.ID == FactTypeID.Name)
                        {
                            var formatter = (FactFormatInfo)fact.Formatter.Clone();
                            var format = _includedItemLookup[fact.Type.ID].GenerateFormatString(fact as IPersonName);
                            formatter.PlaceFormat = _placeFormat;
                            var caps = formattedFact.ToCharArray();
                            caps[0] = char.ToUpper(caps[0]);
                            formattedFact = new string(caps);
                            formattedFact = formattedFact + " " + fact.ToString(format, formatter);
                        }

                        if ((formattedFact.Length == 0 && _reportOptions.ItemsToIncludeOptions.FactsIncludeBlankFacts) ||
                            formattedFact.Length != 0)
                        {
                            // The heading is written once, before the first kept fact, using the
                            // joined names of both partners.
                            if (lifeStory.Length == 0)
                                lifeStory.Append(string.Format(BioSentences.Bio_MoreAbout, FormatRelationship(relationship)) + Environment.NewLine);

                            if (_includeSources) _citationGenerator.AddCitationsForFact(fact);
                            lifeStory.Append(formattedFact + _citationGenerator.GetCitationString(fact));
                            if (i + 1 < facts.Count)
                                lifeStory.Append(Environment.NewLine);
                        }
                    }
                }
                else
                {
                    var sharedFactSentenceFormatterBuilder = new SharedFactSentenceFormatterBuilder(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name], _reportOptions.ItemsToIncludeOptions.CitationsInclude, PersonTokenContext.Relative, _reportOptions.RootPerson, _citationGenerator);
                    var director = new GenealogyReportSentenceDirector(sharedFactSentenceFormatterBuilder);
                    director.ConstructSentenceFormatter();

                    var sentenceFormatter = (DescendantFactSentenceFormatInfo)director.Formatter;
                    sentenceFormatter.PlaceFormat = _placeFormat;
                    sentenceFormatter.ShowPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;

                    // The count is read once before the loop. The context depends on the index, so
                    // only the fact at index 0 is anchored, even if its sentence turns out to be
                    // empty.
                    for (int i = 0, factSoFar = facts.Count; i < factSoFar; i++)
                    {
                        if (CancelReportGeneration) break;

                        IFact fact = facts[i];
                        sentenceFormatter.PersonTokenContext = i == 0 ? PersonTokenContext.Anchor : PersonTokenContext.Relative;

                        // The sentence root is the primary person when there is one, otherwise the
                        // secondary. If both are missing, the root stays as it was set when the
                        // formatter was built.
                        if (relationship.Primary != null)
                            sentenceFormatter.RootPerson = relationship.Primary;
                        else if (relationship.Secondary != null)
                            sentenceFormatter.RootPerson = relationship.Secondary;

                        if (!string.IsNullOrEmpty(fact.ToString(fact.Type.SentenceFormat, sentenceFormatter)))
                        {
                            if (_includeSources) _citationGenerator.AddCitationsForFact(fact);

                            lifeStory.Append(fact.ToString(fact.Type.SentenceFormat, sentenceFormatter) + " ");
                        }
                    }
                }
            }

            return lifeStory.ToString();
        }

        /// <summary>
        /// Joins the formatted names of the primary and secondary persons with the localized "and".
        /// For only one partner just that name is returned, and for neither an empty string.
        /// </summary>
        private string FormatRelationship(IRelationship relationship)
        {
            string fullName = string.Empty;
            if (relationship.Primary != null)
            {
                fullName = ReportUtils.FormatPersonName(relationship.Primary, _includedItemLookup[FactTypeID.Name]);
            }
            if (relationship.Secondary != null)
            {
                // The separator is added only when a primary name has already been written, so a
                // lone secondary gets no leading "and".
                if (fullName.Length != 0)
                    fullName = fullName + " " + GlobalStrings.AndString + " ";
                fullName = fullName + ReportUtils.FormatPersonName(relationship.Secondary, _includedItemLookup[FactTypeID.Name]);
            }

            return fullName;
        }

        /// <summary>
        /// Removes a fact only when it is both vital and shared and its ID matches the
        /// relationship's preferred fact of the same type. All other facts stay, including
        /// preferred facts that are not shared.
        /// </summary>
        private static void RemovePreferredVitalFacts(IRelationship relationship, IList<IFact> facts)
        {
            var factsToRemove = new List<IFact>();

            foreach (IFact fact in facts)
            {
                if (!(ReportUtils.FactTypeIsVital(fact.Type) && FTM.Shared.Utils.IsSharedFact(fact))) continue;

                // GetPreferred may return null for a type with no preferred fact, and the null
                // check then keeps the fact.
                var isPreferredFact = relationship.Facts.GetPreferred(fact.Type.ID);
                if (isPreferredFact != null && fact.ID == isPreferredFact.ID)
                {
                    factsToRemove.Add(fact);
                }
            }

            foreach (var fact in factsToRemove)
            {
                facts.Remove(fact);
            }
        }

        /// <summary>
        /// Joins the two parents' names the same way FormatRelationship does, then puts them into a
        /// sentence chosen by the child count.
        /// </summary>
        protected string GeneratePreliminaryInfo(IPerson parentNodeOne, IPerson parentNodeTwo, int childCount)
        {
            string fullName = ReportUtils.FormatPersonName(parentNodeOne, _includedItemLookup[FactTypeID.Name]);
            if (parentNodeTwo != null)
            {
                if (!string.IsNullOrEmpty(fullName)) fullName = fullName + " " + GlobalStrings.AndString + " ";
                fullName = fullName + ReportUtils.FormatPersonName(parentNodeTwo, _includedItemLookup[FactTypeID.Name]);
            }

            // A zero or negative count selects the no-children sentence, exactly 1 the singular
            // sentence, and anything higher, for example 3, the plural sentence.
            if (childCount <= 0)
                fullName = string.Format(BioSentences.Had_No_Children, fullName);
            else if (childCount == 1)
                fullName = string.Format(BioSentences.Had_Following_Child, fullName);
            else
                fullName = string.Format(BioSentences.Had_Following_Children, fullName);

            return fullName;
        }

        /// <summary>
        /// Writes the given pieces into the shared box in a fixed order: spouse story, spouse
        /// notes, relationship story, relationship notes, shared-fact notes. Empty pieces are
        /// skipped. Every non-empty piece after the first slot starts with a new line, even when
        /// the spouse story was empty.
        /// </summary>
        protected string BuildSpouseBio(string spouseStory, string spouseNotes, string relationshipStory, string relationshipNotes, string sharedFactNotes)
        {
            var richTextBox = GetRichTextBox();
            if (!string.IsNullOrEmpty(spouseStory))
                RTFUtils.AppendTextToRtb(richTextBox, spouseStory, _bodyTextFont, _bodyTextColor);

            if (!string.IsNullOrEmpty(spouseNotes))
            {
                RTFUtils.AppendNewLine(richTextBox);
                RTFUtils.AppendTextToRtb(richTextBox, spouseNotes, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(relationshipStory))
            {
                RTFUtils.AppendNewLine(richTextBox);
                RTFUtils.AppendTextToRtb(richTextBox, relationshipStory, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(relationshipNotes))
            {
                RTFUtils.AppendNewLine(richTextBox);
                RTFUtils.AppendTextToRtb(richTextBox, relationshipNotes, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(sharedFactNotes))
            {
                RTFUtils.AppendNewLine(richTextBox);
                RTFUtils.AppendTextToRtb(richTextBox, sharedFactNotes, _bodyTextFont, _bodyTextColor);
            }

            string output = string.Empty;

            if (!string.IsNullOrEmpty(richTextBox.Text))
            {
                output = richTextBox.Rtf;

                // Citation tags are converted to superscript before the alignment is applied and
                // the last paragraph tag is removed. The tags only appear when sources are
                // included, so the conversion is skipped otherwise.
                if (_includeSources)
                    output = FormatFootnotes(output);

                TextOptions bodyTextOptions;

                _reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out bodyTextOptions);
                // The body text's alignment option is written over whatever alignment the RTF
                // carries.
                output = RTFUtils.ReplaceTextAlignment(output, bodyTextOptions.TextAlignment);
                output = RTFUtils.RemoveLastParagraphTag(output);
            }
            return output;
        }

        /// <summary>
        /// Returns at most one sentence ending in ". ", or an empty string. A marriage fact with an
        /// enumerated date type gives the Never_Married wording. A non-spouse relationship with a
        /// fact gives a formatted relationship sentence. A spouse with no fact gives a plain
        /// marriage or relationship sentence. Any other case returns an empty string.
        /// </summary>
        protected string FormatNonstandardMarriageFact(IPerson person, IPerson spouse, int spouseNo, IRelationship relationship, IFact marriageFact, string spouseName)
        {
            Sex personSex = person.Sex;
            string formattedMarriageFact = string.Empty;

            if (FTM.Shared.Utils.FactHasSupportedDateTypeEnumeration(marriageFact))
            {
                if (_includeSources) _citationGenerator.AddCitationsForFact(marriageFact);

                if (spouse != null)
                {
                    // Male and Unknown share the male wording and Female gets the female wording.
                    // Any other Sex value leaves the text empty, so no sentence is returned.
                    switch (personSex)
                    {
                        case Sex.Male:
                        case Sex.Unknown:
                            formattedMarriageFact = string.Format(BioSentences.Bio_Male_Never_Married_Spouse, spouseName);
                            break;
                        case Sex.Female:
                            formattedMarriageFact = string.Format(BioSentences.Bio_Female_Never_Married_Spouse, spouseName);
                            break;
                    }
                }
                else
                {
                    switch (personSex)
                    {
                        case Sex.Male:
                        case Sex.Unknown:
                            formattedMarriageFact = BioSentences.Bio_Male_Never_Married;
                            break;
                        case Sex.Female:
                            formattedMarriageFact = BioSentences.Bio_Female_Never_Married;
                            break;
                    }
                }

                if (_includeSources) formattedMarriageFact = formattedMarriageFact + _citationGenerator.GetCitationString(marriageFact);
            }
            else if (spouse != null && marriageFact != null && relationship.Nature != RelationshipNature.Spouse)
            {
                // The citation is added before the fact is formatted, and the marker is appended
                // after the spouse number is inserted.
                if (_includeSources) _citationGenerator.AddCitationsForFact(marriageFact);
                var bioFormatInfo = new BioSentenceFormatInfo();
                if (_reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName) bioFormatInfo.PlaceFormat = "DN";
                bioFormatInfo.FormatPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;

                string formatString;
                if (personSex == Sex.Male || personSex == Sex.Unknown)
                    formatString = BioSentences.Bio_NonmarriageRelationship_Male_D;
                else
                    formatString = BioSentences.Bio_NonmarriageRelationship_Female_D;
                // The spouse name is put into the resource sentence first. The result is then used
                // as the fact's format string, so the fact's own tokens are filled in by
                // bioFormatInfo.
                formattedMarriageFact = marriageFact.ToString(string.Format(formatString, spouseName), bioFormatInfo);
                // -1 means no spouse number should be shown. Any other value is inserted before
                // the first name tag that IncludeSpouseNumber finds.
                if (-1 != spouseNo) formattedMarriageFact = IncludeSpouseNumber(formattedMarriageFact, spouseNo);
                if (_includeSources)
                    formattedMarriageFact = formattedMarriageFact + _citationGenerator.GetCitationString(marriageFact);
            }
            else if (spouse != null && marriageFact == null)
            {
                // The spouse nature gives the marriage sentence and any other nature gives the
                // nonmarriage one. Here the default branch covers Female and every other Sex
                // value.
                String bioSentence;
                if (relationship.Nature == RelationshipNature.Spouse)
                {
                    switch (personSex)
                    {
                        case Sex.Male:
                        case Sex.Unknown:
                            bioSentence = BioSentences.Bio_MarriageMale;
                            break;
                        default:
                            bioSentence = BioSentences.Bio_MarriageFemale;
                            break;
                    }
                }
                else
                {
                    switch (personSex)
                    {
                        case Sex.Male:
                        case Sex.Unknown:
                            bioSentence = BioSentences.Bio_NonmarriageRelationship_Male;
                            break;
                        default:
                            bioSentence = BioSentences.Bio_NonmarriageRelationship_Female;
                            break;
                    }
                }

                formattedMarriageFact = string.Format(bioSentence, spouseName);

                // When enabled, the spouse's parentage text is appended directly after the
                // sentence, before the spouse number is inserted.
                if (_reportOptions.IncludeParentChildRelationType)
                {
                    var parentageGenerator = new ParentageStringGenerator(new NameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]), true);
                    formattedMarriageFact += parentageGenerator.GetParentage(spouse);
                }

                if (-1 != spouseNo) formattedMarriageFact = IncludeSpouseNumber(formattedMarriageFact, spouseNo);
            }

            // The trailing ". " is added only to non-empty text, so callers can join results
            // without getting stray punctuation.
            if (formattedMarriageFact.Length > 0)
            {
                formattedMarriageFact += ". ";
            }

            return formattedMarriageFact;
        }

        /// <summary>
        /// Looks for four name-opening tags in a fixed priority order and uses only the first one
        /// present. Every occurrence of that tag is replaced. With spouseNo 2 and text containing
        /// "&lt;RgNmLft&gt;", each such tag becomes "(2) &lt;RgNmLft&gt;". Text with none of the
        /// tags is returned unchanged.
        /// </summary>
        private string IncludeSpouseNumber(string formattedFact, int spouseNo)
        {
            string replacement = string.Empty;
            if (formattedFact.Contains("<RgNmSmCpsLft>")) replacement = "<RgNmSmCpsLft>";
            else if (formattedFact.Contains("<BldNmSmCpsLft>")) replacement = "<BldNmSmCpsLft>";
            else if (formattedFact.Contains("<RgNmLft>")) replacement = "<RgNmLft>";
            else if (formattedFact.Contains("<BldNmLft>")) replacement = "<BldNmLft>";

            if (!string.IsNullOrEmpty(replacement))
            {
                string replacementValue = string.Format("({0}) {1}", spouseNo, replacement);
                formattedFact = formattedFact.Replace(replacement, replacementValue);
            }
            return formattedFact;
        }

        /// <summary>
        /// Comparer used when the user's specified order is on. The list passed in is kept as a
        /// reference, so it must be a copy taken before sorting. Otherwise the indices would shift
        /// while List.Sort moves items.
        /// </summary>
        protected class LifeStoryFactComparer : IComparer<IFact>
        {
            private readonly FactDateComparer factDateComparer;
            private readonly List<IFact> originalLifeStoryFactList;
            public LifeStoryFactComparer(List<IFact> lifeStoryFactList)
            {
                this.factDateComparer = new FactDateComparer();
                originalLifeStoryFactList = lifeStoryFactList;
            }
            /// <summary>
            /// Null arguments compare as equal (0).
            /// </summary>
            public int Compare(IFact x, IFact y)
            {
                var toReturn = 0;
                // Facts of the same type are ordered by date. On a date tie between different
                // facts whose owner is a fact container, the owner's preferred fact sorts first.
                // The x check is made before the y check.
                if (x != null && y != null && x.Type.ID == y.Type.ID)
                {
                    toReturn = factDateComparer.Compare(x, y);
                    if (toReturn == 0 && x.ID != y.ID && x is IOwned)
                    {
                        var person = (x as IOwned).Owner as IFactContainer;
                        if (person != null)
                        {
                            if (FTM.Shared.Utils.FactIsPreferred(person, x))
                            {
                                toReturn = -1;
                            }
                            else if (FTM.Shared.Utils.FactIsPreferred(person, y))
                            {
                                toReturn = 1;
                            }
                            else
                            {
                                toReturn = 0;
                            }
                        }
                    }
                }
                else if (x != null && y != null && x.Type.ID != y.Type.ID)
                {
                    // Facts of different types keep the relative order they had in the original
                    // list. IndexOf makes each comparison a linear search of that list.
                    var xIndex = originalLifeStoryFactList.IndexOf(x);
                    var yIndex = originalLifeStoryFactList.IndexOf(y);

                    if (xIndex < yIndex)
                    {
                        toReturn = -1;
                    }
                    else if (xIndex > yIndex)
                    {
                        toReturn = 1;
                    }
                    else
                    {
                        toReturn = 0; // shouldn't
                    }
                }
                return toReturn;
            }
        }
    }
}
