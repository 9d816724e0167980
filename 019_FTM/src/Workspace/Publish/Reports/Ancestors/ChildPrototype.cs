/*
 * Prototype for one child line under a couple's block in the ancestors report. It holds either a
 * graph node, for a child who is an ancestor, or a plain person. CreateItem writes that child's
 * text through the AncestorsContentsBuilder into a GenealogyChildItem.
 */
using FTM.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared;

namespace FTM.Workspace.Publish.Reports.Ancestors
{
  internal class ChildPrototype : GenealogyItemPrototype
  {
    private bool _isFirstChild;

    #region Properties

    private PRDirectedGraph<AncestorPerson>.GraphNode Node { get; }

    private IPerson Person { get; }

    private int BirthIdx { get; }

    private int GenIndex { get; }

    #endregion

    internal ChildPrototype(PRDirectedGraph<AncestorPerson>.GraphNode childNode, int birthIdx, 
      bool isFirstChild, int genIndex)
    {
      Node = childNode;
      BirthIdx = birthIdx;
      GenIndex = genIndex;
      _isFirstChild = isFirstChild;
    }

    internal ChildPrototype(IPerson person, int birthIdx, bool isFirstChild, int genIndex)
    {
      Person = person;
      BirthIdx = birthIdx;
      GenIndex = genIndex;
      _isFirstChild = isFirstChild;
    }

    internal override ReportDataItem CreateItem(int idx, GenealogyContentsBuilder builder)
    {
      var proc = new ReportInlinesProcessor();
      // Each constructor sets only one of Node and Person; this picks whichever is present.
      var person = Node?.Value?.Person ?? Person;

      var flags = GenealogyContentsBuilder.PersonFlags.Child;
      if (_isFirstChild)
      {
        flags = flags | GenealogyContentsBuilder.PersonFlags.FirstChild;
      }
      // A child who is an ancestor gets only the summary here, and any other child gets the
      // complete entry; the cast throws if the builder is not an AncestorsContentsBuilder.
      if (Node != null)
      {
        ((AncestorsContentsBuilder)builder).GetSummaryForPersonAndAllSpouses(proc, person, flags);
      }
      else
      {
        ((AncestorsContentsBuilder)builder).GenerateCompleteDataForPerson(proc, person, flags);
      }


      // Only ancestors carry an Ahnentafel label; other children get an empty label.
      string csn = Node == null ? string.Empty : Node.Value.AhnentafelNumber.ToString();    

      // Birth order as lower-case Roman numerals, for example 4 becomes iv.
      string bi = RomanNumerals.FromInteger(BirthIdx).ToLower();
      var photo = builder.GetPersonPhoto(person, true);

      return new GenealogyChildItem(csn, bi, proc, photo, GenIndex, IsLastItemInBlock, idx, builder.Context as GenealogyReportContext);
    }
  }
}
