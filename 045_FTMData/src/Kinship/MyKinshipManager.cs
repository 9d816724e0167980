/*
 * Keeps a directed graph of person vertices and relationship vertices and answers kinship queries
 * between two people over it. The mutators each run under _sync and add or remove vertices and
 * paired edges tagged 'E' (person and relationship, both ways), 'P' (child to relationship) and
 * 'C' (relationship to child). They may flush the per-ego predecessor cache, and every vertex or
 * edge change the graph raises clears the per-pair task cache. CalculateKinshipAsync shares one
 * task per ego/other pair; that task runs a consanguinal search, retries in closest mode, and
 * wraps the found edge path in a Kinship. The analytics split such a path into steps, derive its
 * apex and degrees, rank other paths, and search filtered copies of the graph for ancestors,
 * descendants, cycles and generation counts.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuikGraph;
using QuikGraph.Algorithms.Search;
using QuikGraph.Algorithms.ShortestPath;
using QuikGraph.Algorithms.Observers;
using QuikGraph.Algorithms.RankedShortestPath;
using System.Collections.Concurrent;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;

namespace FTM.Data.Kinship
{
    /// <summary>
    /// Manages the kinship mapping from ego person to other people in a family tree.
    /// </summary>
    internal class MyKinshipManager : IKinshipBuilder
    {

        #region Properties/Fields

        /// <summary>
        /// Person vertices are never joined to each other directly. Every connection built below
        /// runs person, relationship, person through tagged edges, so one family step always spans
        /// two edges.
        /// </summary>
        internal AdjacencyGraph<KinshipVertex, KinshipEdge> _graph;
        /// <summary>
        /// Person vertices
        /// </summary>
        private Dictionary<PersonID, PersonVertex> _pvertices = new Dictionary<PersonID, PersonVertex>();
        /// <summary>
        /// Relationship vertices
        /// </summary>
        private Dictionary<RelationshipID, RelationshipVertex> _rvertices = new Dictionary<RelationshipID, RelationshipVertex>();

        /// <summary>
        /// This cache keeps track of shortest paths from a person vertex to all reachable vertices in the
        /// graph.  This cache should be flushed whenever the underlying graph changes (ie any time
        /// a person or relationship changes, relative to what is reachable from this person vertex)
        /// </summary>
        private ConcurrentDictionary<PersonID, CalculatorResult> _cache = new ConcurrentDictionary<PersonID, CalculatorResult>();

        /// <summary>
        /// While true, AddPerson, AddRelationship and AddChild skip flushing the path cache, so a
        /// bulk load does not rebuild it after every insert. The other mutators flush regardless of
        /// this flag.
        /// </summary>
        public bool Initializing { get; set; }

        /// <summary>
        /// Note: We key this by a Person->Person id instead of math semantics, because of how the calculation
        /// cache currently works when choosing closest.
        /// </summary>
        private readonly SimpleCache<Tuple<PersonID, PersonID>, Task<IKinship>> _calculationCache = new SimpleCache<Tuple<PersonID, PersonID>, Task<IKinship>>();
        /// <summary>
        /// Guards the graph, the vertex dictionaries and the path cache between mutators and
        /// calculations running on the thread pool.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Handed to every Kinship this class builds.
        /// </summary>
        private TaldaTor.Shared.Interfaces.IDataService _data;

        #endregion

        /// <summary>
        /// Constructs a new kinship manager.
        /// </summary>
        public MyKinshipManager(TaldaTor.Shared.Interfaces.IDataService data)
        {
            // Only the graph is created here; vertices arrive through the Add methods.
            _data = data;
            _graph = new AdjacencyGraph<KinshipVertex, KinshipEdge>();
            // Additions and removals share one handler per kind. As a result, any structural
            // change, including one made while Initializing, drops every pending or finished pair
            // task.
            _graph.EdgeAdded += new EdgeAction<KinshipVertex, KinshipEdge>(_graph_EdgeAdded);
            _graph.EdgeRemoved += new EdgeAction<KinshipVertex, KinshipEdge>(_graph_EdgeAdded);
            _graph.VertexAdded += new VertexAction<KinshipVertex>(_graph_VertexAdded);
            _graph.VertexRemoved += new VertexAction<KinshipVertex>(_graph_VertexAdded);
        }

        #region Cache functions

        /// <summary>
        /// Raised for both vertex additions and removals.
        /// </summary>
        private void _graph_VertexAdded(KinshipVertex vertex)
        {
            ClearLastCalculationCache();
        }

        /// <summary>
        /// Raised for both edge additions and removals.
        /// </summary>
        private void _graph_EdgeAdded(KinshipEdge e)
        {
            ClearLastCalculationCache();
        }

        private void ClearLastCalculationCache()
        {
            _calculationCache.Clear();
        }

        private void FlushCache()
        {
            // A new dictionary is swapped in rather than clearing the old one, so the previous
            // instance itself is left unmodified.
            _cache = new ConcurrentDictionary<PersonID, CalculatorResult>();
        }

        #endregion

        #region Inserting elements

        internal void AddPersonHelper(int personId)
        {
            // Converts with PersonID's explicit conversion and defers to AddPerson.
            AddPerson((PersonID)personId);
        }

        internal void AddPerson(PersonID id)
        {
            lock (_sync)
            {
                // Adding an id that is already registered does nothing, so repeated calls are
                // harmless.
                if (!_pvertices.ContainsKey(id))
                {
                    PersonVertex v = new PersonVertex(id);
                    _pvertices.Add(id, v);
                    _graph.AddVertex(v);
                    // The flush runs only for a new vertex and only outside initialization.
                    if (!Initializing)
                    {
                        FlushCache();
                    }
                }
            }
        }

        internal void RemovePerson(PersonID id)
        {
            lock (_sync)
            {
                PersonVertex v;
                if(_pvertices.TryGetValue(id, out v))
                {
                    _pvertices.Remove(id);
                    // AdjacencyGraph.RemoveVertex also drops the edges leaving or entering the
                    // vertex, so the person's spouse and child links go with it.
                    _graph.RemoveVertex(v);
                }
                // Flushes even when the id was unknown.
                FlushCache();
            }
        }

        internal void AddRelationship(RelationshipID id, PersonID person1, PersonID person2)
        {
            lock (_sync)
            {
                KinshipVertex v1 = null;
                KinshipVertex v2 = null;
                KinshipEdge e;
                // An invalid or unregistered person leaves that side unconnected. A relationship
                // with neither spouse is still created, so children can later be attached to it.
                if (person1.IsValid && _pvertices.ContainsKey(person1))
                {
                    v1 = _pvertices[person1];
                }
                if (person2.IsValid && _pvertices.ContainsKey(person2))
                {
                    v2 = _pvertices[person2];
                }
                // A vertex is always added to the graph. If the id is already registered, the
                // dictionary keeps the earlier vertex while this new one is still linked to the
                // spouses.
                RelationshipVertex vr = new RelationshipVertex(id);
                _graph.AddVertex(vr);
                if (!_rvertices.ContainsKey(id))
                {
                    _rvertices.Add(id, vr);
                }
                if (v1 != null)
                {
                    // Each spouse link is two opposite 'E' edges, so searches can cross it in
                    // either direction.
                    e = new KinshipEdge(v1, vr, 'E');
                    _graph.AddEdge(e);
                    e = new KinshipEdge(vr, v1, 'E');
                    _graph.AddEdge(e);
                }
                if (v2 != null)
                {
                    e = new KinshipEdge(v2, vr, 'E');
                    _graph.AddEdge(e);
                    e = new KinshipEdge(vr, v2, 'E');
                    _graph.AddEdge(e);
                }
                if (!Initializing)
                {
                    FlushCache();
                }
            }
        }

        internal void UpdateRelationship(RelationshipID id, PersonID person1, PersonID person2)
        {
            lock (_sync)
            {
                // Throws KeyNotFoundException for an unregistered relationship id.
                RelationshipVertex vr = _rvertices[id];
                var edges = _graph.OutEdges(vr);
                var delete = new List<KinshipEdge>(2);
                // Spouse edges are collected first and removed after the loop, because the
                // out-edge list is being enumerated here. 'C' edges to children are left in place.
                foreach(var edge in edges)
                {
                    if (edge.Tag.ToString() == "E")
                    {
                        var target = edge.Target;
                        // The reverse edge belongs to the spouse's own out-edge list, so it can be
                        // removed at once without disturbing this enumeration.
                        _graph.RemoveOutEdgeIf(target, back => back.Tag.ToString() == "E" && back.Target == vr);
                        delete.Add(edge);
                    }
                }
                foreach(var d in delete)
                {
                    _graph.RemoveEdge(d);
                }
                KinshipVertex v1 = null;
                KinshipVertex v2 = null;
                KinshipEdge e;
                // Unlike AddRelationship, a valid but unregistered person id throws here instead
                // of being skipped.
                if (person1.IsValid)
                {
                    v1 = _pvertices[person1];
                }
                if (person2.IsValid)
                {
                    v2 = _pvertices[person2];
                }
                // Rebuilds the spouse pairs exactly as AddRelationship does. With two valid
                // people, the relationship ends with four 'E' edges again.
                if (v1 != null)
                {
                    e = new KinshipEdge(v1, vr, 'E');
                    _graph.AddEdge(e);
                    e = new KinshipEdge(vr, v1, 'E');
                    _graph.AddEdge(e);
                }
                if (v2 != null)
                {
                    e = new KinshipEdge(v2, vr, 'E');
                    _graph.AddEdge(e);
                    e = new KinshipEdge(vr, v2, 'E');
                    _graph.AddEdge(e);
                }
                FlushCache();
            }
        }

        internal void RemoveRelationship(RelationshipID id)
        {
            lock (_sync)
            {
                RelationshipVertex rv;
                // Removing the vertex also drops every spouse and child edge attached to it.
                if (_rvertices.TryGetValue(id, out rv))
                {
                    _rvertices.Remove(id);
                    _graph.RemoveVertex(rv);
                }
                FlushCache();
            }
        }

        void IKinshipBuilder.AddChild(RelationshipID relId, PersonID childId)
        {
            AddChild(relId, childId);
        }

        internal void AddChild(RelationshipID relId, PersonID childId)
        {
            lock (_sync)
            {
                KinshipEdge e;
                // Nothing is linked unless both ids are valid and both are registered. No check is
                // made for an existing pair, so a repeated call adds another pair.
                if (relId.IsValid && childId.IsValid)
                {
                    var person = _pvertices.ContainsKey(childId) ? _pvertices[childId] : null;
                    var relationship = _rvertices.ContainsKey(relId) ? _rvertices[relId] : null;
                    if (person != null && relationship != null)
                    {
                        // 'P' leads from the child up to the relationship and 'C' leads back down.
                        // Ancestor and descendant searches filter on exactly these tags.
                        e = new KinshipEdge(person, relationship, 'P');
                        _graph.AddEdge(e);
                        e = new KinshipEdge(relationship, person, 'C');
                        _graph.AddEdge(e);
                    }
                }
                if (!Initializing)
                {
                    FlushCache();
                }
            }
        }

        void IKinshipBuilder.RemoveChild(RelationshipID relId, PersonID childId)
        {
            RemoveChild(relId, childId);
        }

        internal void RemoveChild(RelationshipID relId, PersonID childId)
        {
            lock (_sync)
            {
                if (relId.IsValid && childId.IsValid)
                {
                    // Both lookups throw for unregistered ids. Only validity is checked before
                    // them.
                    KinshipVertex pVertex = _pvertices[childId];
                    KinshipVertex rVertex = _rvertices[relId];
                    // Each predicate removes every matching edge, so duplicated child pairs are
                    // all removed together.
                    _graph.RemoveOutEdgeIf(rVertex, e => e.Target == pVertex && e.Tag.ToString() == "C");
                    _graph.RemoveOutEdgeIf(pVertex, e => e.Target == rVertex && e.Tag.ToString() == "P");
                }
                FlushCache();
            }
        }

        void IKinshipBuilder.AddSpouse(RelationshipID relId, PersonID spouseId)
        {
            AddSpouse(relId, spouseId);
        }

        internal void AddSpouse(RelationshipID relId, PersonID spouseId)
        {
            lock (_sync)
            {
                KinshipEdge e;
                if (relId.IsValid && spouseId.IsValid)
                {
                    // Both ids must already be registered, or the indexers throw. This method
                    // flushes even while Initializing, unlike AddChild.
                    KinshipVertex personVertex = _pvertices[spouseId];
                    KinshipVertex relVertex = _rvertices[relId];
                    e = new KinshipEdge(personVertex, relVertex, 'E');
                    _graph.AddEdge(e);
                    e = new KinshipEdge(relVertex, personVertex, 'E');
                    _graph.AddEdge(e);
                }
                FlushCache();
            }
        }

        #endregion

        #region Kinship calculation

        /// <summary>
        /// Calculates the kinship path between the specified people, caching results for future use.
        /// </summary>
        internal async Task<IKinship> CalculateKinshipAsync(PersonID ego, PersonID other)
        {
            Task<IKinship> p;
            lock (_sync)
            {
                // Tuple compares its items structurally, so a freshly built key finds the stored
                // entry. A null result is treated as a miss.
                p = _calculationCache.Get(new Tuple<PersonID, PersonID>(ego, other));
                if (p == null)
                {
                    // The task is created and stored inside the lock, so a concurrent caller
                    // asking for the same pair gets this task instead of starting another. The
                    // task takes _sync itself in CalculateKinship, so it waits until this block
                    // exits.
                    p = Task.Factory.StartNew(() => CalculateKinship(ego, other));
                    _calculationCache.Add(new Tuple<PersonID, PersonID>(ego, other), p);
                }
            }
            // Awaiting happens outside the lock, so other pairs can be looked up or queued while
            // this one runs.
            return await p;
        }

        internal IKinship CalculateKinship(PersonID ego, PersonID other)
        {
            lock (_sync)
            {
                // Monitor locks are re-entrant, so this nested lock is fine when the caller
                // already holds _sync. A null result, meaning either person is unregistered, is
                // also retried in closest mode and comes back null again.
                var result = CalculateKinshipAsync(ego, other, false);
                if (result == null || result.Role == string.Empty)
                {
                    result = CalculateKinshipAsync(ego, other, true);
                }
                return result;
            }
        }

        /// <summary>
        /// Runs synchronously despite its name. It reads the vertex dictionaries and writes _cache
        /// without taking _sync, and relies on the caller holding it, as CalculateKinship does.
        /// </summary>
        internal IKinship CalculateKinshipAsync(PersonID ego, PersonID other, bool chooseClosest)
        {
            PersonVertex vSource = _pvertices.ContainsKey(ego) ? _pvertices[ego] : null;
            PersonVertex vTarget = _pvertices.ContainsKey(other) ? _pvertices[other] : null;

            // If one or both vertices do not exist, return null.
            if (vSource == null || vTarget == null) return null;

            // Try to correlate the source vertex to a path.
            CalculatorResult cachedResult = null;
            IEnumerable<KinshipEdge> path;
            // Closest mode neither reads nor writes the predecessor cache, so maps from one mode
            // never answer a query in the other.
            if (!chooseClosest && _cache.TryGetValue(ego, out cachedResult))
            {
                // A cached map may come from an earlier query for a different target. If it
                // happens to contain this target, its path is reused.
                if (cachedResult.Predecessors.TryGetPath(vTarget, out path))
                {
                    return new Kinship(_data, vSource, vTarget, path);
                }
                else if (cachedResult.Finished)
                {
                    // Since we have the complete predecessor dictionary and still not found the
                    // target vertex, we can assume they are not related.
                    return new Kinship(_data, vSource, vTarget);
                }
            }

            // Stays true only if the search runs out without discovering the target. In that case
            // the predecessor map covers everything reachable from ego.
            bool finished = true;
            var algorithm = new ConsanguinalRelationshipAlgorithm(_graph, chooseClosest);
            // Stops the search as soon as the target is discovered, leaving a partial map marked
            // unfinished. For example, a later query for a person the partial map lacks falls
            // through to a new search, which replaces the cache entry.
            VertexAction<KinshipVertex> vertexAction = (v) =>
            {
                if (v == vTarget)
                {
                    algorithm.Abort();
                    finished = false;
                }
            };

            algorithm.DiscoverVertex += vertexAction;
            try
            {
                algorithm.Compute(vSource);
            }
            finally
            {
                // Detached in finally so an exception from Compute does not leave the handler
                // attached.
                algorithm.DiscoverVertex -= vertexAction;
            }

            if (!chooseClosest)
            {
                // Overwrites any earlier map for ego, whether finished or partial.
                _cache[ego] = new CalculatorResult(finished, algorithm.VertexPredecessors);
            }

            // By reversing, we're looking for a path like (ME -> Sombody), (Relationship -> ME). The target
            // vertex will, if predecessors are set, have a relationship vertex -> person vertex reference. This
            // will normally lead back to source but with a S-H relationship may not. If not, no path is returned and we
            // mark this kinship as "Not Found"
            if (algorithm.VertexPredecessors.TryGetPath(vTarget, out path))
            {
                // TryGetPath lists edges from the search root outward, so this is the edge leaving
                // the root. If the root is not ego's own person vertex, the result is reported as
                // having no path.
                var lastEdge = path.ElementAt(0);
                if (lastEdge.Source is PersonVertex && ((PersonVertex)lastEdge.Source).Person == ego)
                {
                    return new Kinship(_data, vSource, vTarget, path);
                }
                else
                {
                    return new Kinship(_data, vSource, vTarget);
                }
            }

            return new Kinship(_data, vSource, vTarget);
        }

        internal IKinship[] CalculateKinships(PersonID ego, PersonID other)
        {
            List<IKinship> kinships = new List<IKinship>();
            Dictionary<string, IKinship> existing = new Dictionary<string, IKinship>();
            // The ranked shortest path algorithm needs in-edges as well as out-edges, so it works
            // on this bidirectional form of the graph.
            var bidirectional = _graph.ToBidirectionalGraph();
            // Both lookups throw for unregistered ids, unlike CalculateKinship, which returns null
            // for them.
            PersonVertex vSource = _pvertices[ego];
            PersonVertex vTarget = _pvertices[other];

            // If the kinship target is the same as ego, we need to explicitly create a relation path of "ego".
            // This will give us a self-described kinship of self.
            if (ego == other)
            {
                IKinship k = new Kinship(_data, vSource, vTarget);
                kinships.Add(k);
                // Self kinship is built without a path. Recording its role keeps a ranked path
                // with the same role from being added again.
                existing.Add(k.Role, k);
            }
            else
            {
                var k = CalculateKinship(ego, other);
                if (k != null)
                {
                    // The primary result stays first in the array; only the ranked extras appended
                    // after it are sorted.
                    kinships.Add(k);
                    existing.Add(k.Role, k);
                }
            }
            kinships.AddRange(CalculateKinships(existing, bidirectional, vSource, vTarget));

            return kinships.ToArray();
        }

        internal IKinship[] CalculateKinships(Dictionary<string, IKinship> existing, IBidirectionalGraph<KinshipVertex, KinshipEdge> graph, PersonVertex vSource, PersonVertex vTarget)
        {
            return this.CalculateKinships(existing, graph, vSource, vTarget, false);
        }

        internal IKinship[] CalculateKinships(Dictionary<string, IKinship> existing, IBidirectionalGraph<KinshipVertex, KinshipEdge> graph, PersonVertex vSource, PersonVertex vTarget, bool allowDuplicates)
        {
            List<IKinship> kinships = new List<IKinship>();
            // With allowDuplicates, every ranked path is kept, but existing still records only the
            // first kinship seen for each role.
            if (existing == null) existing = new Dictionary<string, IKinship>();

            // If source and target are equal, we're already done with this part of the algorithm and this path branch.
            if (vSource == vTarget)
            {
                return kinships.ToArray();
            }

            // Try every way possible from source to target person nodes (this will include out-of-kin relationships).
            var algorithm = new HoffmanPavleyRankedShortestPathAlgorithm<KinshipVertex, KinshipEdge>(graph, (e) => 1)
            {
                ShortestPathCount = graph.VertexCount
            };
            algorithm.Compute(vSource, vTarget);
            foreach (var path in algorithm.ComputedShortestPaths)
            {
                // We only want one path to express no-value relations (which will be ordered first in the list).
                // We already have the shortest no-value relation already calculated as our base role from the
                // consanguinal algorithm.
                IKinship k = new Kinship(_data, vSource, vTarget, path);
                var role = k.Role;
                // Paths come shortest first, so the first path for each role is the one kept.
                if (allowDuplicates || !existing.ContainsKey(role))
                {
                    kinships.Add(k);
                    if (!existing.ContainsKey(role))
                        existing.Add(role, k);
                }
            }

            // Sort kinships
            kinships.Sort(new KinshipComparer(this));

            return kinships.ToArray();
        }

        /// <summary>
        /// Orders kinships in three tiers. Those with an apex come before those without. Then
        /// non-distant-affine roles come before distant-affine ones. Finally, a shorter role string
        /// comes first, so with both tiers tied, "FB" (length 2) sorts before "FFB" (length 3).
        /// </summary>
        class KinshipComparer : IComparer<IKinship>
        {
            private MyKinshipManager _manager;

            public KinshipComparer(MyKinshipManager manager)
            {
                this._manager = manager;
            }

            public int Compare(IKinship x, IKinship y)
            {
                var vApex1 = _manager.GetKinshipApex((Kinship)x);
                var vApex2 = _manager.GetKinshipApex((Kinship)y);
                if (vApex1 != null && vApex2 == null)
                {
                    return -1;
                }
                else if (vApex2 != null && vApex1 == null)
                {
                    return 1;
                }
                var roleIsDistantAffine1 = _manager.IsDistantAffine(x.Role);
                var roleIsDistantAffine2 = _manager.IsDistantAffine(y.Role);
                if (roleIsDistantAffine1 && !roleIsDistantAffine2)
                {
                    return 1;
                }
                if (roleIsDistantAffine2 && !roleIsDistantAffine1)
                {
                    return -1;
                }
                return Comparer<int>.Default.Compare(x.Role.Length, y.Role.Length);
            }
        }

        private bool IsDistantAffine(string role)
        {
            // A role counts as distant affine when it holds two or more of these letters. For
            // "HBW" the first index is 0 and the last is 2, so it counts. For "MH" both indexes
            // are 1, and for "FB" both are -1, so neither counts.
            char[] tags = { 'E', 'H', 'W' };
            return role.LastIndexOfAny(tags) != role.IndexOfAny(tags);
        }

        #endregion

        #region Kinship Analytics

        internal IKinship[] GetKinshipPath(Kinship kinship, bool includeEgo)
        {
            // Groups the edge path into one kinship per family step. Edges into a relationship
            // vertex are held in prev and paired with the edge leaving it.
            List<IKinship> path = new List<IKinship>();
            KinshipEdge prev = null;
            var vSource = kinship._ego;
            foreach (KinshipEdge e in kinship._path)
            {
                var vNext = e.Target;
                if (e.Target is RelationshipVertex)
                {
                    prev = e;
                    continue;
                }

                if (e.Source is RelationshipVertex)
                {
                    // Only four pairings can occur: P then E, E then C, E then E, and P then C.
                    // All but the last become one two-edge step between people. For example, ego
                    // -P-> r -E-> parent yields a single step from ego to the parent.
                    if (e.Tag == 'E' || prev.Tag == 'E')
                    {
                        path.Add(new Kinship(_data, prev.Source, e.Target, prev, e));
                    }
                    else
                    {
                        // A P edge followed by a C edge, as with ego -P-> r -C-> sibling, yields
                        // two one-edge steps, ego to r and r to sibling. The relationship vertex
                        // therefore appears as an intermediate endpoint.
                        path.Add(new Kinship(_data, prev.Source, prev.Target, prev));
                        path.Add(new Kinship(_data, e.Source, e.Target, e));
                    }
                }

                prev = e;
            }

            if (includeEgo)
            {
                // The self step goes at index 0 so callers can list ego first.
                Kinship ego = new Kinship(_data, kinship._ego, kinship._ego);
                path.Insert(0, ego);
            }
            return path.ToArray();
        }

        /// <summary>
        /// Calculates steps that can be taken from the source vertex to any vertices on a path from source to
        /// target.
        /// </summary>
        internal IKinship[] GetKinshipSteps(Kinship kinship, bool includeEgo)
        {
            List<IKinship> path = new List<IKinship>();
            // Keyed by target, the path's own edges act as a predecessor map, so TryGetPath on any
            // vertex along it returns the prefix from ego. A path that reaches the same vertex
            // twice makes ToDictionary throw.
            var dConnected = kinship._path.ToDictionary(e => e.Target);
            KinshipEdge prev = null;
            var vSource = kinship._ego;
            foreach (KinshipEdge e in kinship._path)
            {
                var vNext = e.Target;
                if (e.Target is RelationshipVertex)
                {
                    prev = e;
                    continue;
                }

                if (e.Source is RelationshipVertex)
                {
                    IEnumerable<KinshipEdge> enumerable;
                    // Merged steps add one kinship from ego to the person reached. A P then C pair
                    // adds two, first to the relationship vertex and then to the person.
                    if (e.Tag == 'E' || prev.Tag == 'E')
                    {
                        if (dConnected.TryGetPath(e.Target, out enumerable))
                        {
                            path.Add(new Kinship(_data, kinship._ego, e.Target, enumerable));
                        }
                    }
                    else
                    {
                        if (dConnected.TryGetPath(prev.Target, out enumerable))
                        {
                            path.Add(new Kinship(_data, kinship._ego, prev.Target, enumerable));
                        }
                        if (dConnected.TryGetPath(e.Target, out enumerable))
                        {
                            path.Add(new Kinship(_data, kinship._ego, e.Target, enumerable));
                        }
                    }
                }

                prev = e;
            }

            if (includeEgo)
            {
                // A path-less ego-to-ego kinship is placed first, as in GetKinshipPath.
                Kinship ego = new Kinship(_data, kinship._ego, kinship._ego);
                path.Insert(0, ego);
            }
            return path.ToArray();
        }

        /// <summary>
        /// Calculates the vertex of a kinship representing the apex of the kinship connection, if it
        /// exists.
        /// </summary>
        internal object GetKinshipApex(Kinship kinship)
        {
            // There is no apex if ego and other are just the same person.
            if (kinship._ego == kinship._other) return null;

            var vep = GetKinshipPath(kinship, false);
            var vTarget = ((IKinship)kinship).Ego;
            var vSource = ((IKinship)kinship).Other;
            int n1 = 0, n2 = 0;

            // Maximize path upwards
            for (int i = 0; i < vep.Length; i++)
            {
                if (Kinship.UnGenderize(vep[i].Role) != "P")
                {
                    break;
                }
                n1++;
                vTarget = vep[i].Other;
            }

            // Maximize path downwards
            for (int i = vep.Length - 1; i >= 0; i--)
            {
                if (Kinship.UnGenderize(vep[i].Role) != "C")
                {
                    break;
                }
                n2++;
                vSource = vep[i].Ego;
            }

            // No common turning point was found, for example a path with a spouse step between the
            // climbs. The degrees are stored as 0 and there is no apex.
            if (vTarget != vSource)
            {
                kinship._canonDegree = kinship._civilDegree = 0;
                return null;
            }

            // For roles P, P only, both loops end on the other person. The apex is then that
            // person, with canon degree 2 and civil degree 2.
            kinship._canonDegree = Math.Max(n1, n2);
            kinship._civilDegree = n1 + n2;
            return vTarget;
        }

        internal object GetCommonRelative(Kinship kinship)
        {
            var vep = GetKinshipPath(kinship, false);
            // A single-step path has no vertex between the two ends.
            if (vep.Length <= 1) return null;

            var apex = GetKinshipApex(kinship);
            // When the apex is an endpoint of the path, the vertex next to it is returned instead.
            // For roles P, P the apex is step 1's Other, so step 0's Other is returned. A null
            // apex matches neither and is returned as is.
            if (apex == vep[vep.Length - 1].Other)
            {
                apex = vep[vep.Length - 2].Other;
            }
            else if (apex == vep[0].Ego)
            {
                apex = vep[1].Ego;
            }
            return apex;
        }

        internal object GetKinshipPivot(Kinship kinship)
        {
            // Walks forward until the first child step, keeping the Other of the last step before
            // it. For roles P, P, C, C the pivot is step 1's Other. Spouse steps do not stop the
            // walk, and with no steps the pivot is ego.
            var path = GetKinshipPath(kinship, false);
            var pivot = ((IKinship)kinship).Ego;
            for (var i = 0; i < path.Length; i++)
            {
                if (Kinship.UnGenderize(path[i].Role) == "C")
                {
                    break;
                }
                pivot = path[i].Other;
            }
            return pivot;
        }

        internal int GetCanonDegree(Kinship kinship)
        {
            // Computed lazily through GetKinshipApex, which fills both degrees. The extra check
            // covers the ego-equals-other return, which assigns neither.
            if (!kinship._canonDegree.HasValue)
            {
                GetKinshipApex(kinship);
                if (!kinship._canonDegree.HasValue)
                {
                    kinship._canonDegree = 0;
                }
            }
            return kinship._canonDegree.Value;
        }

        internal int GetCivilDegree(Kinship kinship)
        {
            // Same lazy fill as GetCanonDegree, sharing one apex computation for both values.
            if (!kinship._civilDegree.HasValue)
            {
                GetKinshipApex(kinship);
                if (!kinship._civilDegree.HasValue)
                {
                    kinship._civilDegree = 0;
                }
            }
            return kinship._civilDegree.Value;
        }

        internal IDictionary<KinshipVertex, KinshipEdge> GetDescendants(AdjacencyGraph<KinshipVertex, KinshipEdge> g, PersonVertex v, bool includeAffines, out PersonVertex mostDistant, out int dist)
        {
            // A depth-first search from v that walks only downward. Edges are blocked by
            // blackening their target before the search would descend into it.
            var dfs = new DepthFirstSearchAlgorithm<KinshipVertex, KinshipEdge>(g);
            var predecessors = new Dictionary<KinshipVertex, KinshipEdge>();
            var distances = new Dictionary<KinshipVertex, int>();
            int distance = 0;
            KinshipVertex furthest = null;
            EdgeAction<KinshipVertex, KinshipEdge> fExamineEdge = e =>
            {
                // 'P' edges lead up to a parents' relationship and are never followed. Without
                // affines, relationship-to-person 'E' edges are also blocked, so from a
                // relationship only its children are reached. A blackened vertex stays finished
                // for the rest of this search, even if another edge reaches it later.
                if (e.Tag == 'P')
                {
                    dfs.VerticesColors[e.Target] = GraphColor.Black;
                } 
                else if (!includeAffines && e.Source is RelationshipVertex && e.Tag == 'E')
                    {
                    dfs.VerticesColors[e.Target] = GraphColor.Black;
                }
            };
            EdgeAction<KinshipVertex, KinshipEdge> fTreeEdge = e =>
            {
                predecessors[e.Target] = e;
                // Only 'C' edges out of a relationship add a generation. For ego -E-> r -C-> child
                // -E-> r2 -C-> grandchild, the depths are 0, 1, 1 and 2. Depths follow the DFS
                // tree and may exceed the shortest route.
                var weight = e.Source is RelationshipVertex && e.Tag != 'E' ? 1 : 0;
                if (!distances.TryGetValue(e.Source, out var currentDistance))
                {
                    distances[e.Source] = currentDistance = 0;
                }
                distances[e.Target] = currentDistance + weight;
                if (distances[e.Target] > distance)
                {
                    distance = distances[e.Target];
                    furthest = e.Target;
                }
            };
            dfs.ExamineEdge += fExamineEdge;
            dfs.TreeEdge += fTreeEdge;
            dfs.Compute(v);
            // furthest changes only when depth grows, which only a weight-one edge into a person
            // can cause. With no descendants it stays null, and so does mostDistant, with dist 0.
            mostDistant = (PersonVertex)(furthest is RelationshipVertex furthestRel ? predecessors[furthestRel].Source : furthest);
            dist = distance;
            return predecessors;
        }

        internal IDictionary<KinshipVertex, KinshipEdge> GetAncestors(AdjacencyGraph<KinshipVertex, KinshipEdge> g, PersonVertex v, bool includeAffines, out PersonVertex mostDistant, out int dist)
        {
            var dfs = new DepthFirstSearchAlgorithm<KinshipVertex, KinshipEdge>(g);
            var predecessors = new Dictionary<KinshipVertex, KinshipEdge>();
            var distances = new Dictionary<KinshipVertex, int>();
            int distance = 0;
            KinshipVertex furthest = null;
            // Mirrors the descendant search. 'C' edges are never followed, and without affines a
            // person's 'E' edge into its own relationship is blocked, so only the 'P' edge upward
            // is taken.
            dfs.ExamineEdge += e =>
            {
                if (e.Tag == 'C')
                {
                    dfs.VerticesColors[e.Target] = GraphColor.Black;
                }
                else if (!includeAffines && e.Source is PersonVertex && e.Tag == 'E')
                    {
                    dfs.VerticesColors[e.Target] = GraphColor.Black;
                }
            };
            dfs.TreeEdge += e =>
            {
                predecessors[e.Target] = e;
                var weight = 0;
                // A generation is added when a relationship that was reached by a 'P' edge leads
                // on to a person. For ego -P-> r -E-> father, r's predecessor is the 'P' edge, so
                // the father is at depth 1. A relationship reached through a spouse 'E' edge adds
                // nothing.
                if (e.Source is RelationshipVertex && predecessors.TryGetValue(e.Source, out var bExplicitSpouse))
                {
                    weight += bExplicitSpouse.Tag == 'E' ? 0 : 1;
                }
                if (!distances.TryGetValue(e.Source, out var currentDistance))
                {
                    distances[e.Source] = currentDistance = 0;
                }
                distances[e.Target] = currentDistance + weight;
                if (distances[e.Target] > distance)
                {
                    distance = distances[e.Target];
                    furthest = e.Target;
                }
            };
            dfs.Compute(v);
            mostDistant = (PersonVertex)(furthest is RelationshipVertex furthestRel ? predecessors[furthestRel].Source : furthest);
            dist = distance;
            return predecessors;
        }

        internal AdjacencyGraph<KinshipVertex, KinshipEdge> GetAncestorGraph(AdjacencyGraph<KinshipVertex, KinshipEdge> graph)
        {
            // The clone is filtered and returned, leaving _graph untouched.
            var copy = graph.Clone();
            copy.RemoveEdgeIf(edge =>
            {
                // Removing person-to-relationship 'E' edges and all 'C' edges leaves only child
                // -P-> relationship -E-> parent. Every remaining route therefore climbs, and each
                // generation costs two edges.
                if (edge.Tag == 'E' && edge.Target is RelationshipVertex)
                {
                    return true;
                }
                if (edge.Tag == 'C')
                {
                    return true;
                }
                return false;
            });
            return copy;
        }

        internal AdjacencyGraph<KinshipVertex, KinshipEdge> GetDescendantGraph(AdjacencyGraph<KinshipVertex, KinshipEdge> graph)
        {
            var copy = graph.Clone();
            copy.RemoveEdgeIf(edge =>
            {
                // The mirror of GetAncestorGraph keeps only person -E-> relationship -C-> child,
                // so every route descends.
                if (edge.Tag == 'E' && edge.Source is RelationshipVertex)
                {
                    return true;
                }
                if (edge.Tag == 'P')
                {
                    return true;
                }
                return false;
            });
            return copy;
        }

        internal Kinship[] GetCycles(AdjacencyGraph<KinshipVertex, KinshipEdge> graph)
        {
            List<Kinship> cycles = new List<Kinship>();

            // A depth-first search over every vertex. Each back edge closes a loop through the
            // current DFS tree.
            var dfs = new DepthFirstSearchAlgorithm<KinshipVertex, KinshipEdge>(graph);
            var pre = new VertexPredecessorPathRecorderObserver<KinshipVertex, KinshipEdge>();
            var preAttached = pre.Attach(dfs);
            dfs.BackEdge += e =>
            {
                // A back edge targets a vertex that is still open, which already has a predecessor
                // unless it is where its DFS tree started. Only in that case is the back edge
                // recorded, so the path can be traced.
                if (!pre.VerticesPredecessors.ContainsKey(e.Target))
                {
                    pre.VerticesPredecessors.Add(e.Target, e);
                }
                pre.VerticesPredecessors.TryGetPath(e.Target, out var path);
                // Each cycle is expressed as a kinship from the target to itself. Because links
                // are paired opposite edges, whenever one edge of a pair is a tree edge, its
                // reverse is reported here as a back edge.
                cycles.Add(new Kinship(_data, e.Target, e.Target, path));


                // Traces every out-edge of the back edge's source, for inspection alongside the
                // cycle.
                foreach (var e2 in graph.OutEdges(e.Source))
                {
                    Trace.WriteLine($"{e2.Source.Data} => {e2.Target.Data} ({e2.Tag})");
                }
            };
            try
            {
                dfs.Compute();
            }
            finally
            {
                preAttached.Dispose();
            }

            return cycles.ToArray();
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method from builds without DEBUG
        /// defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void ReportCycles(AdjacencyGraph<KinshipVertex, KinshipEdge> graph)
        {
            var cycles = GetCycles(graph);
            foreach (var cycle in cycles)
            {
                Trace.WriteLine("CYCLE:");
                var path = GetKinshipPath(cycle, true);
                foreach (var k in path)
                {
                    Trace.WriteLine(string.Format("{0} ({1})", k.Other, k));
                }
            }
        }

        /// <summary>
        /// Returns the shortest path to the furthest descendant according to this ancestor.  The algorithm
        /// works by processing an acyclic graph of descendants from the source node, so it returns the most
        /// distant shortest path.  Cyclic descendants or affines are not considered.
        /// </summary>
        internal Kinship GetFurthestDescendant(PersonID ego)
        {
            // The indexer throws for an unregistered person.
            PersonVertex vEgo = _pvertices[ego];
            AdjacencyGraph<KinshipVertex, KinshipEdge> graph = GetDescendantGraph(_graph);
            return GetFurthestRelative(vEgo, graph);
        }

        /// <summary>
        /// Returns the shortest path to the furthest ancestor according to this relative.  The algorithm
        /// works by processing an acyclic graph of ancestors from the source node, so it returns the most
        /// distant shortest path.  Cyclic ancestors are not considered.
        /// </summary>
        internal Kinship GetFurthestAncestor(PersonID ego)
        {
            // Like GetFurthestDescendant, but searching the upward-only graph.
            PersonVertex vEgo = _pvertices[ego];
            AdjacencyGraph<KinshipVertex, KinshipEdge> graph = GetAncestorGraph(_graph);
            return GetFurthestRelative(vEgo, graph);
        }

        private Kinship GetFurthestRelative(PersonVertex ego, AdjacencyGraph<KinshipVertex, KinshipEdge> dag)
        {
            // CriticalDistance makes the algorithm keep the longest route to each vertex rather
            // than the shortest. A cycle in the filtered graph makes its topological sort throw,
            // and the exception leaves after the observers are detached.
            var ex = new DagShortestPathAlgorithm<KinshipVertex, KinshipEdge>(dag, e => 1, QuikGraph.Algorithms.DistanceRelaxers.CriticalDistance);
            var vpr = new VertexPredecessorRecorderObserver<KinshipVertex, KinshipEdge>();
            // These distances count edges along the recorded tree, so each generation adds 2.
            var vdr = new VertexDistanceRecorderObserver<KinshipVertex, KinshipEdge>(e => 1);
            var vdrAttached = vdr.Attach(ex);
            var vprAttached = vpr.Attach(ex);
            try
            {
                ex.Compute(ego);
                // A null result, when no person lies beyond ego, makes this method return null.
                var vFurthest = GetFurthestVertex(vdr.Distances);
                if (vFurthest != null)
                {
                    IEnumerable<KinshipEdge> path;
                    vpr.VerticesPredecessors.TryGetPath(vFurthest, out path);
                    return new Kinship(_data, ego, vFurthest, path);
                }
                return null;
            }
            catch{
                throw;
            }
            finally
            {
                vdrAttached.Dispose();
                vprAttached.Dispose();
            }
        }

        private PersonVertex GetFurthestVertex(IDictionary<KinshipVertex, double> distances)
        {
            // Only person vertices with a strictly larger distance replace the current best, so
            // ego at distance 0 is never picked. Ties keep the first one enumerated, and if
            // nothing exceeds 0 the result is null.
            double maxPath = 0.0f;
            PersonVertex pvMax = null;
            foreach (var k in distances)
            {
                if (k.Key is PersonVertex && k.Value > maxPath)
                {
                    maxPath = k.Value;
                    pvMax = k.Key as PersonVertex;
                }
            }
            return pvMax;
        }

        internal int CountGenerations(Kinship kinship)
        {
            // Counts parent edges as +1 and child edges as −1, ignoring spouse edges. For ego -P->
            // r1 -E-> parent -P-> r2 -C-> aunt -E-> r3 -C-> cousin, the tags P, E, P, C, E, C net
            // to 0. The absolute value makes direction irrelevant.
            int degrees = 0;
            var vEnd = kinship._other;
            foreach (var e in kinship._path)
            {
                if (e.Tag == 'P')
                {
                    degrees++;
                }
                else if (e.Tag == 'C')
                {
                    degrees--;
                }
                var vNext = e.Source;
            }
            return Math.Abs(degrees);
        }

        [Conditional("DEBUG")]
        private void ReportKinship(Kinship k)
        {
            // Like ReportCycles, calls are compiled only into DEBUG builds.
            Trace.WriteLine("KINSHIP:");
            Trace.WriteLine(string.Format("  Ego: {0}\n  Target: {1}\n  Kinship: {2} ({3})", k._ego.Data, k._other.Data, k, ((IKinship)k).Role));
            var path = GetKinshipPath(k, true);
            for (int i = 0; i < path.Length; i++)
            {
                Trace.WriteLine(string.Format("  {0} - {2} ({1})", path[i].Other, path[i], path[i].Other is IRelationship ? (int?)((IRelationship)path[i].Other).ID : path[i].Other is IPerson ? (int?)((IPerson)path[i].Other).ID : null));
            }
        }

        internal int CountGenerations(PersonID ego, bool includeDescendants, bool includeAncestors)
        {
            PersonVertex vEgo = _pvertices[ego];
            PersonVertex vd, va;
            var descGen = 0;
            var ancGen = 0;
            // Descends from ego, spouses included, to find the deepest descendant, then climbs
            // from that descendant, or from ego if it has none. A lone parent with one child gives
            // ancGen 1 from the child, so the result is 2 generations.
            var desc = GetDescendants(_graph, vEgo, true, out vd, out descGen);
            var anc = GetAncestors(_graph, vd == null ? vEgo : vd, true, out va, out ancGen);

            IEnumerable<KinshipEdge> path;
            anc.TryGetPath(va, out path);

            // Adding one counts the starting generation itself, so a person with no relatives
            // gives 1.
            return ancGen + 1;
        }

        /// <summary>
        /// Returns all descendants of the given person, recursively.
        /// </summary>
        internal IKinship[] GetDescendants(PersonID ego)
        {
            // Throws for an unregistered person. The search excludes affines, so spouses of
            // descendants are not listed.
            PersonVertex vEgo = _pvertices[ego];
            PersonVertex vChild;
            int depth = 0;
            List<IKinship> paths = new List<IKinship>();
            var desc = GetDescendants(_graph, vEgo, false, out vChild, out depth);

            // We can't use predecessors here, since we're removing spouse degrees and thus relationship
            // vertex degrees, that frequently exist as predecessors of descendants.
            foreach (var kvp in desc.Values)
            {
                IEnumerable<KinshipEdge> path;
                // Predecessor edges also target relationship vertices, so only person targets
                // become kinships, each with the full path from ego.
                if (kvp.Target is PersonVertex && desc.TryGetPath(kvp.Target, out path))
                {
                    IKinship k = new Kinship(_data, vEgo, kvp.Target, path);
                    paths.Add(k);
                }
            }

            return paths.ToArray();
        }

        internal IKinship[] GetAncestors(PersonID ego)
        {
            // Like GetDescendants, but climbing, with affines excluded.
            PersonVertex vEgo = _pvertices[ego];
            PersonVertex vChild;
            int depth = 0;
            List<IKinship> paths = new List<IKinship>();
            var anc = GetAncestors(_graph, vEgo, false, out vChild, out depth);

            // We can't use predecessors here, since we're removing spouse degrees and thus relationship
            // vertex degrees, that frequently exist as predecessors of descendants.
            foreach (var kvp in anc.Values)
            {
                IEnumerable<KinshipEdge> path;
                // Only person vertices become results, each with its full path from ego.
                if (kvp.Target is PersonVertex && anc.TryGetPath(kvp.Target, out path))
                {
                    IKinship k = new Kinship(_data, vEgo, kvp.Target, path);
                    paths.Add(k);
                }
            }

            return paths.ToArray();
        }

        #endregion

        #region Sanitization

        /// <summary>
        /// These are just easy things to strip from generated kinships that don't really add much
        /// to clarity.
        /// </summary>
        internal static string ReduceTerm(string term)
        {
            // Only an exact two-letter string listed here is folded into one letter. Any other
            // string, including a longer role, is returned unchanged, and a null term falls to the
            // default case and comes back null.
            switch (term)
            {
                // For example, "FS" returns "B", "EC" returns "C" and "HH" returns "H".
                case "PE":
                    return "P";
                case "PH":
                case "ME":
                case "MH":
                case "FH":
                    return "F";
                case "PW":
                case "FE":
                case "FW":
                case "MW":
                    return "M";
                case "PC":
                case "FC":
                case "MC":
                    return "G";
                case "PS":
                case "FS":
                case "MS":
                    return "B";
                case "PD":
                case "MD":
                case "FD":
                    return "Z";
                case "EC":
                case "HC":
                case "WC":
                    return "C";
                case "ES":
                case "HS":
                case "WS":
                    return "S";
                case "ED":
                case "HD":
                case "WD":
                    return "D";

                case "HE":
                case "WE":
                case "EE":
                    return "E";
                case "EH":
                case "WH":
                case "HH":
                    return "H";
                case "EW":
                case "HW":
                case "WW":
                    return "W";
                default:
                    return term;
            }
        }

        #endregion

    }

}
