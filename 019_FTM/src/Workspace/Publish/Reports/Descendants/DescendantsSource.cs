/*
 * Builds the descendants report content. From the context's root person and generation count it
 * builds a DescendantDirectedGraph, numbers its nodes, and creates the strings builder. Then,
 * generation by generation, it adds a header and, for each qualifying person, a main item followed
 * by spouse relationship items. Before pagination it re-numbers the graph if the numbering system
 * changed.
 */
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared;
using FTM.Reports.Utils;
using System.Collections;
using FTM.Reports;
using System.Threading;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using static FTM.Workspace.Publish.Reports.Descendants.DescendantStringsBuilder;
using FTM.Data;
using GraphNode = FTM.Charting.Shared.Containers.Graphs.PRDirectedGraph<FTM.Charting.Shared.Models.DescendantPerson>.GraphNode;

namespace FTM.Workspace.Publish.Reports.Descendants
{
	internal struct DescendantAuxResults
	{
		public IList<IRelationship> SortedRelationships { get; internal set; }
	}


	//--------------------------------------------------------------
	public class DescendantsSource : GenealogySource<DescendantsContext, DescendantStringsBuilder>
	{
		private DescendantDirectedGraph _graph;

		//--------------------------------------------------------------
		public DescendantsSource(DescendantsContext ctx, TaldaTor.Shared.Interfaces.IDataService dataService) : base(ctx, dataService) { }

		//--------------------------------------------------------------
		protected override void BuildGraph(CancellationToken token)
		{
			// With no root person there is no graph; PrepareForPagination then skips re-numbering
			// through the null check.
			if (Context.RootPerson == null)
			{
				_graph = null;
				return;
			}

			_graph = new DescendantDirectedGraph(Context.RootPerson, Context.NumGenerations, token);
			// Numbers must be set before any item prototype reads DescendantNumber from a node.
			_graph.EvaluateDescendantNumbers(base.Context.NumberingSystem);

			ContentBuilder = new DescendantStringsBuilder(_graph,
				base.DataService, base.Citations, Context);

			// Passing false keeps a person once per generation, but the same person may still
			// appear in several generations.
			var uniqueNodesByGeneration = _graph.GetUniqueDescendantsByGeneration(false);

			for (int i = 0; i < Context.NumGenerations; i++)
			{
				List<GraphNode> listOfUniqueNodes;
				// Generations with no nodes are skipped, so they get no header either.
				if (!uniqueNodesByGeneration.TryGetValue(i, out listOfUniqueNodes)) continue;

				AddTableHeader(i.ToString(), "GenealogyHeaderItem");

				foreach (GraphNode node in listOfUniqueNodes)
				{
					token.ThrowIfCancellationRequested();

					if (CanIncludeDataForNode(node))
					{
						RootItemPrototype rootPrototype = new RootItemPrototype(node);
						ItemPrototypes.Add(rootPrototype);

						ContentBuilder.AddSpouseRelationshipDataItemsForNode(ItemPrototypes, node);
					}
				}
			}
		}
		private bool CanIncludeDataForNode(GraphNode node)
		{
			// Only the root or nodes with children get a main entry here; other childless
			// descendants do not.
			return node != null && ((node.GetChildren().Count > 0) || (node.Value.Key == _graph.RootNode.Value.Key));
		}

		protected override void PrepareForPagination()
		{
			base.PrepareForPagination();
			// Re-evaluates only when the numbering system changed since the last check.
			if (Context.GetNumberingInvalidFlag())
			{
				_graph?.EvaluateDescendantNumbers(base.Context.NumberingSystem);
			}
		}
	} // end of class DescendantsSource
}
