/*
 * Turns one descendant graph node into a main report entry. The builder writes the person's body
 * text flagged as a parent, and the item carries the node's stored descendant number, photo,
 * generation and position in the block.
 */
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TaldaTor.Shared;
using FTM.Reports.Utils;
using FTM.Reports;
using GraphNode = FTM.Charting.Shared.Containers.Graphs.PRDirectedGraph<FTM.Charting.Shared.Models.DescendantPerson>.GraphNode;

namespace FTM.Workspace.Publish.Reports.Descendants
{
    //--------------------------------------------------------------
    internal class RootItemPrototype : GenealogyItemPrototype
    {
        GraphNode Node { get; }
        internal RootItemPrototype(GraphNode node) { Node = node; }


        //--------------------------------------------------------------
        internal override ReportDataItem CreateItem(int idx, GenealogyContentsBuilder builder)
        {
            ReportInlinesProcessor inlines = new ReportInlinesProcessor();
            (builder as DescendantStringsBuilder)?.GenerateBody(inlines,
                Node, GenealogyContentsBuilder.PersonFlags.Parent);

            GenericImageInfo photo =
                builder.GetPersonPhoto(Node.Value.Person, false);

            // The descendant number is used as stored on the node, with no group-sheet "+" prefix
            // or birth-order label as child items add.
            var item = new GenealogyMainItem(Node.Value.DescendantNumber,
                inlines, photo, Node.Generation, IsLastItemInBlock, idx, builder.Context as GenealogyReportContext);
            return item;
        }
    } // end of class RootItemPrototype
}
