/*
 * Turns one child node of the descendant graph into a report item. The builder writes the child's
 * body text into an inline collection, flagged as a child and, if set, as the first child. The
 * context's numbering system picks a birth-order label and may mark the descendant number, which
 * DescendantDirectedGraph.EvaluateDescendantNumbers has already stored on the node.
 */
using System;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Reports.Utils;
using TaldaTor.Shared;
using GraphNode = FTM.Charting.Shared.Containers.Graphs.PRDirectedGraph<FTM.Charting.Shared.Models.DescendantPerson>.GraphNode;

namespace FTM.Workspace.Publish.Reports.Descendants
{
    /// ------------------------------------------------------
    internal class ChildPrototype : GenealogyItemPrototype
    {
        GraphNode Node { get; }
        int BirthIdx { get; }
        int GenIndex { get; }
        bool _isFirstChild;

        /// ------------------------------------------------------
        internal ChildPrototype(GraphNode childNode, int birthIdx, bool isFirstChild, int genIndex)
        {
            Node = childNode;
            BirthIdx = birthIdx;
            _isFirstChild = isFirstChild;
            GenIndex = genIndex;
        }

        //--------------------------------------------------------------
        internal override ReportDataItem CreateItem(int idx, GenealogyContentsBuilder builder)
        {
            ReportInlinesProcessor inlines = new ReportInlinesProcessor();
            var personType = GenealogyContentsBuilder.PersonFlags.Child;
            // Flags are combined bitwise, so a first child is written with both Child and
            // FirstChild set.
            if (_isFirstChild) personType |= GenealogyContentsBuilder.PersonFlags.FirstChild;
            (builder as DescendantStringsBuilder)?.GenerateBody(inlines, Node, personType);

            string itemNumeringStr = string.Empty;
            string descendantNumber = Node.Value.DescendantNumber;
            // If the context is not a DescendantsContext the switch value is null and falls to
            // default, leaving the label empty.
            switch ((builder.Context as DescendantsContext)?.NumberingSystem)
            {
                case DescendantNumberingSystem.Average:
                case DescendantNumberingSystem.HenryBased:
                    itemNumeringStr = string.Empty;
                    break;
                case DescendantNumberingSystem.RegisterBased:
                    // Birth index becomes a lowercase Roman numeral, e.g. BirthIdx 3 gives "iii".
                    itemNumeringStr = RomanNumerals.FromInteger(BirthIdx).ToLower();
                    break;
                case DescendantNumberingSystem.GroupSheet:
                    itemNumeringStr = RomanNumerals.FromInteger(BirthIdx).ToLower();
                    // In group sheets a child who has children of their own and a number is
                    // prefixed with a plus, e.g. "12" becomes "+12"; childless children keep the
                    // plain number.
                    if (Node.GetChildren().Count > 0 && !string.IsNullOrEmpty(descendantNumber))
                    {
                        descendantNumber = "+" + descendantNumber;
                    }
                    break;
                default:
                    break;
            }

            var photo = builder.GetPersonPhoto(Node.Value.Person, true);
            var item = new GenealogyChildItem(descendantNumber, itemNumeringStr,
                inlines, photo, GenIndex, IsLastItemInBlock, idx, builder.Context as GenealogyReportContext);
            return item;
        }
    } // end of class ChildPrototype
}
