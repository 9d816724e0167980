using System.Collections.Generic;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Containers.Graphs
{
	/// <summary>
	/// A graph of a common ancestor's descendants (with their spouses), as the generation numbering
	/// and paternal-line writers read it.
	/// </summary>
	public interface IDescendantsGraph
	{
		PRDirectedGraph<DescendantPerson>.GraphNode RootNode { get; }

		PRDirectedGraph<DescendantPerson>.GraphNode GetNode( int key );

		/// <summary>
		/// The shortest line of nodes from the root down to the person with the id.
		/// </summary>
		List<PRDirectedGraph<DescendantPerson>.GraphNode> GetMinPathForPersonWithId( int id );
	}
}
