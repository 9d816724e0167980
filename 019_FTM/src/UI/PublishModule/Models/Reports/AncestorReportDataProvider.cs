/*
 * Builds the data for an ancestor report, one list of AncestorReportData per generation, from an
 * ancestor graph rooted at the report's root person. GenerateData walks the graph's generations in
 * order and sends each distinct node to GenerateDataForNode. The root node and children outside
 * the direct line get a complete entry: a summary, life story, notes, spouse biographies and
 * photo. Summary text is assembled as plain sentences, turned into RTF, then put through
 * FormatNames and FormatFootnotes. Every step adds to the shared citation generator, and loops
 * stop early once CancelReportGeneration is set.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Formatters;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Fonts;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using PersonTokenContext = FTM.Shared.PersonFormatUtilities.PersonTokenContext;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.UI.PublishModule.Models.Reports
{
    public partial class AncestorReportDataProvider : GenealogyReportDataProvider, IReportBindable
    {
        #region Fields

        /// <summary>
        /// Built once in the constructor from the root person and generation count. GetNode and
        /// RootNode look up Ahnentafel numbers and generations on it throughout the report.
        /// </summary>
        private readonly AncestorDirectedGraph _reportDataGraph;
        /// <summary>
        /// Keyed by 1-based generation number, mapped to the entries for that generation.
        /// GenerateData clears and refills it on every run.
        /// </summary>
        private readonly Dictionary<int, IList<AncestorReportData>> _reportDataDictionary;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the live dictionary rather than a copy, so a later GenerateData call changes
        /// what earlier callers hold.
        /// </summary>
        public Dictionary<int, IList<AncestorReportData>> ReportDataByGeneration
        {
            get { return _reportDataDictionary; }
        }

        /// <summary>
        /// The binding source is the provider itself, so bound views read ReportDataByGeneration
        /// and the other members directly.
        /// </summary>
        public object DataSource
        {
            get { return this; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Only the graph and an empty result dictionary are set up here. No report data exists
        /// until GenerateData is called.
        /// </summary>
        public AncestorReportDataProvider(AncestorReportOptions reportOptions, IDataService dataService)
            : base(reportOptions, dataService)
        {
            _reportDataGraph = new AncestorDirectedGraph(reportOptions.RootPerson, reportOptions.Generations);
            _reportDataDictionary = new Dictionary<int, IList<AncestorReportData>>();
        }
        #endregion

        #region Data Construction

        #region Main
        /// <summary>
        /// Graph generations are 0-based, but result keys are 1-based: graph generation 0 (the
        /// root) is stored under key 1. A generation with no nodes, or whose entries were all
        /// skipped, gets no key at all. On cancellation, the generations built so far are kept,
        /// along with a partly built current generation if it has any entries.
        /// </summary>
        public void GenerateData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Citations build up across every person in the run. Clearing them first keeps
            // footnotes from an earlier run out of this one.
            _citationGenerator.ClearCitations();
            _reportDataDictionary.Clear();
            Dictionary<int, IList<PRDirectedGraph<AncestorPerson>.GraphNode>> ancestorsByGeneration = _reportDataGraph.GetAncestorsGroupedByGeneration();

            // The loop runs i = 0 to Generations - 1. For example, Generations = 3 reads graph
            // generations 0, 1 and 2 and can produce keys 1, 2 and 3.
            for (int i = 0; i < _reportOptions.Generations; i++)
            {
                if (CancelReportGeneration)
                {
                    break;
                }

                if (ancestorsByGeneration.ContainsKey(i))
                {
                    IList<PRDirectedGraph<AncestorPerson>.GraphNode> people = ancestorsByGeneration[i];
                    IList<AncestorReportData> generationData = new List<AncestorReportData>(people.Count);
                    // A person can appear more than once in the same generation, for example
                    // through related ancestors. The set keyed on node.Value.Key makes sure each
                    // person gets one entry per generation.
                    HashSet<int> nodeIdsProcessed = new HashSet<int>();
                    foreach (PRDirectedGraph<AncestorPerson>.GraphNode node in people)
                    {
                        if (CancelReportGeneration)
                        {
                            break;
                        }

                        if (nodeIdsProcessed.Contains(node.Value.Key))
                        {
                            continue;
                        }

                        AncestorReportData data = GenerateDataForNode(node);
                        generationData.Add(data);
                        nodeIdsProcessed.Add(node.Value.Key);
                    }

                    // The generation is stored only when it has at least one entry, so a consumer
                    // can't rely on keys being contiguous.
                    if (generationData.Count > 0)
                    {
                        _reportDataDictionary.Add(i + 1, generationData);
                    }
                }
            }
        }

        /// <summary>
        /// When incPhoto is true, the person's thumbnail is used if one exists. Otherwise a
        /// silhouette matching Sex is used when silhouettes are on (unknown or other values get the
        /// unknown silhouette). When neither applies, IncludePhoto is reset to false so the layout
        /// drops the photo slot. When incPhoto is false, Photo is left as it was.
        /// </summary>
        private static void AddPhotoData(GenealogyReportData reportData, IPerson person, bool incPhoto, bool useSilhouette, Size photoSize, ImagePosition photoPos)
        {
            reportData.IncludePhoto = incPhoto;
            reportData.UsePhotoSilhouette = useSilhouette;
            reportData.PhotoSize = photoSize;
            reportData.PhotoPosition = photoPos;

            if (reportData.IncludePhoto)
            {
                if (person.Photo != null && person.Photo.Thumbnail != null)
                {
                    reportData.Photo = person.Photo.Thumbnail;
                }
                else if (reportData.UsePhotoSilhouette)
                {
                    switch (person.Sex)
                    {
                        case Sex.Male:
                            reportData.Photo = GlobalResources.silhouette_male;
                            break;
                        case Sex.Female:
                            reportData.Photo = GlobalResources.silhouette_female;
                            break;
                        default:
                            reportData.Photo = GlobalResources.silhouette_unknown;
                            break;
                    }
                }
                else
                {
                    // This reached only when photos are wanted but there is neither a thumbnail
                    // nor a silhouette option.
                    reportData.IncludePhoto = false;
                    reportData.Photo = null;
                }
            }
        }

        #region Node Data
        /// <summary>
        /// Keys are compared with the graph's root node. Only the root person gets the complete bio
        /// path here, with isForChild false. Every other ancestor goes through
        /// GenerateDataForAncestor.
        /// </summary>
        private AncestorReportData GenerateDataForNode(PRDirectedGraph<AncestorPerson>.GraphNode node)
        {
            return _reportDataGraph.RootNode.Value.Key != node.Value.Key ? GenerateDataForAncestor(node) : GenerateCompleteDataForPerson(node.Value.Person, false);
        }

        /// <summary>
        /// There are two modes. With a spouse list, one ParentChildInfo is built per spouse, using
        /// the couple's relationship. With a null list and a node that has graph children, one is
        /// built per sorted relationship of the person. A non-null but empty spouse list, or a null
        /// list with no graph children, gives an empty result.
        /// </summary>
        private IList<ParentChildInfo> GenerateParentChildrenInformation(PRDirectedGraph<AncestorPerson>.GraphNode person, IList<PRDirectedGraph<AncestorPerson>.GraphNode> spouses)
        {
            List<ParentChildInfo> parentChildInformation = new List<ParentChildInfo>();

            if (spouses != null)
            {
                foreach (PRDirectedGraph<AncestorPerson>.GraphNode spouse in spouses)
                {
                    if (CancelReportGeneration)
                    {
                        break;
                    }

                    IRelationship relationship = SpouseUtil.FindRelationshipBetweenCouple(person.Value.Person, spouse.Value.Person);
                    // This defaults to an empty list so GeneratePreliminaryInfo gets a count of 0
                    // when the couple has no recorded relationship.
                    IList<IChild> children = new List<IChild>();
                    if (relationship != null)
                    {
                        children = relationship.GetChildren(true);
                    }

                    ParentChildInfo info = new ParentChildInfo
                                           {
                                               ParentsPreliminaryInfo = GeneratePreliminaryInfo(person.Value.Person, spouse.Value.Person, children.Count)
                                           };

                    // Without a relationship there are no person ids and ChildrenInfo is left
                    // unset. Only the preliminary parents' text is filled in.
                    if (relationship != null)
                    {
                        if (relationship.Primary != null)
                        {
                            info.AddPersonId(relationship.Primary);
                        }
                        if (relationship.Secondary != null)
                        {
                            info.AddPersonId(relationship.Secondary);
                        }
                        info.ChildrenInfo = GenerateChildrenInfo(children);
                    }
                    
                    parentChildInformation.Add(info);
                }
            }
            else if (person.Children.Count > 0)
            {
                // The cast to FtmPerson is needed for GetSortedRelationships, so this branch
                // requires the graph person to be an FtmPerson.
                foreach (IRelationship relationship in ((FtmPerson)person.Value.Person).GetSortedRelationships())
                {
                    if (CancelReportGeneration)
                    {
                        break;
                    }

                    IList<IChild> children = relationship.GetChildren(true);
                    ParentChildInfo info = new ParentChildInfo
                                           {
                                               ParentsPreliminaryInfo = GeneratePreliminaryInfo(relationship.Primary, relationship.Secondary, children.Count)
                                           };
                    if (relationship.Primary != null)
                    {
                        info.AddPersonId(relationship.Primary);
                    }
                    if (relationship.Secondary != null)
                    {
                        info.AddPersonId(relationship.Secondary);
                    }
                    info.ChildrenInfo = GenerateChildrenInfo(children);

                    parentChildInformation.Add(info);
                }
            }

            return parentChildInformation;
        }

        /// <summary>
        /// Children that are themselves numbered ancestors in the graph get only a short summary
        /// and their Ahnentafel number, since their full entry appears in their own generation. All
        /// other children get a complete entry built as a child.
        /// </summary>
        private List<GenealogyReportData> GenerateChildrenInfo(IList<IChild> children)
        {
            List<GenealogyReportData> childrenInfo = new List<GenealogyReportData>(children.Count);
            // Birth order counts children in the order GetChildren returns them, starting at 1. A
            // child skipped by cancellation stops numbering, because the loop breaks.
            int birthOrderNumber = 1;
            foreach (IChild child in children)
            {
                if (CancelReportGeneration)
                {
                    break;
                }

                AncestorReportData data = new AncestorReportData();
                PRDirectedGraph<AncestorPerson>.GraphNode node = _reportDataGraph.GetNode((int)child.Person.ID);
                // An Ahnentafel number of -1 marks a node that is in the graph but not on a
                // numbered line. Such a child, like one missing from the graph, takes the
                // complete-data path.
                if (node != null && node.Value.AhnentafelNumber != -1)
                {
                    string summary = GetSummaryForPersonAndAllSpouses(child.Person, ReportUtils.FormatPersonName(child.Person, _includedItemLookup[FactTypeID.Name]), data, false, true);
                    summary = FormatNames(summary);
                    // Unlike BuildBio, this short path always applies FormatFootnotes, whether or
                    // not sources are included.
                    summary = FormatFootnotes(summary);
                    data.Bio = summary;
                    data.AhnentafelNumber = node.Value.AhnentafelNumber + ".";
                    AddPhotoData(data, node.Value.Person, _reportOptions.IncludeChildPhoto, 
                                 _reportOptions.UseChildPhotoSilhouette, _reportOptions.ChildPhotoSize, _reportOptions.ChildPhotoPosition);
                }
                else
                {
                    // The complete path builds its own AncestorReportData, replacing the empty one
                    // made above. It also fills SpouseBios and uses the child photo options.
                    data = GenerateCompleteDataForPerson(child.Person, true);
                }
                // The value from RomanNumerals.FromInteger is lowercased and given a trailing
                // period, so a result of "III" becomes "iii.".
                data.BirthOrderNumber = RomanNumerals.FromInteger(birthOrderNumber).ToLower() + ".";
                childrenInfo.Add(data);
                birthOrderNumber++;
            }

            return childrenInfo;
        }

        #region Bio Generation
        /// <summary>
        /// The text is built in three parts, joined with single spaces: an opening (the birth
        /// sentence, or the name plus parentage), a death sentence, and then, for each sorted
        /// relationship, the marriage, spouse birth and spouse death sentences. Each spouse is
        /// recorded on reportData. The result is RTF in the body font and color, with bold-name
        /// markers still in it for FormatNames to process.
        /// </summary>
        private string GetSummaryForPersonAndAllSpouses(IPerson person, string personName, AncestorReportData reportData, bool boldSpouseName, bool isForChild)
        {
            string beginningLife;

            var birthFact = person.Facts.GetPreferred(FactTypeID.Birth);

            // This builder starts with the FullName token context. It is switched to FormalName
            // before the death and spouse sentences, so later sentences use the formal form while
            // the first mention uses the full name.
            IndividualFactSentenceFormatterBuilder sentenceFormatterBuilder = 
                new IndividualFactSentenceFormatterBuilder(_includedItemLookup[FactTypeID.Name], _citationGenerator,
                                                           ReportUtils.Privatize, PersonTokenContext.FullName, _includeSources);
            GenealogyReportSentenceDirector sentenceDirector = new GenealogyReportSentenceDirector(sentenceFormatterBuilder);

            var nameFact = person.Facts.GetPreferred(FactTypeID.Name);
            if (_includeSources)
            {
                _citationGenerator.AddCitationsForFact(nameFact);
            }

            // A birth sentence needs a date or a place. A birth fact with neither falls through to
            // the name-only opening below, as if there were no fact.
            if (birthFact != null && (birthFact.Date != null || birthFact.Place != null))
            {
                // A private birth fact is shown only when _showPrivateFacts is set. A hidden
                // private birth gives the name-only opening, even though the fact exists.
                if (!birthFact.IsPrivate || (birthFact.IsPrivate && _showPrivateFacts))
                {
                    if (_includeSources)
                    {
                        _citationGenerator.AddCitationsForFact(birthFact);
                    }

                    sentenceDirector = new GenealogyReportSentenceDirector(new AncestorNameAndBirthSentenceFormatterBuilder(
                        person, _includedItemLookup[FactTypeID.Name], _includeSources, 
                        _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts, _citationGenerator, 
                        ReportUtils.Privatize, _reportOptions.IncludeParentChildRelationType, isForChild));

                    sentenceDirector.ConstructSentenceFormatter();
                    sentenceDirector.Formatter.PlaceFormat = _placeFormat;
                    sentenceDirector.Formatter.ShowPrivateFacts =
                        _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;
                    beginningLife = birthFact.ToString(birthFact.Type.SentenceFormat, sentenceDirector.Formatter);
                    // This removes the comma left before a period when a trailing part of the
                    // sentence is empty. For example, "born in Leeds,." becomes "born in Leeds.".
                    beginningLife = beginningLife.Replace(",.", ".");
                }
                else
                {
                    // Children get a plain name and everyone else a bold name, matching the bold
                    // main entry name in the report.
                    NameStringGenerator nameStringGenerator = isForChild
                                                                   ? new NameStringGenerator(ReportUtils.Privatize,
                                                                                             _includedItemLookup[
                                                                                                FactTypeID.Name])
                                                                   : new BoldTextNameStringGenerator(
                                                                         ReportUtils.Privatize,
                                                                         _includedItemLookup[FactTypeID.Name]);

                    beginningLife = nameStringGenerator.GetFormattedPersonName(person);

                    // Taken together, the three branches give every non-child parentage with the
                    // relation-type flag off (false is passed either way). Children get parentage,
                    // with relation types, only when IncludeParentChildRelationType is on.
                    // Otherwise they get none.
                    if (!isForChild && !_reportOptions.IncludeParentChildRelationType)
                    {
                        ParentageStringGenerator parentageStringGenerator =
                            new ParentageStringGenerator(new NameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]),
                                                         _reportOptions.IncludeParentChildRelationType);

                        beginningLife += parentageStringGenerator.GetParentage(person);
                    }
                    else if (!isForChild)
                    {
                        ParentageStringGenerator parentageStringGenerator =
                            new ParentageStringGenerator(new NameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]),
                                                         false);

                        beginningLife += parentageStringGenerator.GetParentage(person);
                    }
                    else if (_reportOptions.IncludeParentChildRelationType)
                    {
                        ParentageStringGenerator parentageStringGenerator =
                            new ParentageStringGenerator(new NameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]),
                                                         _reportOptions.IncludeParentChildRelationType);

                        beginningLife += parentageStringGenerator.GetParentage(person);
                    }

                    // The citation string is appended under CitationsInclude, while
                    // AddCitationsForFact above is gated by _includeSources. These are two
                    // separate options.
                    if (_reportOptions.ItemsToIncludeOptions.CitationsInclude)
                    {
                        beginningLife += _citationGenerator.GetCitationString((ICitationContainer)nameFact);
                    }
                    // The period and space close the opening sentence. The replacement removes a
                    // comma that would otherwise sit before this period.
                    beginningLife += ". ";
                    beginningLife = beginningLife.Replace(",.", ".");
                }
            }
            else 
            {
                // This is the same name-plus-parentage opening as the private-birth case above,
                // used when there is no birth fact or it has no date or place.
                NameStringGenerator nameStringGenerator;
                if (isForChild)
                {
                    nameStringGenerator = new NameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]);
                }
                else
                {
                    nameStringGenerator = new BoldTextNameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]);
                }
                beginningLife = nameStringGenerator.GetFormattedPersonName(person);

                if (!isForChild && !_reportOptions.IncludeParentChildRelationType)
                {
                    ParentageStringGenerator parentageStringGenerator =
                        new ParentageStringGenerator(new NameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]), 
                                                     _reportOptions.IncludeParentChildRelationType);

                    beginningLife += parentageStringGenerator.GetParentage(person);
                }
                else if (!isForChild)
                {
                    ParentageStringGenerator parentageStringGenerator =
                            new ParentageStringGenerator(new NameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]),
                                                         false);

                    beginningLife += parentageStringGenerator.GetParentage(person);
                }
                else if (_reportOptions.IncludeParentChildRelationType)
                {
                    ParentageStringGenerator parentageStringGenerator =
                        new ParentageStringGenerator(new NameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]),
                                                     _reportOptions.IncludeParentChildRelationType);

                    beginningLife += parentageStringGenerator.GetParentage(person);
                }

                if (_reportOptions.ItemsToIncludeOptions.CitationsInclude)
                {
                    beginningLife += _citationGenerator.GetCitationString((ICitationContainer)nameFact);
                }
                beginningLife += ". ";
                beginningLife = beginningLife.Replace(",.", ".");
            }

            //endOfLife
            string endOfLife = string.Empty;
            // A death sentence appears only for a visible preferred death fact. A private one
            // needs _showPrivateFacts, and when none is shown endOfLife stays empty.
            var deathPlaceFact = person.Facts.GetPreferred(FactTypeID.Death);
            if (deathPlaceFact != null && !deathPlaceFact.IsPrivate || (deathPlaceFact != null && deathPlaceFact.IsPrivate && _showPrivateFacts))
            {
                if (_includeSources)
                {
                    _citationGenerator.AddCitationsForFact(deathPlaceFact);
                }

                // This change on the shared builder also carries into the relationship sentences
                // below, which rebuild the director from the same builder.
                sentenceFormatterBuilder.TokenContext = PersonTokenContext.FormalName;
                sentenceDirector = new GenealogyReportSentenceDirector(sentenceFormatterBuilder);
                sentenceDirector.ConstructSentenceFormatter();
                sentenceDirector.Formatter.PlaceFormat = _placeFormat;
                sentenceDirector.Formatter.ShowPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;
                endOfLife = deathPlaceFact.ToString(deathPlaceFact.Type.SentenceFormat, sentenceDirector.Formatter);
                endOfLife = endOfLife.Replace(",.", ".");
            }

            // The cast to FtmPerson is needed for GetSortedRelationships. The sorted order sets
            // the order of the marriage sentences in the summary.
            IList<IRelationship> personRelationships = ((FtmPerson)person).GetSortedRelationships();

            StringBuilder relationshipSentences = new StringBuilder();
            // The director is rebuilt here even if the death branch was skipped, so all spouse
            // sentences share one FormalName formatter.
            sentenceFormatterBuilder.TokenContext = PersonTokenContext.FormalName;
            sentenceDirector.FormatterBuilder = sentenceFormatterBuilder;
            sentenceDirector.ConstructSentenceFormatter();
            sentenceDirector.Formatter.PlaceFormat = _placeFormat;
            sentenceDirector.Formatter.ShowPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;
            foreach (IRelationship relationship in personRelationships)
            {
                if (CancelReportGeneration)
                {
                    break;
                }

                // A relationship may have no spouse. Its marriage sentence is still attempted, but
                // the spouse birth and death sentences and the id are skipped.
                IPerson spouse = ReportUtils.GetSpouse(person, relationship);
                string marriageFact = FormatMarriageFactForCouple(person, spouse, boldSpouseName, relationship);
                if (!string.IsNullOrEmpty(marriageFact))
                {
                    relationshipSentences.Append(marriageFact + " ");
                }

                // The spouse id is recorded on reportData so the entry knows which people its text
                // mentions, beyond the subject.
                if (spouse != null)
                {
                    reportData.AddPersonId(spouse);
                    string spouseSentence = string.Empty;
                    IFact spouseLifeEvent = spouse.Facts.GetPreferred(FactTypeID.Birth);
                    if (spouseLifeEvent != null && !spouseLifeEvent.IsPrivate || (spouseLifeEvent != null && spouseLifeEvent.IsPrivate && _showPrivateFacts))
                    {
                        if (_includeSources)
                        {
                            _citationGenerator.AddCitationsForFact(spouseLifeEvent);
                        }
                        spouseSentence =  spouseLifeEvent.ToString(spouseLifeEvent.Type.SentenceFormat, sentenceDirector.Formatter);
                    }
                    if (!string.IsNullOrEmpty(spouseSentence))
                    {
                        relationshipSentences.Append(spouseSentence + " ");
                    }

                    string spouseEndsLife = string.Empty;
                    var spousedeathFact = spouse.Facts.GetPreferred(FactTypeID.Death);
                    if (spousedeathFact != null && !spousedeathFact.IsPrivate || (spousedeathFact != null && spousedeathFact.IsPrivate && _showPrivateFacts))
                    {
                        if (_includeSources)
                        {
                            _citationGenerator.AddCitationsForFact(spousedeathFact);
                        }
                        spouseEndsLife = spousedeathFact.ToString(spousedeathFact.Type.SentenceFormat, sentenceDirector.Formatter);
                    }
                    if (!string.IsNullOrEmpty(spouseEndsLife))
                    {
                        relationshipSentences.Append(spouseEndsLife + " ");
                    }
                }
            }

            // The plain person name is used as a starting value only when the opening is empty.
            // That can happen when the birth sentence formatter returns an empty string.
            StringBuilder allSummary = new StringBuilder(beginningLife.Length > 0 ? string.Empty : personName);

            if (!string.IsNullOrEmpty(beginningLife))
            {
                allSummary.Append(beginningLife);
            }
            if (!string.IsNullOrEmpty(endOfLife))
            {
                if (allSummary.Length > 0)
                {
                    allSummary.Append(" ");
                }
                allSummary.Append(endOfLife);
            }
            if (!string.IsNullOrEmpty(relationshipSentences.ToString()))
            {
                if (allSummary.Length > 0)
                {
                    allSummary.Append(" ");
                }
                allSummary.Append(relationshipSentences.ToString());
            }

            // The plain text is turned into RTF in the body font and color. Later steps work on
            // RichTextBox content, not on raw strings.
            return RTFUtils.GetRtfFromText(allSummary.ToString(), _bodyTextFont, _bodyTextColor);
        }

        /// <summary>
        /// Unlike BuildBio, each later section gets a new line before it even when nothing precedes
        /// it, so a missing summary leaves a leading blank line. An empty result gives an empty
        /// string, not RTF.
        /// </summary>
        private string BuildCombinedBio(string summary, string fatherLifeStory, string fatherNotes, string motherLifeStory, string motherNotes,
            string relationshipLifeStory, string relationshipNotes, string sharedFactNotes)
        {
            RichTextBox rtb = GetRichTextBox();
            if (!string.IsNullOrEmpty(summary))
            {
                RTFUtils.AppendTextToRtb(rtb, summary, _bodyTextFont, _bodyTextColor);
            }

            // This follows the fixed section order: father story and notes, mother story and
            // notes, then the relationship's story, notes and shared fact notes.
            if (!string.IsNullOrEmpty(fatherLifeStory))
            {
                RTFUtils.AppendNewLine(rtb);
                RTFUtils.AppendTextToRtb(rtb, fatherLifeStory, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(fatherNotes))
            {
                RTFUtils.AppendNewLine(rtb);
                RTFUtils.AppendTextToRtb(rtb, fatherNotes, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(motherLifeStory))
            {
                RTFUtils.AppendNewLine(rtb);
                RTFUtils.AppendTextToRtb(rtb, motherLifeStory, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(motherNotes))
            {
                RTFUtils.AppendNewLine(rtb);
                RTFUtils.AppendTextToRtb(rtb, motherNotes, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(relationshipLifeStory))
            {
                RTFUtils.AppendNewLine(rtb);
                RTFUtils.AppendTextToRtb(rtb, relationshipLifeStory, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(relationshipNotes))
            {
                RTFUtils.AppendNewLine(rtb);
                RTFUtils.AppendTextToRtb(rtb, relationshipNotes, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(sharedFactNotes))
            {
                RTFUtils.AppendNewLine(rtb);
                RTFUtils.AppendTextToRtb(rtb, sharedFactNotes, _bodyTextFont, _bodyTextColor);
            }

            // Post-processing happens only when the box has visible text. The RTF then gets bold
            // names, footnotes when sources are on, body alignment, and has its final paragraph
            // tag removed.
            string result = string.Empty;
            if (!string.IsNullOrEmpty(rtb.Text))
            {
                result = rtb.Rtf;
                result = FormatNames(result);

                if (_includeSources)
                {
                    result = FormatFootnotes(result);
                }

                TextOptions textOptions;
                // The body text key holds the body text alignment. TryGetValue leaves textOptions
                // null when the key is missing, and the next line would then throw.
                _reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
                result = RTFUtils.ReplaceTextAlignment(result, textOptions.TextAlignment);
                result = RTFUtils.RemoveLastParagraphTag(result);
            }
            return result;
        }

        /// <summary>
        /// Sections are summary, life story, notes and spouse bios, in that order. A new line is
        /// added only between sections that already have text before them, so no blank line comes
        /// first.
        /// </summary>
        private string BuildBio(string summary, string lifeStory, string notes, string spouseBios)
        {
            RichTextBox rtb = GetRichTextBox();
            if (!string.IsNullOrEmpty(summary))
            {
                RTFUtils.AppendTextToRtb(rtb, summary, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(lifeStory))
            {
                // Checking rtb.Text, not the argument, means a new line goes in only after earlier
                // content that actually exists.
                if (!string.IsNullOrEmpty(rtb.Text))
                {
                    RTFUtils.AppendNewLine(rtb);
                }
                RTFUtils.AppendTextToRtb(rtb, lifeStory, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(notes))
            {
                if (!string.IsNullOrEmpty(rtb.Text))
                {
                    RTFUtils.AppendNewLine(rtb);
                }
                RTFUtils.AppendTextToRtb(rtb, notes, _bodyTextFont, _bodyTextColor);
            }

            if (!string.IsNullOrEmpty(spouseBios))
            {
                if (!string.IsNullOrEmpty(rtb.Text))
                {
                    RTFUtils.AppendNewLine(rtb);
                }
                RTFUtils.AppendTextToRtb(rtb, spouseBios, _bodyTextFont, _bodyTextColor);
            }

            string result = string.Empty;
            // This test uses rtb.Rtf, where BuildCombinedBio tests rtb.Text. The post-processing
            // steps are the same.
            if (!string.IsNullOrEmpty(rtb.Rtf))
            {
                result = rtb.Rtf;
                result = FormatNames(result);
                if (_includeSources)
                {
                    result = FormatFootnotes(result);
                }

                TextOptions textOptions;
                _reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
                result = RTFUtils.ReplaceTextAlignment(result, textOptions.TextAlignment);
                result = RTFUtils.RemoveLastParagraphTag(result);
            }
            return result;
        }

        /// <summary>
        /// Name spans are marked in the text with &lt;BldNmLft&gt; and &lt;/BldNmRt&gt;. Each span,
        /// markers included, is made bold in the body font, and the markers are then deleted from
        /// the RTF. For example, "wife of &lt;BldNmLft&gt;Ann&lt;/BldNmRt&gt;" becomes "wife of
        /// Ann" with "Ann" in bold.
        /// </summary>
        private string FormatNames(string rtfIn)
        {
            RichTextBox rtb = GetRichTextBox();
            rtb.Rtf = rtfIn;
            TextOptions textOptions;
            _reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);

            // This keeps the body font's existing style flags and adds bold, so an italic body
            // font gives bold italic names.
            Font boldFont = FontFactory.CreateFont(_bodyTextFont, _bodyTextFont.Style | FontStyle.Bold);

            // lastCloser is where the next search starts. It moves forward to each close marker so
            // every span is handled once.
            int lastCloser = 0;
            bool done = false;
            while (!done)
            {
                int startTagStart = rtb.Text.IndexOf("<BldNmLft>", lastCloser);
                if (startTagStart != -1)
                {
                    int closeTagStart = rtb.Text.IndexOf("</BldNmRt>", startTagStart);
                    // The selection covers from the start marker to the end of the close marker.
                    // Markers stay in place during the loop so these Text indices stay valid.
                    rtb.Select(startTagStart, (closeTagStart - startTagStart) + "</BldNmRt>".Length);
                    rtb.SelectionFont = boldFont;
                    lastCloser = closeTagStart;
                }
                else
                {
                    done = true;
                }
            }

            // Markers are removed only after all spans are bolded. Removing them earlier would
            // shift the indices of the spans still to be found.
            return rtb.Rtf.Replace("<BldNmLft>", string.Empty).Replace("</BldNmRt>", string.Empty);
        }

        /// <summary>
        /// Builds a short plain-text summary: the birth sentence or bold name, the death sentence,
        /// and optionally the marriage sentence with the spouse in bold, joined with single spaces.
        /// When marriage text is included, the spouse's parents are recorded on reportData, not the
        /// spouse.
        /// </summary>
        private string BuildSimpleSummary(IPerson person, IPerson spouse, bool includeMarriageInformation, AncestorReportData reportData)
        {
            StringBuilder sb = new StringBuilder();
            GenealogyReportSentenceDirector sentenceDirector = new GenealogyReportSentenceDirector(new AncestorNameAndBirthSentenceFormatterBuilder(
                person, _includedItemLookup[FactTypeID.Name], _includeSources, _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts, _citationGenerator, 
                ReportUtils.Privatize, _reportOptions.IncludeParentChildRelationType, false));

            sentenceDirector.ConstructSentenceFormatter();
            var nameFact = person.Facts.GetPreferred(FactTypeID.Name);
            if (_includeSources)
            {
                _citationGenerator.AddCitationsForFact(nameFact);
            }
            // The cast assumes AncestorNameAndBirthSentenceFormatterBuilder produces an
            // AncestorFactSentenceFormatInfo. Settings are made on this cast reference, which is
            // the birth formatter.
            AncestorFactSentenceFormatInfo formatInfo = (AncestorFactSentenceFormatInfo)sentenceDirector.Formatter;
            formatInfo.PlaceFormat = _placeFormat;
            formatInfo.ShowPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;

            string nonDeathSummary;
            var birthFact = person.Facts.GetPreferred(FactTypeID.Birth);
            // As in the full summary, a birth sentence needs a date or place, and a private birth
            // needs _showPrivateFacts. Otherwise the bold name is used.
            if (birthFact != null && (birthFact.Date != null || birthFact.Place != null) && 
                (!birthFact.IsPrivate || (birthFact.IsPrivate && _showPrivateFacts)))
            {
                if (_includeSources)
                {
                    _citationGenerator.AddCitationsForFact(birthFact);
                }
                nonDeathSummary = birthFact.ToString(birthFact.Type.SentenceFormat, formatInfo);
            }
            else
            {
                // Here the name citation depends on _includeSources. The full summary's fallback
                // uses CitationsInclude instead.
                nonDeathSummary = new BoldTextNameStringGenerator(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name])
                    .GetFormattedPersonName(person) + 
                    (_includeSources ? _citationGenerator.GetCitationString((ICitationContainer)nameFact) : string.Empty) + ". ";
            }

            string deathSummary = string.Empty;
            var deathFact = person.Facts.GetPreferred(FactTypeID.Death);
            if (deathFact != null && (!deathFact.IsPrivate || (deathFact.IsPrivate && _showPrivateFacts)))
            {
                if (_includeSources)
                {
                    _citationGenerator.AddCitationsForFact(deathFact);
                }
                
                // The director is reused with a new builder that uses FormalName, so the death
                // sentence refers to the person formally after the first full-name mention.
                sentenceDirector.FormatterBuilder = new IndividualFactSentenceFormatterBuilder(_includedItemLookup[FactTypeID.Name], 
                    _citationGenerator,
                    ReportUtils.Privatize, PersonTokenContext.FormalName, _reportOptions.ItemsToIncludeOptions.CitationsInclude);
                sentenceDirector.ConstructSentenceFormatter();
                sentenceDirector.Formatter.PlaceFormat = _placeFormat;
                sentenceDirector.Formatter.ShowPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;
                deathSummary = deathFact.ToString(deathFact.Type.SentenceFormat, sentenceDirector.Formatter);
            }

            string marriageInformation = string.Empty;
            // The spouse's parents are recorded only when spouse is non-null. Null Father or
            // Mother values are passed on as they are.
            if (includeMarriageInformation)
            {
                marriageInformation = FormatMarriageFactForCouple(person, spouse, true);
                if (spouse != null)
                {
                    reportData.AddPersonId(spouse.Father);
                    reportData.AddPersonId(spouse.Mother);
                }
            }

            // Only non-empty parts are joined, so there are no doubled or leading spaces when the
            // birth or death text is empty.
            if (nonDeathSummary.Length > 0)
            {
                sb.Append(nonDeathSummary);
            }
            if (deathSummary.Length > 0)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(deathSummary);
            }
            if (marriageInformation.Length > 0)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(marriageInformation);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Facts with an ordinary date go through the marriage sentence formatter. Missing facts
        /// and keyword dates (the supported date type enumeration, e.g. never married) go through
        /// FormatNonstandardMarriageFact, with an empty name when there is no spouse.
        /// </summary>
        private string FormatMarriageFactForCouple(IPerson person, IPerson spouse, bool putSpouseInBoldText, IRelationship relationshipIn = null)
        {
            string marriageFormat;

            // A passed relationship wins. Otherwise the couple's relationship is looked up. Facts
            // is then read from it without a null check, so a relationship must exist.
            IRelationship relationship = relationshipIn ?? SpouseUtil.FindRelationshipBetweenCouple(person, spouse);
            var marriageFact = relationship.Facts.GetPreferred(FactTypeID.Marriage);

            // Only a present marriage fact whose date isn't one of the supported keyword
            // enumerations goes through the full sentence formatter.
            if (!Utils.FactHasSupportedDateTypeEnumeration(marriageFact) && marriageFact != null)
            {
                if (_includeSources)
                {
                    _citationGenerator.AddCitationsForFact(marriageFact);
                }
                GenealogyReportSentenceDirector sentenceDirector =
                    new GenealogyReportSentenceDirector(new AncestorMarriageFactSentenceFormatterBuilder(person, _includeSources, 
                        _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts , _citationGenerator, putSpouseInBoldText,
                        ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name], _reportOptions.IncludeParentChildRelationType));

                sentenceDirector.ConstructSentenceFormatter();
                sentenceDirector.Formatter.PlaceFormat = _placeFormat;
                sentenceDirector.Formatter.ShowPrivateFacts = _reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts;
                marriageFormat = marriageFact.ToString(marriageFact.Type.SentenceFormat, sentenceDirector.Formatter);
            }
            else
            {
                NameStringGeneratorFactory nameStringGeneratorFactory = new NameStringGeneratorFactory(ReportUtils.Privatize, _includedItemLookup[FactTypeID.Name]);
                // The spouse name is bold or plain to match putSpouseInBoldText. The subject's own
                // name is not formatted here.
                NameStringGeneratorFactory.NameStringType nameStringType = putSpouseInBoldText ? NameStringGeneratorFactory.NameStringType.BoldName : NameStringGeneratorFactory.NameStringType.Name;
                NameStringGenerator spouseNameGenerator = nameStringGeneratorFactory.GetNameStringGeneratorForNameType(nameStringType);

                marriageFormat = FormatNonstandardMarriageFact(person, spouse, -1, relationship, marriageFact, spouse == null ? string.Empty : spouseNameGenerator.GetFormattedPersonName(spouse));
            }
            return marriageFormat;
        }

        /// <summary>
        /// Returns the first node that has a real Ahnentafel number (not -1), in list order. It
        /// returns null for an empty list or when no node is numbered.
        /// </summary>
        private static IPerson FindAncestorOfRoot(IList<PRDirectedGraph<AncestorPerson>.GraphNode> people)
        {
            IPerson ancestor = null;
            foreach (PRDirectedGraph<AncestorPerson>.GraphNode node in people)
            {
                if (node.Value.AhnentafelNumber != -1)
                {
                    ancestor = node.Value.Person;
                    break;
                }
            }
            return ancestor;
        }

        /// <summary>
        /// isForChild chooses child or main photo options and plain or bold opening name. Spouse
        /// names are bold only when isForChild is false. Ahnentafel and generation numbers are set
        /// only when the person is a graph node.
        /// </summary>
        private AncestorReportData GenerateCompleteDataForPerson(IPerson person, bool isForChild)
        {
            AncestorReportData reportData = new AncestorReportData();
            string summary = GetSummaryForPersonAndAllSpouses(person, ReportUtils.FormatPersonName(person, _includedItemLookup[FactTypeID.Name]), reportData, !isForChild, isForChild);
            // The generation is stored 1-based to match the dictionary keys: a node at graph
            // generation 2 gets GenerationNumber 3.
            PRDirectedGraph<AncestorPerson>.GraphNode node = _reportDataGraph.GetNode((int)person.ID);
            if (node != null)
            {
                reportData.AhnentafelNumber = node.Value.AhnentafelNumber + ".";
                reportData.GenerationNumber = node.Generation + 1;
            }

            // One fact list, filtered by the include options, feeds both the life story and the
            // notes, so both cover the same facts.
            var facts = ReportUtils.GetFactListForFactContainer(person, _reportOptions.ItemsToIncludeOptions, _dataService, null);
            string lifeStory = GenerateLifeStory(person, facts);
            string notes = string.Empty;
            if (_reportOptions.ItemsToIncludeOptions.NotesInclude)
            {
                notes = GenerateNotes(person, facts);
            }
            // Spouse bios are kept separately on reportData and are also merged into the end of
            // the main bio through ConcatenateSpouseBios.
            reportData.SpouseBios = GenerateSpouseBiosForAllSpouses(person);
            reportData.Bio = BuildBio(summary, lifeStory, notes, ConcatenateSpouseBios(reportData.SpouseBios));
            // Each photo setting is picked from the child or main options by the same isForChild
            // flag.
            AddPhotoData(reportData, person, isForChild ? _reportOptions.IncludeChildPhoto : _reportOptions.IncludePhoto, 
                         isForChild ? _reportOptions.UseChildPhotoSilhouette : _reportOptions.UsePhotoSilhouette, isForChild ? _reportOptions.ChildPhotoSize : _reportOptions.PhotoSize, isForChild ? _reportOptions.ChildPhotoPosition : _reportOptions.PhotoPosition);
            // The subject's own id is added last, after the spouse ids collected while the summary
            // was built.
            reportData.AddPersonId(person);
            return reportData;
        }
        #endregion
        #endregion

        #region Spouse Data
        #region Spouse Biography
        /// <summary>
        /// One AncestorSpouseBioData is made per sorted relationship, including relationships with
        /// no spouse. In that case only the relationship story and notes can be filled. A null
        /// person gives an empty list.
        /// </summary>
        private IList<AncestorSpouseBioData> GenerateSpouseBiosForAllSpouses(IPerson person)
        {
            List<AncestorSpouseBioData> spouseBios = new List<AncestorSpouseBioData>();

            if (person != null)
            {
                IList<IRelationship> personRelationships = ((FtmPerson)person).GetSortedRelationships();
                foreach (IRelationship relationship in personRelationships)
                {
                    if (CancelReportGeneration)
                    {
                        break;
                    }

                    AncestorSpouseBioData bioData = new AncestorSpouseBioData();
                    
                    IPerson spouse = SpouseUtil.GetSpouse(person, relationship);
                    string spouseLifeStory = string.Empty;
                    string spouseNotes = string.Empty;
                    IList<IFact> spouseFacts;

                    // The spouse's life story and notes are built from the spouse's own filtered
                    // facts, and the notes only when the notes option is on.
                    if (spouse != null)
                    {
                        spouseFacts = ReportUtils.GetFactListForFactContainer(spouse, _reportOptions.ItemsToIncludeOptions, _dataService, null);
                        spouseLifeStory = GenerateLifeStory(spouse, spouseFacts);

                        spouseNotes = string.Empty;
                        if (_reportOptions.ItemsToIncludeOptions.NotesInclude)
                        {
                            spouseNotes = GenerateNotes(spouse, spouseFacts);
                        }
                    }

                    // The variable is reused for the relationship's facts: passing a null person
                    // with a relationship asks for the couple's facts, not an individual's.
                    spouseFacts = ReportUtils.GetFactListForFactContainer(null, _reportOptions.ItemsToIncludeOptions, _dataService, relationship);

                    string spouseRelationshipLifeStory = string.Empty;
                    string spouseRelationshipNotes = string.Empty;
                    string spouseSharedNotes = string.Empty;
                    // Shared fact notes are given both the relationship and the spouse, which may
                    // be null here.
                    if (relationship != null)
                    {
                        spouseRelationshipLifeStory = GenerateLifeStoryForRelationship(relationship, spouseFacts);
                        spouseRelationshipNotes = GenerateRelationshipNotes(relationship);
                        spouseSharedNotes = GenerateSharedFactNotes(relationship, spouse);
                    }

                    // All five sections go into one bio string per spouse, which
                    // ConcatenateSpouseBios later joins together.
                    bioData.SpouseBios = BuildSpouseBio(spouseLifeStory, spouseNotes, spouseRelationshipLifeStory, spouseRelationshipNotes, spouseSharedNotes);
                    bioData.AddPersonId(spouse);
                    spouseBios.Add(bioData);
                }
            }
            return spouseBios;
        }

        /// <summary>
        /// Joins the non-empty spouse bios into one RTF string, with a new line before each,
        /// including the first. A null Rtf becomes an empty string. The temporary box is disposed
        /// when done.
        /// </summary>
        private static string ConcatenateSpouseBios(IList<AncestorSpouseBioData> spouseBios)
        {
            string combinedBio;
            
            using (RichTextBox rtb = new RichTextBox())
            {
                foreach (AncestorSpouseBioData bio in spouseBios)
                {
                    if (!string.IsNullOrEmpty(bio.SpouseBios))
                    {
                        // AppendTextToRtb2 is called without a font or color, so the spouse text
                        // keeps whatever formatting it already has.
                        RTFUtils.AppendNewLine(rtb);
                        RTFUtils.AppendTextToRtb2(rtb, bio.SpouseBios);
                    }
                }

                combinedBio = rtb.Rtf ?? string.Empty;
            }

            return combinedBio;
        }
        #endregion
        #endregion
        #endregion
        #endregion

        public void SetupSavedElements()
        {
        }
    }
}
