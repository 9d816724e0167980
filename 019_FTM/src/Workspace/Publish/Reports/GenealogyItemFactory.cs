/*
 * Describes report items ahead of time so they can be turned into real items later, once an index
 * and a contents builder are known. A prototype records what to show and whether it closes its
 * block. CreateItem then renders that content through the builder. The relationship prototype
 * fills a paragraph with the builder's relationship text. It wraps that paragraph in a
 * RelationshipChildrenItem, or produces nothing when the paragraph stays empty.
 */
using FTM.Reports;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Data;
using FTM.Data.NextDB;
using TaldaTor.Shared;
using System.Linq.Expressions;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports
{
    public abstract class GenealogyItemPrototype
    {
        /// <summary>
        /// Passed to the created item, where it becomes DisplaySeparator, so set it before calling
        /// CreateItem.
        /// </summary>
        public bool IsLastItemInBlock { get; set; }

        /// <summary>
        /// idx becomes the item's id; the result may be null when there is nothing to show.
        /// </summary>
        internal abstract ReportDataItem CreateItem(int idx, GenealogyContentsBuilder builder);
    }

    class RelationshipBlockPrototype : GenealogyItemPrototype
    {
        private IPerson Person { get; }
        private IRelationship Relationship { get; }
        private bool _withSpouseInfo;
        private int ChildrenCount { get; }
        private int GenIndex { get; }

        internal RelationshipBlockPrototype(IPerson person, IRelationship rel, bool withSpouseInfo, int childrnCount, int genIndex)
        {
            Person = person;
            Relationship = rel;
            ChildrenCount = childrnCount;
            GenIndex = genIndex;
            _withSpouseInfo = withSpouseInfo;
        }

        internal override ReportDataItem CreateItem(int idx, GenealogyContentsBuilder builder)
        {
            var content = new ReportInlinesProcessor();
            content.StartParagraph(PersonFormatUtilities.ParagraphSpacing.Normal);

            // The builder writes the person, relationship, optional spouse details and children
            // count into the open paragraph.
            builder?.GenerateRelationshipInfo(content, Person, Relationship, _withSpouseInfo, ChildrenCount);
            // An empty paragraph yields null instead of an item with a blank header, so callers
            // must skip null results.
            if (content.IsEmpty)
                return null;
            return new RelationshipChildrenItem(content, GenIndex, IsLastItemInBlock, idx, builder.Context as GenealogyReportContext);
        }
    }
}
