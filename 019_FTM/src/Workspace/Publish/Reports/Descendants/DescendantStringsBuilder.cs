/*
 * Writes the narrative text of the descendant report for each person, using a
 * `DescendantDirectedGraph`. The constructor builds the generation-number helper on the graph and
 * then the paternal-line generator on that helper, and installs them in the sentence format.
 * `GenerateBody` writes the birth and death summary, then each relationship's marriage with the
 * spouse's birth and death, then the life story and optional notes. `GetFormatOptions` adjusts
 * fact phrasing by fact type and person flags. `AddSpouseRelationshipDataItemsForNode` appends a
 * relationship block and child prototypes for each relationship. Methods that need the graph throw
 * `InvalidOperationException` when it is null.
 */
#region Imports

using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Formatters;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Reports;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

#endregion



namespace FTM.Workspace.Publish.Reports.Descendants
{
    public class DescendantStringsBuilder : GenealogyContentsBuilder
    {
        DescendantDirectedGraph _graph;
        PaternalLineGenerator _paternalLineGenerator;
        AncestorGenerationNumberHelper _generationNumberHelper;

        /// <summary>
        /// Hides the base `Context` with a cast, which throws `InvalidCastException` if the base
        /// context is not a `DescendantsContext`.
        /// </summary>
        DescendantsContext Context => (DescendantsContext)base.Context;

        internal DescendantStringsBuilder(DescendantDirectedGraph graph, IDataService dataService, CitationStringGenerator citations, DescendantsContext context)
            : base(dataService, citations, context)
        {
            _graph = graph;
            // The helper must exist before the paternal-line generator, which takes it as an
            // argument.
            _generationNumberHelper = new AncestorGenerationNumberHelper(Context.AncestorGenerationType, _graph);
            _paternalLineGenerator = new PaternalLineGenerator(NameGenerator, _generationNumberHelper, _graph);

            // The short-place option selects the "DN" place format, otherwise "G".
            DescendantFactSentenceFormatInfo sentenceFormat = new DescendantFactSentenceFormatInfo
            {
                NameStringGenerator = NameGenerator,
                AncestorHelper = _generationNumberHelper,
                ParentageStringGenerator = ParentageStringGenerator,
                PaternalLineGenerator = _paternalLineGenerator,
                CitationStringGenerator = citations,
                PlaceFormat = Context.ItemsOptions.FactsUseShortPlaceName ? "DN" : "G"
            };

            SentenceFormatter = sentenceFormat;
        }

        public void GenerateBody(ReportInlinesProcessor proc, DescendantDirectedGraph.GraphNode node, GenealogyContentsBuilder.PersonFlags pf)
        {
            var person = node.Value.Person;
            this.GenerateGenealogicalSummary(proc, person, pf);
            // One fact list serves both the life story and the notes.
            IList<IFact> list = ReportUtils.GetFactListForFactContainer(person, Context.ItemsOptions, DataService, null);
            GenerateLifeStoryForContainer(proc, person, list);

            if (Context.ItemsOptions.NotesInclude) {
                GenerateNotes(proc, person, list);
            }
        }

        protected override FormatOptions GetFormatOptions(FactTypeID factId, GenealogyContentsBuilder.PersonFlags pf)
        {
            // Example: BIRT with `Parent` gains `AlwaysShowParents` and `BirthUseStillborn`. BIRT
            // with only `FirstChild` gains just `AlwaysShowParents`. DEAT gains
            // `ExcludeDeathParents`, and MARR also gains `OmitSpouses`. Any other fact type keeps
            // the base options.
            FormatOptions formatOptions = base.GetFormatOptions(factId, pf);
            if (factId == FactTypeID.BIRT)
            {
                if ((pf & GenealogyContentsBuilder.PersonFlags.Parent) != 0 || (pf & GenealogyContentsBuilder.PersonFlags.FirstChild) != 0)
                {
                    formatOptions = formatOptions | FormatOptions.AlwaysShowParents;
                }
            }
            if (factId == FactTypeID.BIRT && (pf & GenealogyContentsBuilder.PersonFlags.Parent) != 0)
            {
                formatOptions = formatOptions | FormatOptions.BirthUseStillborn;
            }
            if (factId == FactTypeID.DEAT)
            {
                formatOptions |= FormatOptions.ExcludeDeathParents;
            }
            if (factId == FactTypeID.MARR)
            {
                formatOptions |= FormatOptions.ExcludeDeathParents | FormatOptions.OmitSpouses;
            }
            return formatOptions;
        }

        internal void GenerateGenealogicalSummary(ReportInlinesProcessor proc, IPerson person, PersonFlags pf)
        {
            if (_graph == null)
            {
                // Without the graph, the generation numbers and paternal lines built on it cannot
                // be produced.
                throw new System.InvalidOperationException("Graph not initialized");
            }
            this.FillBirthDeathInfo(proc, person, pf, false);
            this.GetMarriageInfo(proc, person, pf);
        }

        void GetMarriageInfo(ReportInlinesProcessor proc, IPerson person, GenealogyContentsBuilder.PersonFlags pf)
        {
            int spouseNum = 0;
            var relList = ((FtmPerson)person).GetSortedRelationships();
            var formatOptions = GetFormatOptions(FactTypeID.MARR, pf);
            foreach (IRelationship relationship in relList)
            {
                var spouse = Utils.GetSpouse(person, relationship);
                // With several relationships, spouses are numbered 1, 2, 3 in sorted order,
                // counting those with no spouse. With a single relationship, -1 marks it
                // unnumbered.
                spouseNum = (1 < relList.Count) ? (spouseNum + 1) : -1;

                var marriageFact = relationship.Facts.GetPreferred(FactTypeID.MARR);
                // Facts with a supported date-type enumeration, and null marriage facts, go to the
                // nonstandard formatter. Other marriage facts become a normal sentence.
                if (!Utils.FactHasSupportedDateTypeEnumeration(marriageFact) && marriageFact != null)
                {
                    if (_includeSources)
                    {
                        Citations.AddCitationsForFact(marriageFact);
                    }

                    SentenceFromFact(proc, marriageFact, person, formatOptions);
                }
                else
                {
                    FormatNonstandardMarriageFact(proc, person, spouse, spouseNum, relationship,
                                                  marriageFact, true);
                }

                if (spouse != null)
                {
                    var birthFact = spouse.Facts.GetPreferred(FactTypeID.BIRT);

                    // Private facts appear only when private facts are shown. Citations are
                    // recorded before the sentence, and only when sources are included.
                    if (birthFact != null && (!birthFact.IsPrivate || birthFact.IsPrivate && _showPrivateFacts))
                    {
                        if (_includeSources)
                        {
                            Citations.AddCitationsForFact(birthFact);
                        }

                        // Spouse facts are phrased from the spouse with the marriage
                        // options, so they also omit parents and spouses.
                        SentenceFromFact(proc, birthFact, spouse, formatOptions);
                    }

                    // Same inclusion rules as for the spouse's birth.
                    var deathFact = spouse.Facts.GetPreferred(FactTypeID.DEAT);

                    if (deathFact != null && (!deathFact.IsPrivate || deathFact.IsPrivate && _showPrivateFacts))
                    {
                        if (_includeSources)
                        {
                            Citations.AddCitationsForFact(deathFact);
                        }

                        SentenceFromFact(proc, deathFact, spouse, formatOptions);
                    }
                }
            }
        }

        public void AddSpouseRelationshipDataItemsForNode(List<GenealogyItemPrototype> items, DescendantDirectedGraph.GraphNode node)
        {
            var currentPerson = node.Value.Person;

            var relList = ((FtmPerson)currentPerson).GetSortedRelationships();

            //Unmarried relationships show up more oddly than others, so we'll process separately and just not display their spouses
            var unmarriedRels = new List<IRelationship>();

            foreach (IRelationship marriageLink in relList)
            {
                // A relationship missing either partner counts as unmarried here, and these are
                // emitted before the spouse relationships.
                if (marriageLink.Primary == null || marriageLink.Secondary == null)
                {
                    unmarriedRels.Add(marriageLink);
                }
            }

            foreach (IRelationship rel in unmarriedRels)
            {
                AddParentInfoAndChildList(items, currentPerson, rel, node.Generation);
            }

            //Now do the regular married relationships
            foreach (DescendantDirectedGraph.GraphNode spouseNode in node.Spouses)
            {
                var person = spouseNode.Value.Person;
                //Since nodes include just one spouse per marriage, getting the relationship is unambiguous
                var rel = SpouseUtil.FindRelationshipBetweenCouple(node.Value.Person, person);

                AddParentInfoAndChildList(items, currentPerson, rel, node.Generation);
            }

            //Mark the last item of this block
            if (items.Count > 0)
            {
                // `items` is shared, so the flag goes on its current last element, whichever
                // relationship added it.
                items[items.Count - 1].IsLastItemInBlock = true;
            }
        }

        /// <summary>
        /// Returns true whenever the child list is non-empty, even if every child is later skipped
        /// for lacking a graph node. A null relationship adds nothing and returns false.
        /// </summary>
        bool AddParentInfoAndChildList(List<GenealogyItemPrototype> items, IPerson currentPerson, IRelationship relationship, int currentGen)
        {
            if (_graph == null)
            {
                throw new System.InvalidOperationException("Graph not initialized");
            }
            if (relationship == null)
            {
                return false;
            }

			// The graph's own child list is preferred. Otherwise the list comes from the
			// relationship itself.
			if(!_graph.TryGetChildren(relationship, out var childList))
			{
				childList = relationship.GetChildren(true).ToList();
			}

            // Graph nodes for each partner. A missing partner gives null.
            var int1 = (relationship.Primary == null) ? null : _graph.GetNode((int)relationship.Primary.ID);
            var int2 = (relationship.Secondary == null) ? null : _graph.GetNode((int)relationship.Secondary.ID);

            // The block records the full child count, including children skipped below.
            items.Add(new RelationshipBlockPrototype(currentPerson, relationship, true, childList.Count, currentGen));

            if (childList.Count > 0)
            {
                var childNumber = 0;

                foreach (var child in childList)
                {
                    var childNode = _graph.GetNode((int)child.Person.ID);
                    // Children absent from the graph are skipped and do not advance `childNumber`.
                    if (childNode == null)
                    {
                        continue;
                    }

                    childNumber++;
                    // Birth order is looked up through the primary partner, then the secondary. If
                    // both give -1, the position in this list is used: for example, the second
                    // shown child gets 2.
                    int childBirthOrderNumber = _graph.GetChildBirthOrderNumber(int1, childNode);
                    if (childBirthOrderNumber == -1)
                    {
                        childBirthOrderNumber = _graph.GetChildBirthOrderNumber(int2, childNode);
                    }

                    if (childBirthOrderNumber == -1)
                    {
                        childBirthOrderNumber = childNumber;
                    }

                    // Only the first child actually listed is flagged as first.
                    items.Add(new ChildPrototype(childNode, childBirthOrderNumber, childNumber == 1, currentGen));
                }

                return true;
            }

            return false;
        }
    }
}
