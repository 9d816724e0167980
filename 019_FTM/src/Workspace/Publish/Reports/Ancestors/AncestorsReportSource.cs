/*
 * Turns the root person's ancestor graph into an ordered list of item prototypes for the ancestors
 * report. BuildGraph walks the generations from the root outward. For each generation it adds a
 * header, then a main entry per ancestor, followed by relationship blocks and child entries for
 * couples. Those prototypes later render through the AncestorsContentsBuilder created here.
 */
using FTM.BaseWPF;
using FTM.Data;
using FTM.Reports;
using FTM.Charting.Shared.Containers.Graphs;
using System.Windows;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using System.Collections.Generic;

namespace FTM.Workspace.Publish.Reports.Ancestors
{
  public class AncestorsReportSource : GenealogySource<AncestorsReportContext, AncestorsContentsBuilder>
  {
    /// <summary>
    /// Graph of the current build; null when no root person is set, and read by
    /// GenerateChildrenInfo to find children who are ancestors.
    /// </summary>
    AncestorDirectedGraph _graph;
    public AncestorsReportSource(AncestorsReportContext ctx, IDataService ds) : base(ctx, ds)
    {
    }

    protected override void BuildGraph(System.Threading.CancellationToken token)
    {
      // Without a root person the build stops before any content builder or prototype is made.
      if (Context.RootPerson == null)
      {
        _graph = null;
        return;
      }
      _graph = new AncestorDirectedGraph(Context.RootPerson, Context.NumGenerations);
      // The content builder shares this graph, the data service, the source's citation generator
      // and the context.
      ContentBuilder = new AncestorsContentsBuilder(_graph, DataService, Citations, Context);

      var ancestorsByGeneration = _graph.GetAncestorsGroupedByGeneration();
      // Generations with no ancestors are skipped, so a header appears only for generations that
      // have at least one entry; generations at or past NumGenerations are never visited.
      for (int gen = 0; gen < Context.NumGenerations; gen++)
      {
        IList<PRDirectedGraph<AncestorPerson>.GraphNode> nodes;
        if (!ancestorsByGeneration.TryGetValue(gen, out nodes)) continue;

        AddTableHeader(gen.ToString(), "GenealogyHeaderItem");
        foreach (var node in nodes)
        {
          token.ThrowIfCancellationRequested();
          ItemPrototypes.Add(new RootItemPrototype(node));
          // A couple's children are listed once, after the father (or after a parent without a spouse in the graph).
          if (node.Value.AhnentafelNumber % 2 == 0 || node.Spouses.Count == 0)
            GenerateParentChildrenInformation(node, gen);
        }
      }
    }
    
    /// <summary>
    /// With spouses in the graph, adds one relationship block per spouse, counting children from
    /// the couple's relationship or zero when none is found; with no relationship, no child entries
    /// follow. Without spouses but with children in the graph, every sorted relationship of the
    /// person gets a block and its children. A person with neither adds nothing.
    /// </summary>
    private void GenerateParentChildrenInformation(PRDirectedGraph<AncestorPerson>.GraphNode node, int gen)
    {
      // if this person has spouses, make a group per-spouse.       
      var spouses = node.Spouses;
      if (spouses != null && spouses.Count > 0)
      {
        
        foreach (var snode in spouses)
        {
          var rel = SpouseUtil.FindRelationshipBetweenCouple(node.Value.Person, snode.Value.Person);
          IList<IChild> childrenToRender = new List<IChild>();
          if (rel != null)
          {
            childrenToRender = rel.GetChildren(true);
          }
          ItemPrototypes.Add(
            new RelationshipBlockPrototype(node.Value.Person, rel, false, childrenToRender.Count, gen));
          if(rel != null)
            GenerateChildrenInfo(childrenToRender, gen);
        }
      }
      else if (node.Children.Count > 0)
      {
          // Render children of this person, even if there are no spouses.
        foreach(var rel in ((FtmPerson)node.Value.Person).GetSortedRelationships())
        {
          IList<IChild> childrenToRender = rel.GetChildren(true);   
          ItemPrototypes.Add(
             new RelationshipBlockPrototype(node.Value.Person, rel, false, childrenToRender.Count, gen));
          GenerateChildrenInfo(childrenToRender, gen);

        }
        
      }
    }

    private void GenerateChildrenInfo(IList<IChild> children, int gen)
    {
      // Birth index starts at 1 and counts every child in the list, so the third child gets 3
      // whichever kind of entry it becomes.
      int ch = 1;
      foreach (var child in children)
      {
        var cnode = _graph.GetNode((int)child.Person.ID);
        // A child found in the graph with an Ahnentafel number becomes a node-backed entry; any
        // other child becomes a person-backed entry.
        if (cnode != null && cnode.Value.AhnentafelNumber != -1)
        {
          // Render only the node if its in the ancestors. 
          ItemPrototypes.Add(new ChildPrototype(cnode, ch, ch == 1, gen));
        }
        else
        {
          ItemPrototypes.Add(new ChildPrototype(child.Person, ch, ch == 1, gen));            
        }
        ch++;
      }
    }
  }
}
