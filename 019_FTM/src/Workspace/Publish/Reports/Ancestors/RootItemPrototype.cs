/*
 * Prototype for one ancestor's main entry, built from a graph node. CreateItem writes the person's
 * complete data as a parent through the AncestorsContentsBuilder. It wraps that text in a
 * GenealogyMainItem labelled with the Ahnentafel number.
 */
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Containers.Graphs;

namespace FTM.Workspace.Publish.Reports.Ancestors
{
  internal class RootItemPrototype : GenealogyItemPrototype
  {
    #region Properties

    private PRDirectedGraph<AncestorPerson>.GraphNode Node { get; }

    #endregion
    internal RootItemPrototype(PRDirectedGraph<AncestorPerson>.GraphNode node)
    {
      Node = node;
    }

    internal override ReportDataItem CreateItem(int idx, GenealogyContentsBuilder builder)
    {
      var ab = builder as AncestorsContentsBuilder;
      var proc = new ReportInlinesProcessor();

      // Both branches end in GenerateCompleteDataForPerson with the Parent flag; the root takes
      // the direct call.
      if (Node.Generation == 0)
      {
        ab.GenerateCompleteDataForPerson(proc, Node.Value.Person, GenealogyContentsBuilder.PersonFlags.Parent);
      }
      else
      {
        ab.GenerateDataForAncestor(proc, Node);
      }

      var photo = builder.GetPersonPhoto(Node.Value.Person, false);

      // Generation is passed negated, so generation 2 becomes -2.
      return new GenealogyMainItem(Node.Value.AhnentafelNumber.ToString(), proc, photo, -Node.Generation, 
        IsLastItemInBlock, idx, builder.Context as GenealogyReportContext);
    }
  }
}
