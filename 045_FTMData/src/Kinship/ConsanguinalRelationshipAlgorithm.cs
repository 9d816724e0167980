/*
 * Runs a breadth-first shortest-path search over the kinship graph and records each reached
 * vertex's predecessor edge. Initialize colors every vertex White at the relaxer's initial
 * distance and creates the queue, the observer and the road-block table. InternalCompute searches
 * from the root if one is set, otherwise from every vertex still White. When chooseClosest is
 * false, examining an edge walks back along the recorded predecessors and may mark the target
 * Black so the search does not enter it through that edge.
 */
using System;
using System.Collections.Generic;
using QuikGraph;
using QuikGraph.Algorithms;
using QuikGraph.Algorithms.ShortestPath;
using QuikGraph.Algorithms.Observers;
using QuikGraph.Algorithms.Search;
using QuikGraph.Algorithms.Services;
using QuikGraph.Collections;

namespace FTM.Data.Kinship
{
	/** <summary>An algorithm to compute shortest path in a undirected graph.</summary>
    */
	[Serializable]
	internal class ConsanguinalRelationshipAlgorithm : ShortestPathAlgorithmBase<KinshipVertex, KinshipEdge, IVertexListGraph<KinshipVertex, KinshipEdge>>, IVertexColorizerAlgorithm<KinshipVertex>
	{
		private FibonacciQueue<KinshipVertex, double> vertexQueue;
		private VertexPredecessorRecorderObserver<KinshipVertex, KinshipEdge> observer;
		/// <summary>
		/// Original colors of vertices blocked for one edge, kept so the color can be put back when
		/// the next edge into that vertex is examined.
		/// </summary>
		private Dictionary<KinshipVertex, GraphColor> roadBlocks;
		private bool chooseClosest;

		public ConsanguinalRelationshipAlgorithm(
			IVertexListGraph<KinshipVertex, KinshipEdge> visitedGraph,
			bool chooseClosest)
			: this(null, visitedGraph, chooseClosest)
		{ }

		public ConsanguinalRelationshipAlgorithm(
			IAlgorithmComponent host,
			IVertexListGraph<KinshipVertex, KinshipEdge> visitedGraph,
			bool chooseClosest)
			: base(host, visitedGraph, e => 1, DistanceRelaxers.ShortestDistance)
		{
			this.chooseClosest = chooseClosest;
		}

		public event VertexAction<KinshipVertex> DiscoverVertex;

		public IDictionary<KinshipVertex, KinshipEdge> VertexPredecessors
		{
			// The observer only exists after Initialize has run.
			get { return this.observer.VerticesPredecessors; }
		}

		private void ComputeFromRoot(KinshipVertex rooKinshipVertex)
		{
			this.VerticesColors[rooKinshipVertex] = GraphColor.Gray;
			this.Distances[rooKinshipVertex] = 0;

			this.ComputeNoInit(rooKinshipVertex);
		}

		public void ComputeNoInit(KinshipVertex s)
		{
			BreadthFirstSearchAlgorithm<KinshipVertex, KinshipEdge> bfs =
				 null;
			IDisposable attached = null;
			try
			{
				// The observer is attached before the search so that every tree edge raised
				// through OnTreeEdge is recorded as a predecessor.
				attached = this.observer.Attach(this);

				bfs = new BreadthFirstSearchAlgorithm<KinshipVertex, KinshipEdge>(this, this.VisitedGraph, this.vertexQueue, this.VerticesColors);
				bfs.DiscoverVertex += this.DiscoverVertex;
				bfs.ExamineEdge += InternalExamineEdge;
				bfs.TreeEdge += InternalTreeEdge;
				bfs.GrayTarget += InternalGrayTarget;

				bfs.Compute(s);
			}
			finally
			{
				// Handlers and the observer are detached so a later search does not inherit them.
				if (bfs != null)
				{
					attached.Dispose();
					bfs.DiscoverVertex -= this.DiscoverVertex;
					bfs.ExamineEdge -= InternalExamineEdge;
					bfs.TreeEdge -= InternalTreeEdge;
					bfs.GrayTarget -= InternalGrayTarget;
				}
			}
		}

		protected override void Initialize()
		{
			base.Initialize();
			double inf = this.DistanceRelaxer.InitialDistance;
			foreach (KinshipVertex v in this.VisitedGraph.Vertices)
			{
				this.VerticesColors.Add(v, GraphColor.White);
				this.Distances.Add(v, inf);
			}
			this.vertexQueue = new FibonacciQueue<KinshipVertex, double>(DistancesIndexGetter());
			this.observer = new VertexPredecessorRecorderObserver<KinshipVertex, KinshipEdge>();
			this.roadBlocks = new Dictionary<KinshipVertex, GraphColor>();
		}

		protected override void InternalCompute()
		{
			KinshipVertex root;
			if (this.TryGetRootVertex(out root))
				ComputeFromRoot(root);
			else foreach (KinshipVertex v in this.VisitedGraph.Vertices)
					if (this.VerticesColors[v] == GraphColor.White)
						ComputeFromRoot(v);
		}

		private void InternalExamineEdge(KinshipEdge edge)
		{
			if (this.Weights(edge) < 0)
				throw new NegativeWeightException();

			if (!chooseClosest)
			{
				// A block lasts for only one examined edge, so the saved color is restored before
				// this edge is judged.
				if (roadBlocks.ContainsKey(edge.Target))
				{
					this.VerticesColors[edge.Target] = roadBlocks[edge.Target];
					roadBlocks.Remove(edge.Target);
				}

				KinshipEdge current_edge = edge;
				char prev_char = 'X';
				int consecutive_Children = 0;
				bool parent_edge = false;
				bool directed_child_edge = false;

				// Walks from this edge back toward the root; for tags E,E,E (this edge first)
				// consecutive_Children becomes 2, and a 'C' met after a 'P' means the route went
				// down to a child and then up to a parent.
				do
				{
					if (current_edge.Tag == 'E' && prev_char == 'E')
						consecutive_Children++;
					if (current_edge.Tag == 'P')
						parent_edge = true;
					if (current_edge.Tag == 'C' && parent_edge)
					{
						directed_child_edge = true;
						break;
					}

					prev_char = current_edge.Tag;
					current_edge = observer.VerticesPredecessors.ContainsKey(current_edge.Source) ? observer.VerticesPredecessors[current_edge.Source] : null;
				} while (current_edge != null);

				// Either case blocks the target, so the search does not expand it along this
				// route.
				if (consecutive_Children > 1 || ( parent_edge && directed_child_edge ))
				{
					roadBlocks.Add(edge.Target, this.VerticesColors[edge.Target]);
					this.VerticesColors[edge.Target] = GraphColor.Black;
				}
			}
		}

		private void InternalGrayTarget(KinshipEdge edge)
		{
			// When relaxation lowers a gray vertex's distance, its queue priority is updated and a
			// tree edge is raised so the recorded predecessor changes too.
			if (this.Relax(edge))
			{
				this.vertexQueue.Update(edge.Target);
				this.OnTreeEdge(edge);
			}
		}

		private void InternalTreeEdge(KinshipEdge edge)
		{
			if (this.Relax(edge))
				this.OnTreeEdge(edge);
		}
	}
}
