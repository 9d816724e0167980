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
    /// person reached along two paths), so nodes are found by key as lists. A node's generation is
    /// its number of links from the root (0): parents of an ancestor graph and children of a
    /// descendant graph are one generation further out.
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

        public GraphNode RootNode
        {
            get { return _rootNode; }
        }

        public int NodeCount
        {
            get { return nodeCount; }
        }

        /// <summary>
        /// Starts the graph over with one root node.
        /// </summary>
        public GraphNode AddRootNode(T value)
        {
            _dictOfNodes.Clear();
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
                while (current.Count > 0)
                {
                    result[current[0].Generation] = current;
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
            nodeCount++;
            return node;
        }
    }
}
