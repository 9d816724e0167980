using System.Collections.Generic;

namespace FTM.Charting.Shared.Containers.Graphs
{
    /// <summary>
    /// A node of a person-relationship graph, as seen without its graph type.
    /// </summary>
    public interface INode<T>
    {
        T Value { get; }
    }

    /// <summary>
    /// Person-relationship directed graph: nodes hold values (people) keyed by IKey.Key and are
    /// joined child to parents. The same person may appear in several nodes (pedigree collapse, or a
    /// person reached along two paths), so nodes are found by key as lists. A node's generation
    /// counts from the root (0): AddChild puts children one generation up, AddParent parents one
    /// down (so a chart's ancestors are -1, -2, ...); spouses and siblings share a generation.
    /// </summary>
    public class PRDirectedGraph<T> where T : IKey
    {
        /// <summary>
        /// One occurrence of a value in the graph with its parent and child links.
        /// </summary>
        public class GraphNode : INode<T>
        {
            private readonly List<GraphNode> parents = new List<GraphNode>();
            private readonly List<GraphNode> children = new List<GraphNode>();
            private readonly List<GraphNode> spouses = new List<GraphNode>();
            private readonly List<GraphNode> siblings = new List<GraphNode>();

            internal GraphNode(PRDirectedGraph<T> graph, T value, int generation)
            {
                Graph = graph;
                Value = value;
                Generation = generation;
            }

            public T Value { get; }

            public PRDirectedGraph<T> Graph { get; }

            public int Generation { get; }

            /// <summary>
            /// The parents in the order they were added (father first when added so).
            /// </summary>
            public IList<GraphNode> Parents
            {
                get { return parents; }
            }

            public int ParentCount
            {
                get { return parents.Count; }
            }

            public List<GraphNode> GetListOfParents()
            {
                return new List<GraphNode>(parents);
            }

            public IList<GraphNode> Children
            {
                get { return children; }
            }

            public IList<GraphNode> GetChildren()
            {
                return children;
            }

            /// <summary>
            /// A copy of the children list, in the order they were added.
            /// </summary>
            public IList<GraphNode> GetAllMyChildren()
            {
                return new List<GraphNode>(children);
            }

            /// <summary>
            /// The children this node has with otherParent; passing the node itself gives the
            /// children it has alone (no second parent).
            /// </summary>
            public IList<GraphNode> GetChildren(GraphNode otherParent)
            {
                List<GraphNode> result = new List<GraphNode>();
                foreach (GraphNode child in children)
                {
                    if (otherParent == this ? child.parents.Count == 1 : child.parents.Contains(otherParent))
                    {
                        result.Add(child);
                    }
                }
                return result;
            }

            /// <summary>
            /// The partners joined to this node (in the same generation).
            /// </summary>
            public IList<GraphNode> Spouses
            {
                get { return spouses; }
            }

            public int SpouseCount
            {
                get { return spouses.Count; }
            }

            /// <summary>
            /// Brothers and sisters shown beside this node (the root's siblings).
            /// </summary>
            public IList<GraphNode> Siblings
            {
                get { return siblings; }
            }

            public int SiblingCount
            {
                get { return siblings.Count; }
            }

            /// <summary>
            /// This node and its descendants, parents before children (see the graph's
            /// GetDirectDescendants).
            /// </summary>
            public IList<GraphNode> GetDirectDescendants(bool includeSpouses, bool includeSiblings, bool excludeStart)
            {
                return Graph.GetDirectDescendants(this, includeSpouses, includeSiblings, excludeStart);
            }

            /// <summary>
            /// Whether any child of this node has children of its own.
            /// </summary>
            public bool IsGrandParent()
            {
                foreach (GraphNode child in children)
                {
                    if (child.children.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            public override string ToString()
            {
                return "Node " + Value.Key + " (generation " + Generation + ")";
            }
        }

        protected GraphNode _rootNode;

        /// <summary>
        /// Every node by its value's key.
        /// </summary>
        protected readonly Dictionary<int, IList<INode<T>>> _dictOfNodes = new Dictionary<int, IList<INode<T>>>();

        private int nodeCount;

        private readonly List<GraphNode> allNodes = new List<GraphNode>();

        public GraphNode RootNode
        {
            get { return _rootNode; }
        }

        public int NodeCount
        {
            get { return nodeCount; }
        }

        /// <summary>
        /// The nodes in the order they were added (the root first).
        /// </summary>
        public GraphNode this[uint index]
        {
            get { return allNodes[(int)index]; }
        }

        /// <summary>
        /// Starts the graph over with one root node.
        /// </summary>
        public GraphNode AddRootNode(T value)
        {
            _dictOfNodes.Clear();
            allNodes.Clear();
            nodeCount = 0;
            _rootNode = NewNode(value, 0);
            return _rootNode;
        }

        /// <summary>
        /// Adds a child of parent1 and parent2 (the same node, or null, for a single parent) one
        /// generation further from the root than parent1.
        /// </summary>
        public GraphNode AddChild(GraphNode parent1, GraphNode parent2, T child)
        {
            GraphNode childNode = NewNode(child, parent1.Generation + 1);
            foreach (GraphNode parent in parent1 == parent2 || parent2 == null ? new[] { parent1 } : new[] { parent1, parent2 })
            {
                childNode.Parents.Add(parent);
                parent.GetChildren().Add(childNode);
            }
            return childNode;
        }

        /// <summary>
        /// Adds a parent of child one generation before it: ancestors count down from the root
        /// (parents -1, grandparents -2), as the chart renderers read them.
        /// </summary>
        public GraphNode AddParent(GraphNode child, T parent)
        {
            GraphNode parentNode = NewNode(parent, child.Generation - 1);
            child.Parents.Add(parentNode);
            parentNode.GetChildren().Add(child);
            return parentNode;
        }

        /// <summary>
        /// Adds a partner of node in node's generation, linked both ways.
        /// </summary>
        public GraphNode AddSpouse(GraphNode node, T spouse)
        {
            GraphNode spouseNode = NewNode(spouse, node.Generation);
            node.Spouses.Add(spouseNode);
            spouseNode.Spouses.Add(node);
            return spouseNode;
        }

        /// <summary>
        /// Adds a brother or sister of node in node's generation.
        /// </summary>
        public GraphNode AddSibling(GraphNode node, T sibling)
        {
            GraphNode siblingNode = NewNode(sibling, node.Generation);
            node.Siblings.Add(siblingNode);
            return siblingNode;
        }

        /// <summary>
        /// start and every node below it through children, generation by generation (so each
        /// parent comes before its children), each node once; with includeSpouses a node's spouses
        /// follow it, with includeSiblings start's siblings follow start, and excludeStart leaves
        /// start itself out.
        /// </summary>
        public IList<GraphNode> GetDirectDescendants(GraphNode start, bool includeSpouses, bool includeSiblings, bool excludeStart)
        {
            List<GraphNode> result = new List<GraphNode>();
            HashSet<GraphNode> seen = new HashSet<GraphNode>();
            List<GraphNode> current = new List<GraphNode> { start };
            seen.Add(start);
            while (current.Count > 0)
            {
                List<GraphNode> next = new List<GraphNode>();
                foreach (GraphNode node in current)
                {
                    if (node != start || !excludeStart)
                    {
                        result.Add(node);
                    }
                    if (includeSpouses)
                    {
                        foreach (GraphNode spouse in node.Spouses)
                        {
                            if (seen.Add(spouse)) result.Add(spouse);
                        }
                    }
                    if (includeSiblings && node == start)
                    {
                        foreach (GraphNode sibling in node.Siblings)
                        {
                            if (seen.Add(sibling)) result.Add(sibling);
                        }
                    }
                    foreach (GraphNode child in node.GetChildren())
                    {
                        if (seen.Add(child)) next.Add(child);
                    }
                }
                current = next;
            }
            return result;
        }

        /// <summary>
        /// The first node holding the key, or null.
        /// </summary>
        public GraphNode GetNode(int key)
        {
            IList<INode<T>> nodes;
            return _dictOfNodes.TryGetValue(key, out nodes) && nodes.Count > 0 ? (GraphNode)nodes[0] : null;
        }

        /// <summary>
        /// The root and its ancestors by generation (0 is the root), each generation in the order
        /// the nodes are met walking father's line before mother's.
        /// </summary>
        public Dictionary<int, IList<GraphNode>> GetAncestorsGroupedByGeneration()
        {
            Dictionary<int, IList<GraphNode>> result = new Dictionary<int, IList<GraphNode>>();
            if (_rootNode != null)
            {
                List<GraphNode> current = new List<GraphNode> { _rootNode };
                int generation = 0;
                while (current.Count > 0)
                {
                    result[generation++] = current;
                    List<GraphNode> next = new List<GraphNode>();
                    foreach (GraphNode node in current)
                    {
                        next.AddRange(node.Parents);
                    }
                    current = next;
                }
            }
            return result;
        }

        private GraphNode NewNode(T value, int generation)
        {
            GraphNode node = new GraphNode(this, value, generation);
            IList<INode<T>> nodes;
            if (!_dictOfNodes.TryGetValue(value.Key, out nodes))
            {
                nodes = new List<INode<T>>();
                _dictOfNodes.Add(value.Key, nodes);
            }
            nodes.Add(node);
            allNodes.Add(node);
            nodeCount++;
            return node;
        }
    }
}
