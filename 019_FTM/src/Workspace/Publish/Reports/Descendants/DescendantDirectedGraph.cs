using DevExpress.XtraPrinting;
using FTM.BaseWPF;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.MathEx;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Reports;
using FTM.Reports.Export;
using FTM.Reports.Utils;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace FTM.Workspace.Publish.Reports.Descendants
{
	/// <summary>
	/// A directed graph for holding descendants of a common ancestor. Each node in the graph corresponds to an individual person.
	/// If the person is married, the node will have a "Spouse" relationship to the other person, and the other person 
	/// will also have a corresponding node in the graph, and will have a link to the first person's node.
	/// </summary>
	public sealed class DescendantDirectedGraph : PRDirectedGraph<DescendantPerson>, IDescendantsGraph
	{
		#region Data Members

		// Optimizes node look-up in spouse branches.
		private IList<GraphNode> _descendants;

		// The generations the graph was built for (from 1).
		private IntRange _generationsRange;

		// Optimizes node look-up in ancestors
		internal Dictionary<Int32, List<GraphNode>> _minPathes;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a descendant graph rooted at a given common ancestor.
		/// </summary>
		/// <param name="rootPerson">The common ancestor, at which all descendants are built from.</param>
		/// <param name="generations">The number of generations to build the descendant graph</param>
		/// <param name="token">Cancellation token.</param>
		public DescendantDirectedGraph(IPerson rootPerson, int generations, CancellationToken token)
		{
			// The range starts at 1 and only its upper bound is used; it sets how many levels
			// below the root are loaded.
			RootPerson = rootPerson;
			_generationsRange = new IntRange(1, generations);
			// A separate copy goes to LoadPeople, so the loading code never touches the field
			// itself.
			IntRange generationsRange = new IntRange(_generationsRange.LowerRange, _generationsRange.UpperRange);

			Dictionary<int, HashSet<IPerson>> childrenMap = new Dictionary<int, HashSet<IPerson>>();

			LoadPeople(RootPerson, generationsRange, childrenMap, token);

			// This list order is the numbering order. Register and group sheet numbers count up
			// along it. Henry and dotted numbers need each parent numbered before its children
			// here; otherwise the child gets an empty number.
			_descendants = GetDirectDescendants(_rootNode, false, false, false);
		}
		#endregion

		private Dictionary<int, IList<IChild>> _allRelationships;

		/// <summary>
		/// Gets the person that is the root (or common ancestor) of the graph.
		/// </summary>
		public IPerson RootPerson { get; }

		/// <summary>
		/// This is a special number used in the GetDescendantNumber function below.
		/// </summary>
		private int _registerBasedDescNumber = 1;

		#region Other Public Methods

		/// <summary>
		/// Evaluates all of the node's descendants numbers in the given numbering system, and assigns them to the node
		/// values.
		/// </summary>
		/// <param name="numbering">The numbering system to use to evaluate the numbers.</param>
		public void EvaluateDescendantNumbers(DescendantNumberingSystem numbering)
		{
			if (_descendants == null)
			{
				return;
			}
			Dictionary<int, string> cachedDict = new Dictionary<int, string>();
			// Reset so that renumbering after a style change starts again from 1.
			_registerBasedDescNumber = 1;
			foreach (GraphNode node in _descendants)
			{
				string number = null;
				// A person reached by more than one path shares one number, and the register
				// counter advances once per person, not once per node.
				var id = (int)node.Value.Person.ID;
				if (!cachedDict.TryGetValue(id, out number))
				{
					number = GetDescendantNumber(node, numbering);
					cachedDict[id] = number;
				}
				// Set right away, because children later in the list read their parent's number.
				node.Value.DescendantNumber = number;
			}

		}

		/// <summary>
		/// Adds the parents of the start nodes, their parents and so on to ancestors, each node
		/// once, nearest generation first.
		/// </summary>
		private static void GetAncestors(List<GraphNode> startNodes, List<GraphNode> ancestors)
		{
			var next = new List<GraphNode>();
			foreach (GraphNode node in startNodes)
			{
				foreach (GraphNode parent in node.Parents)
				{
					if (!ancestors.Contains(parent))
					{
						ancestors.Add(parent);
						next.Add(parent);
					}
				}
			}
			if (next.Count > 0)
				GetAncestors(next, ancestors);
		}

		/// <summary>
		/// Given a starting node in the graph, return its male ancestors.
		/// </summary>
		public List<GraphNode> GetPaternalAncestors(GraphNode startNode)
		{
			List<GraphNode> startNodes = new List<GraphNode>();
			startNodes.Add(startNode);
			List<GraphNode> ancestors = new List<GraphNode>();
			GetAncestors(startNodes, ancestors);
			List<GraphNode> patriarchs = new List<GraphNode>();
			foreach (GraphNode node in ancestors)
			{
				// Nodes with no person are skipped.
				if (node.Value.Person != null && node.Value.Person.Sex == Sex.Male)
				{
					patriarchs.Add(node);
				}
			}
			return patriarchs;
		}

		/// <summary>
		/// Return the list of all descendants grouped by generation.  This is a dictionary mapping generation index to a list
		/// of nodes.  If totallyUniqueFlag is true, a node is added only once across all generations.
		/// </summary>
		public Dictionary<int, List<GraphNode>> GetUniqueDescendantsByGeneration(bool totallyUniqueFlag)
		{
			Dictionary<Int32, List<GraphNode>> descendantsByGeneration = new Dictionary<Int32, List<GraphNode>>();
			Dictionary<Int32, HashSet<Int32>> alreadyOccuredUniqueKeys = new Dictionary<Int32, HashSet<Int32>>();

			foreach (GraphNode node in _descendants)
			{
				Int32 generation = node.Generation;

				List<GraphNode> listOfUniqueNodes;
				// A generation's list is created before the duplicate check, so it can stay empty
				// when all of its nodes were already seen.
				if (!descendantsByGeneration.TryGetValue(generation, out listOfUniqueNodes))
				{
					listOfUniqueNodes = new List<GraphNode>();
					descendantsByGeneration.Add(generation, listOfUniqueNodes);
				}
				// With the flag set, every generation shares key set 1. A key is then kept only in
				// the first generation where it appears in list order.
				int uniqueKeyGeneration = totallyUniqueFlag ? 1 : generation;
				HashSet<Int32> setOfNodeKeys;
				if (!alreadyOccuredUniqueKeys.TryGetValue(uniqueKeyGeneration, out setOfNodeKeys))
				{
					setOfNodeKeys = new HashSet<Int32>();
					alreadyOccuredUniqueKeys.Add(uniqueKeyGeneration, setOfNodeKeys);
				}

				if (!setOfNodeKeys.Contains(node.Value.Key))
				{
					// Add a single child into the list ONLY if we haven't already added a child with the same value, within this generation.
					setOfNodeKeys.Add(node.Value.Key);
					listOfUniqueNodes.Add(node);
				}
			}

			return descendantsByGeneration;
		}

		/// <summary>
		/// Return the node with the given key. If several nodes share the key, the one with a descendant number is preferred.
		/// </summary>
		public GraphNode GetNode(int key)
		{
			// Returns null when no node has the key.
			GraphNode resultNode = null;
			if (_dictOfNodes.ContainsKey(key))
			{
				IList<INode<DescendantPerson>> nodes = _dictOfNodes[key];
				if (nodes.Count > 1)
				{
					foreach (INode<DescendantPerson> node in nodes)
					{
						if (!string.IsNullOrEmpty(node.Value.DescendantNumber))
						{
							resultNode = (GraphNode)node;
							break;
						}
					}
					if (resultNode == null)
					{
						// If no duplicate has a number yet, the first one is used.
						resultNode = nodes[0] as GraphNode;
					}
				}
				else
				{
					resultNode = nodes[0] as GraphNode;
				}
			}
			return resultNode;
		}

		/// <summary>
		/// Return the cached children of the given relationship, if they were already loaded.
		/// </summary>
		public bool TryGetChildren(IRelationship rel, out IReadOnlyList<IChild> children)
		{
			IList<IChild> cachedChildren;
			if (_allRelationships.TryGetValue((int)rel.ID, out cachedChildren))
			{
				// Only lists returned by GetChildren(true) are stored here. The cast requires them
				// to also implement IReadOnlyList<IChild>.
				children = (IReadOnlyList<IChild>)cachedChildren;
				return true;
			}
			children = null;
			return false;
		}

		/// <summary>
		/// Return the shortest path to the root for the person with the given id, or null if there is none.
		/// </summary>
		public List<GraphNode> GetMinPathForPersonWithId(int id)
		{
			List<GraphNode> path = null;
			// Null both before loading and for ids never recorded. The path starts at the person
			// and ends at the root.
			if (!(_minPathes?.TryGetValue(id, out path) ?? false))
			{
				return null;
			}
			return path;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Input a person and a number of generations.  From this, collect (a) a hash of children objects, (b) a dict of node objects in the graph.
		/// </summary>
		private void LoadPeople(IPerson startPerson, IntRange generationsRange, Dictionary<int, HashSet<IPerson>> childrenMap, CancellationToken token)
		{
			DebugCount = 0;
			_allRelationships = new Dictionary<Int32, IList<IChild>>();
			var rootNode = AddRootNode(new DescendantPerson(startPerson));
			// This must exist before AddDescendants, which records paths in it.
			_minPathes = new Dictionary<int, List<GraphNode>>();
			AddDescendants(rootNode, generationsRange.UpperRange, null, childrenMap, token);
		}

		public int DebugCount { get; private set; }

		/// <summary>
		/// Return a dictionary of children grouped by parents for this node.
		/// </summary>
		/// <param name="node">Starting node</param>
		public Dictionary<GraphNode, IList<GraphNode>> GetChildrenGroupedByParents(GraphNode node)
		{
			Dictionary<GraphNode, IList<GraphNode>> childrenMap = new Dictionary<GraphNode, IList<GraphNode>>();
			foreach (GraphNode childNode in node.GetAllMyChildren())
			{
				GraphNode parentNode;
				// A child with one parent is grouped under this node itself.
				if (childNode.ParentCount == 1)
				{
					parentNode = node;
				}
				else
				{
					// I'm pretty sure this had better BE the other parent.
					if (childNode.Parents[0].Value.Key == node.Value.Key)
					{
						// Assumes at most two parents; the one whose key differs from this node is
						// the group key.
						parentNode = childNode.Parents[1];
					}
					else
					{
						parentNode = childNode.Parents[0];
					}
				}
				IList<GraphNode> thisParentsChildren;
				if (childrenMap.ContainsKey(parentNode))
				{
					thisParentsChildren = childrenMap[parentNode];
				}
				else
				{
					thisParentsChildren = new List<GraphNode>();
				}
				thisParentsChildren.Add(childNode);
				childrenMap[parentNode] = thisParentsChildren;
			}
			return childrenMap;
		}

		/// <summary>
		/// Given a node in the graph, return the descendant number associated with the given numbering system.
		/// </summary>
		private string GetDescendantNumber(GraphNode node, DescendantNumberingSystem numbering)
		{
			GraphNode parentNode;
			string descendantNumber = string.Empty;

			switch (numbering)
			{
				case DescendantNumberingSystem.RegisterBased:
					// Only the root and nodes with children get a number and use up a counter
					// value. Example: the root is 1, its first child with children is 2, and a
					// childless child gets an empty string.
					if (node.GetChildren().Count > 0 || node.Graph.RootNode.Value.Key == node.Value.Key)
					{
						descendantNumber = _registerBasedDescNumber.ToString();
						_registerBasedDescNumber++;
					}
					break;
				case DescendantNumberingSystem.GroupSheet:
					// Every node is numbered, whether or not it has children.
					descendantNumber = _registerBasedDescNumber.ToString();
					_registerBasedDescNumber++;
					break;

				case DescendantNumberingSystem.HenryBased:
					if (node.Graph.RootNode.Value.Key == node.Value.Key)
					{
						descendantNumber = "1";
					}
					else
					{
						parentNode = GetParentNodeWithDescendantNumber(node);
						if (parentNode != null)
						{
							int childIndex = GetChildIndex(parentNode, node);

							if (childIndex != -1)
							{
								// Each child appends its 1-based position to the parent's number.
								// The third child of "12" is "123"; the tenth child of "1" is
								// "1(10)".
								descendantNumber = parentNode.Value.DescendantNumber + TranslateHenryBasedDescendantNumber(childIndex + 1);
							}
						}
					}
					break;

				case DescendantNumberingSystem.Average:
					if (node.Graph.RootNode.Value.Key == node.Value.Key)
					{
						descendantNumber = "1";
					}
					else
					{
						parentNode = GetParentNodeWithDescendantNumber(node);
						// The parent can be null here; GetChildIndex then returns -1 and the
						// number stays empty.
						int childIndex = GetChildIndex(parentNode, node);

						if (childIndex != -1)
						{
							// Dotted form: the second child of "1.3" is "1.3.2".
							descendantNumber = parentNode.Value.DescendantNumber + "." + (childIndex + 1).ToString();
						}
					}
					break;
			}

			return descendantNumber;
		}

		/// <summary>
		/// Return the parent node with descendant number
		/// Note that children with two parents can have two PARENT GraphNODEs!
		/// </summary>
		private static GraphNode GetParentNodeWithDescendantNumber(GraphNode node)
		{
			List<GraphNode> parentNodes = node.GetListOfParents();
			GraphNode parentNode = null;
			if (parentNodes.Count > 0)
			{
				foreach (GraphNode tempParentNode in parentNodes)
				{
					// The first parent in list order that already has a number is used; unnumbered
					// parents are passed over.
					if (!string.IsNullOrEmpty(tempParentNode.Value.DescendantNumber))
					{
						parentNode = tempParentNode;
						break;
					}
				}
			}
			return parentNode;
		}

		/// <summary>
		/// Return the 0-based index of the specified child node in the context of its parent node.
		/// Returns -1 if node not found.
		/// </summary>
		private static int GetChildIndex(GraphNode parentNode, GraphNode childNode)
		{
			int childIndex = -1;
			if (parentNode != null)
			{
				IList<GraphNode> childNodes = parentNode.GetAllMyChildren();
				foreach (GraphNode tmpChildNode in childNodes)
				{
					// Matching is by key, so the result is the position of the first child with
					// that key in GetAllMyChildren().
					if (tmpChildNode.Value.Key == childNode.Value.Key)
					{
						childIndex = childNodes.IndexOf(tmpChildNode);
						break;
					}
				}
			}
			return childIndex;
		}

		/// <summary>
		/// Return the 1-based index of the specified child node in the context of its parent node.
		/// Returns -1 if node not found.
		/// </summary>
		public int GetChildBirthOrderNumber(GraphNode parentNode, GraphNode childNode)
		{
			int resultNumber = -1;
			if (parentNode != null)
			{
				int index = GetChildIndex(parentNode, childNode);
				if (index != -1)
				{
					resultNumber = index + 1;
				}
			}
			return resultNumber;
		}

		/// <summary>
		/// If number is less than 10, just return it.
		/// Otherwise wrap it inside the big brackets: ( .. ).  This is only used for Henry-based numbers
		/// </summary>
		private static string TranslateHenryBasedDescendantNumber(int childNumber)
		{
			// For example, 7 gives "7" and 12 gives "(12)", so multi-digit positions stay
			// unambiguous when appended.
			string tmpStr = childNumber < 10 ? childNumber.ToString() : "(" + childNumber.ToString() + ")";
			return tmpStr;
		}

		/// <param name="token">Cancellation token.</param>
		private void AddDescendants(
			GraphNode personNode,
			int generations,
			List<GraphNode> pathToRoot,
			Dictionary<int, HashSet<IPerson>> childrenMap,
			CancellationToken token)
		{
			// A call with 1 still adds this person's children, but they stop here. Nodes on the
			// last level therefore never get a _minPathes entry.
			if (generations <= 0)
			{
				return;
			}

			// Checked once per person, so cancelling throws out of the constructor while loading.
			token.ThrowIfCancellationRequested();

			// Copied because the list is stored in _minPathes and sibling branches would otherwise
			// share and change it.
			List<GraphNode> path = pathToRoot != null ?
				new List<GraphNode>(pathToRoot) :
				new List<GraphNode>();

			path.Insert(0, personNode);
			List<GraphNode> oldPath;
			// Only a strictly shorter path replaces the stored one; on a tie the first path found
			// is kept.
			if (!_minPathes.TryGetValue(personNode.Value.Key, out oldPath) || (oldPath.Count > path.Count))
			{
				_minPathes[personNode.Value.Key] = path;
			}

			IPerson baseP = personNode.Value.Person;
			// Each person here must be an FtmPerson. This order sets the order of spouses and
			// children, which the numbers are built from.
			var orderedRelationships = ((baseP as FtmPerson).GetSortedRelationships());
			foreach (IRelationship rel in orderedRelationships)
			{
				GraphNode tmp = null;
				// Defaults to the person itself. If both sides differ from the person, Secondary
				// wins.
				IPerson otherPerson = personNode.Value.Person;
				if (rel.Primary != null && !rel.Primary.Equals(baseP))
				{
					otherPerson = rel.Primary;
				}
				if (rel.Secondary != null && !rel.Secondary.Equals(baseP))
				{
					otherPerson = rel.Secondary;
				}
				if (otherPerson != null)
				{
					// With no distinct partner, this node is passed as both parents.
					tmp = (otherPerson.ID != personNode.Value.Person.ID) ? AddSpouse(personNode, new DescendantPerson(otherPerson)) : personNode;
				}

				// Tmp should end up pointing at the same node as in "personNode," if the spouse and the primary person are the same.
				// Otherwise, we add a "spouse" node with the value.
				if (tmp != null)
				{
					foreach (IPerson child in FetchChildren(rel, childrenMap))
					{
						var childValue =
							new DescendantPerson(child);

						var childNode = AddChild(personNode, tmp, childValue);
						AddDescendants(childNode, generations - 1, path, childrenMap, token);
					}
				}
			}
		}

		/// <summary>
		/// If the children map conteins the corresponding result, use it. 
		/// Otherwise retireve the children list from the given relationship and store it in the children map for any subequent call to get it.
		/// </summary>
		private IEnumerable<IPerson> FetchChildren(
			IRelationship r,
			Dictionary<int, HashSet<IPerson>> childrenMap)
		{
			HashSet<IPerson> result = null;
			// An entry in the map takes precedence over the relationship cache.
			if ((childrenMap?.TryGetValue((int)r.ID, out result)).GetValueOrDefault(false))
			{
				foreach (var item in result)
				{
					yield return item;
				}
				yield break;
			}

			IList<IChild> children;
			// Keyed by relationship ID, so a couple reached from both spouses is fetched once;
			// DebugCount counts real fetches. Because this is an iterator, nothing is fetched
			// until it is enumerated.
			if (!_allRelationships.TryGetValue((int)r.ID, out children))
			{
				children = r.GetChildren(true);
				_allRelationships[(int)r.ID] = children;
				DebugCount++;
			}
			foreach (var item in children)
			{
				yield return item.Person;
			}
		}
		#endregion
	}
}
