/*
 * Serves places and keeps two in-memory structures in step with the database: a map from encoded,
 * code-free names to place IDs, and a graph of places linked parent to child by place code.
 * Construction subscribes to PlaceSaved and, unless the database is syncing, fills both structures
 * on a background task. Any method that reads or changes them first calls
 * WaitingWhileGraphgCreated, which waits for that task or builds everything synchronously if no
 * task was started. Vertices with no ID are placeholders for ancestors known only by code. They
 * are removed once their last child goes, and root, child and parent queries resolve them through
 * the place authority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.DF;
using TaldaTor.Shared.Migration;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Migration;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using QuikGraph;
using FTM.Data.NextDB;
using System.Threading.Tasks;
using DataObjectProvider = FTM.Data.DF.DataObjectProvider;

namespace FTM.Data
{
    [System.Diagnostics.DebuggerDisplay (@"{Id = {Id}, Code = {Code}")]
    internal class PlaceVertex
    {
        public TaldaTor.Shared.Interfaces.PlaceID Id { get; set; }
        public int Code { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay (@"{Source.Place} -> {Target.Place}")]
    internal class PlaceEdge : TaggedEdge<PlaceVertex, char>
    {
        public PlaceEdge (PlaceVertex source, PlaceVertex target, char label) : base (source, target, label) { }
    }

    internal class PlaceGraph : BidirectionalGraph<PlaceVertex, PlaceEdge>
    {
        public PlaceGraph () { }

        public PlaceGraph (bool allowParallelEdges) : base (allowParallelEdges) { }

        public PlaceGraph (bool allowParallelEdges, int vertexCapacity) : base (allowParallelEdges, vertexCapacity) { }
    }

    /// <summary>
    /// Manages instances of <see cref="FtmPlace"/> class.
    /// </summary>
    /// <list type="table">
    /// <item>
    /// Pattern:		Manager
    /// </item>
    /// <item>
    /// Responsibility:	Provides a mapping from DB Places to
    ///                 <see cref="FTM.Shared.PlaceData"/> 
    ///                 and provides an API for working with places.
    /// </item>
    /// </list>
    /// 
    public class FtmPlaceManager : PlaceManager, IFtmPlaceManager
    {
        /// <summary>
        /// Edges run from parent to child with label 'C'; the code expects at most one incoming
        /// edge per vertex, since parent lookups use InEdges(...).SingleOrDefault().
        /// </summary>
        internal PlaceGraph _graph = new PlaceGraph ();
        /// <summary>
        /// A null value means no build was started, for example when the manager was created during
        /// a sync.
        /// </summary>
        Task _creatingGraphTask = null;
        /// <summary>
        /// Holds the first ID seen for each encoded name; later places with the same name are not
        /// stored. It stays null until the background task or WaitingWhileGraphgCreated assigns it.
        /// </summary>
        Dictionary<string, TaldaTor.Shared.Interfaces.PlaceID> _names;
        /// <summary>
        /// Only vertices with a positive code are indexed here, and one code can list several
        /// vertices, one per distinct ID.
        /// </summary>
        Dictionary<int, List<PlaceVertex>> _verticesByCode = new Dictionary<int, List<PlaceVertex>> ();
        /// <summary>
        /// Only vertices with a positive ID are indexed here.
        /// </summary>
        Dictionary<TaldaTor.Shared.Interfaces.PlaceID, PlaceVertex> _verticesById = new Dictionary<TaldaTor.Shared.Interfaces.PlaceID, PlaceVertex> ();
        PlaceAuthority _pauth = new PlaceAuthority();
        PlaceList _defaultSorted = null;
        FTM.Data.NextDB.Managers.IDbPlaceManager _dbPlaceManager;
        private IManagersProvider _managersProvider;
        internal FtmPlaceManager (IManagersProvider managersProvider)
            : base (new DFPlaceProvider (managersProvider.NextDB.DbPlaceManager), new DictionaryCache<IPlace> ())
        {
            _dbPlaceManager = managersProvider.NextDB.DbPlaceManager;
            _managersProvider = managersProvider;
            // The handler goes through the weak-event helper, and Dispose removes it the same way,
            // before Initialize starts the graph build.
            WeakEventManagerHelper.AddHandler<IDbPlaceManager, DataEventArgs> (_dbPlaceManager, "PlaceSaved", DB_PlaceSaved);
            Initialize ();
        }

        protected override void Dispose (bool disposing)
        {
            if (disposing)
            {
                WeakEventManagerHelper.RemoveHandler<IDbPlaceManager, DataEventArgs> (_dbPlaceManager, "PlaceSaved", DB_PlaceSaved);
            }
            base.Dispose (disposing);
        }

        public IDbPlaceManager DbManager => _dbPlaceManager;

        /// <summary>
        /// The arrays in OldValues and NewValues carry the ID at index 0 and the encoded name at
        /// index 1. A rename therefore removes the old lookup and then adds the new one, and a save
        /// with no NewValues also evicts the cached place.
        /// </summary>
        private void DB_PlaceSaved (object sender, DataEventArgs e)
        {
            var place = Get (e.Data.ID) as FtmPlace;
            place?.OnRecordSaved (e);

            if (e.OldValues != null)
            {
                var oldId = (int)((object[])e.OldValues)[0];
                DeletePlace (oldId);
                // A null stored name decodes as an empty string, so it is never passed on as null.
                var name = ((string)((object[])e.OldValues)[1] ?? string.Empty).DecodePlaceName ();
                // This wait must come before RemoveLookup, because the background build writes the
                // same dictionaries and the graph.
                WaitingWhileGraphgCreated ();
                RemoveLookup (name, oldId);
            }

            if (e.NewValues != null)
            {
                AddPlace (e.Data.ID);
                var name = ((string)((object[])e.NewValues)[1] ?? string.Empty).DecodePlaceName ();
                WaitingWhileGraphgCreated ();
                AddLookup (name, e.Data.ID);
            }

            if (e.NewValues == null)
            {
                // Invalid IDs have no cache key (see GetCacheKey), so for them nothing is evicted.
                var key = Cache != null ? GetCacheKey (e.Data.ID) : null;
                if (key != null)
                    (Cache.Remove (key) as IDisposable)?.Dispose ();
            }
        }

        void Initialize ()
        {
            // While syncing, no task is started and _creatingGraphTask stays null, so the first
            // graph query later builds everything synchronously.
            if (_managersProvider.NextDB.Syncing)
                return;
            _creatingGraphTask = Task.Factory.StartNew (() =>
            {
                var objectsCount = DbManager.ObjectsCount;
                _names = new Dictionary<string, TaldaTor.Shared.Interfaces.PlaceID> (objectsCount);
                // Places are read in pages: for 250 objects the ranges start at 0, 100 and 200,
                // and each request asks for 100.
                var rangStep = 100;
                for (var i = 0; i < objectsCount; i += rangStep)
                {
                    var count = rangStep;
                    foreach (var dbPlace in DbManager.GetRangOfPlaces (i, count))
                    {
                        var id = dbPlace.ID;
                        var name = dbPlace.Name.DecodePlaceName ();
                        AddLookup (name, id);
                    }
                }
            }).IgnoreExceptions ();
        }

        [Obsolete ("XYZ.RT - need to change 'ID' type to long instead of PlaceID")]
        protected override string GetCacheKey (TaldaTor.Shared.Interfaces.PlaceID id)
        {
            // A null key for an invalid ID tells callers such as DB_PlaceSaved to skip the cache.
            return id.IsValid ? base.GetCacheKey (id) : null;
        }

        /// <summary>
        /// Returns list of all ifamilynew places.
        /// </summary>
        /// <returns></returns>
        [Obsolete ("XYZ.RT: Should be removed")]
        protected override IList<IPlace> InnerGetAll ()
        {
            var dbPlaces = DbManager.GetAll ().ToList ();
            var places = dbPlaces.ConvertAll<IPlace> (delegate (IDbPlace dbPlace) { return Inflate (dbPlace.ID, dbPlace); });
            return places;
        }

        public override IPlace Find (IPlaceName name)
        {
            IPlace found = null;
            if (name != null)
            {
                // The search goes through the database provider by encoded name, not through the
                // in-memory _names map.
                var plname = name.EncodePlaceName ();
                try
                {
                    var id = _dbPlaceManager.PlaceProvider.GetIdByPlaceName (plname);
                    found = Get ((PlaceID)(int)id);
                    // A name that carries a code only matches a place with that same code; without
                    // a code, any place with the encoded name matches. With no place of that name
                    // (or when the lookup throws ObjectNotFoundException), null is returned.
                    if (found != null && name.Code.HasValue && name.Code != found.Code)
                        found = null;
                }
                catch (DataObjectProvider.ObjectNotFoundException) { }
            }
            return found;
        }

        public IPlace FindExact (IPlaceName name)
        {
            // Unlike Find(IPlaceName), this tests IPlaceName.Equals against each place's full Name
            // through the predicate overload.
            return Find (pl => name.Equals (pl.Name));
        }

        public override int GetReferenceCount (IPlace place)
        {
            // The ID goes to int and then to long for the provider, and the count is narrowed back
            // to int.
            return (int)_dbPlaceManager.PlaceProvider.GetCountOfReferencesToPlace ((long)(int)place.ID);
        }

        /// <summary>
        /// With includeChildren the place's own references come first, followed by those of each
        /// child in graph order. Each child is called recursively with includeChildren set, so
        /// every descendant is covered.
        /// </summary>
        public override IList<object> GetReferences (IPlace place, bool includeChildren = false)
        {
            IList<object> res;

            var list = new List<object> (GetReferences (place));
            if (includeChildren)
            {
                foreach (var child in GetChildren (place))
                {
                    list.AddRange (GetReferences (child, true));
                }
            }
            res = list;
            return res;
        }

        /// <summary>
        /// For an FtmPlace, the references are the facts whose records point at this place, each
        /// resolved through the fact manager; facts the manager does not return are skipped. Any
        /// other IPlace falls back to the base lookup.
        /// </summary>
        private IEnumerable<object> GetReferences (IPlace place)
        {
            if (place is FtmPlace)
            {
                var list = ((FtmPlace)place).Record.ReferencingFacts;
                var result = new List<object> (list.Count);
                foreach (IDbFact dbFact in list)
                {
                    IFact iFact = this._managersProvider.FactManager.Get (dbFact.ID);
                    if (iFact != null)
                        result.Add (iFact);
                }
                return result;
            }
            return base.GetReferences (place, false);
        }

        /// <summary>
        /// Returns null when the store is read-only or the data or its name is null. If Find
        /// already matches the name, and its code when one is given, that place is returned instead
        /// of creating a duplicate.
        /// </summary>
        protected override IPlace InnerCreate (Place data)
        {
            if (_managersProvider.CheckReadOnly ())
                return null;

            IPlace place = null;
            if (!IsEmpty (data))
            {
                if ((place = Find (data.Name)) == null)
                {
                    var obj = _dbPlaceManager.CreatePlace (data.Name);
                    place = Inflate (obj.ID, obj);
                }
            }
            return place;
        }

        private bool IsEmpty (Place pl)
        {
            if (pl == null)
                return true;

            if (pl.Name == null)
                return true;

            return false;
        }

        /// <summary>
        /// Marks the specified Place as deleted. 
        /// </summary>
        /// <param name="item">'Place' to be deleted.</param>
        /// <returns>Deleted place.</returns>
        protected override Place InnerDelete (IPlace item)
        {
            if (_managersProvider.CheckReadOnly ())
                return null;

            // The snapshot is taken before the record is removed, so the returned Place still
            // carries the name and ID. It is nulled if the data is not available. The cast to
            // FtmPlace throws for any other IPlace type.
            var ret = CreatePlaceFromIPlace (item);

            var pl = (FtmPlace)item;
            try
            {
                _dbPlaceManager.RemoveObject (pl.Record);
            }
            catch (DataObjectProvider.DataIsNotAvailableException)
            {
                ret = null;
            }
            return ret;
        }

        protected override IPlace InnerGet (PlaceID id)
        {
            IPlace place = null;
            // When the database has no place with this ID, null is returned without inflating.
            var location = _dbPlaceManager.Get (id);
            if (location != null)
                place = Inflate (location.ID, location);
            return place;
        }

        protected override IPlace InnerInflate (PlaceID id, object dbObj)
        {
            return new FtmPlace (_managersProvider, dbObj as IDbPlace);
        }

        private void AddPlace (TaldaTor.Shared.Interfaces.PlaceID id)
        {
            if (_defaultSorted != null)
            {
                _defaultSorted.Add (id);
            }
        }

        private void DeletePlace (TaldaTor.Shared.Interfaces.PlaceID id)
        {
            if (_defaultSorted != null)
            {
                _defaultSorted.Remove (id);
            }
        }

        private void AddLookup (IPlaceName name, TaldaTor.Shared.Interfaces.PlaceID id)
        {
            // The key drops code, latitude and longitude, so "Paris" with code 12 and "Paris" with
            // no code share one entry.
            var encodedName = GetCodeAgnosticPlaceName (name).EncodePlaceName ();
            if (!_names.ContainsKey (encodedName))
            {
                _names.Add (encodedName, id);
            }
            try
            {
                // A missing code becomes 0, which FindVertex handles only through the ID index.
                int code = name.Code.GetValueOrDefault ();

                PlaceVertex partialMatchVertex;
                var vertex = FindVertex (code, id, out partialMatchVertex);

                // Adopts an ID-less placeholder. For example, a child with code 12 whose authority
                // parent is 5 may have created a placeholder {Code=5} earlier. When a place with
                // code 5 arrives, FindVertex reports that placeholder as a partial match and it
                // takes the new ID instead of a second vertex being added.
                if (partialMatchVertex != null && partialMatchVertex.Id == default(PlaceID) && id > 0)
                {
                    partialMatchVertex.Id = id;
                    return;
                }

                if (vertex == null)
                {
                    // it can be -1. 

                    vertex = new PlaceVertex () { Id = id, Code = code };
                    AddVertex (vertex);
                    // Code 0 means no code and -1 means the parent is unknown, so those vertices
                    // stay roots. A code of -7 names parent code 7 directly (see ConnectToParent).
                    if (code > 0 || code < -1)
                    {
                        ConnectToParent (vertex);
                    }
                }
            }
            catch
            {
            }
        }


        private void AddVertex (PlaceVertex vertex)
        {
            // The graph insert comes first; the duplicate-ID check below only stops the vertex
            // from being added again to the code list and the ID index.
            _graph.AddVertex (vertex);
            if (vertex.Code > 0)
            {
                List<PlaceVertex> verticies;
                if (!_verticesByCode.TryGetValue (vertex.Code, out verticies))
                {
                    verticies = new List<PlaceVertex> ();
                    _verticesByCode.Add (vertex.Code, verticies);
                }
                if (verticies.Any (v => v.Id == vertex.Id))
                    return;
                verticies.Add (vertex);
            }
            if (vertex.Id > 0)
            {
                _verticesById.Add (vertex.Id, vertex);
            }
        }

        private IList<PlaceVertex> FindVerticesByCode (int code)
        {
            List<PlaceVertex> vertices;
            if (_verticesByCode.TryGetValue (code, out vertices))
                return vertices;
            // The empty list returned here is not stored, so removing from it changes no index.
            return new List<PlaceVertex> ();
        }

        private PlaceVertex ConnectToParent (PlaceVertex v)
        {
            // A positive code asks the place authority for its parent code, and a negative code is
            // negated. Code 12 might yield 5 from the authority, and -7 yields 7; a result of 0 or
            // less means no parent edge is added.
            int parentCode = v.Code > 0 ? _pauth.GetParentId (v.Code) : -1*v.Code;
            PlaceVertex parent = null;
            if (parentCode > 0)
            {
                parent = FindVerticesByCode (parentCode).FirstOrDefault ();
                // If no vertex has the parent code, an ID-less placeholder is created and
                // connected in turn, so the whole ancestor chain up to a root is built on demand.
                // An existing vertex with that code is reused, the first in its list.
                if (parent == null)
                {
                    parent = new PlaceVertex () { Code = parentCode };
                    AddVertex (parent);
                    ConnectToParent (parent);
                }
                _graph.AddEdge (new PlaceEdge (parent, v, 'C'));
            }
            return parent;
        }

        private void DisconnectFromParent (PlaceVertex v)
        {
            // When the parent is left childless and is only a placeholder, it is removed and the
            // walk continues upward, pruning chains of empty ancestors. Removing the code entry
            // drops that code's whole list.
            var edge = _graph.InEdges (v).SingleOrDefault ();
            if (edge != null)
            {
                var parent = edge.Source;
                _graph.RemoveEdge (edge);
                if (_graph.IsOutEdgesEmpty (parent) && parent.Id == default(PlaceID))
                {
                    DisconnectFromParent (parent);
                    if (parent.Code > 0)
                        _verticesByCode.Remove (parent.Code);
                    if (parent.Id > 0)
                        _verticesById.Remove (parent.Id);
                    _graph.RemoveVertex (parent);
                }
            }
        }

        /// <summary>
        /// Among vertices with a positive code, the one whose ID equals id is returned; any other
        /// one (the last checked) becomes the partial match. With no exact match, a valid id found
        /// in the ID index under a different code, for example a place moved from code 12 to 14,
        /// becomes the partial match and null is returned. A vertex found there with the same code
        /// is returned as the match.
        /// </summary>
        private PlaceVertex FindVertex (int code, TaldaTor.Shared.Interfaces.PlaceID id, out PlaceVertex partialMatchVertex)
        {
            partialMatchVertex = null;
            PlaceVertex vertex = null;
            if (code > 0)
            {
                var verticesWithCode = FindVerticesByCode (code);
                if (verticesWithCode.Count > 0)
                {
                    foreach (var v in verticesWithCode)
                    {
                        if (v.Id != id)
                        {
                            partialMatchVertex = v;
                        }
                        else
                        {
                            vertex = v;
                        }
                    }
                }
            }

            // if we've found only partial match or we have a vertex with corr.Id - change vertex
            if (vertex == null && id.IsValid && _verticesById.TryGetValue (id, out vertex) && vertex.Code != code)
            {
                partialMatchVertex = vertex;
                vertex = null;
            }

            return vertex;
        }

        private void RemoveLookup (IPlaceName name, TaldaTor.Shared.Interfaces.PlaceID id)
        {
            var encodedName = GetCodeAgnosticPlaceName (name).EncodePlaceName ();
            // The name entry is dropped whatever ID it maps to.
            if (_names.ContainsKey (encodedName))
            {
                _names.Remove (encodedName);
            }

            try
            {

                int code = name.Code ?? 0;
                
                PlaceVertex partialMatchVertex;
                var vertex = FindVertex (code, id, out partialMatchVertex);

                if (vertex != null)
                {
                    bool deleteVertex = true;
                    // A vertex with children is not simply deleted. If another vertex shares its
                    // code or ID, the children are linked to that one, and their old edges vanish
                    // when this vertex is removed below. Otherwise the vertex keeps its children
                    // and becomes an ID-less placeholder.
                    if (_graph.OutDegree (vertex) > 0)
                    {
                        if (partialMatchVertex != null)
                        {
                            foreach (var e in _graph.OutEdges (vertex))
                            {
                                _graph.AddEdge (new PlaceEdge (partialMatchVertex, e.Target, 'C'));
                            }
                        }
                        else
                        {
                            vertex.Id = default(PlaceID);
                            deleteVertex = false;
                        }
                    }
                    if (deleteVertex)
                    {
                        DisconnectFromParent (vertex);
                        if (code > 0)
                            FindVerticesByCode (code).Remove (vertex);
                        _graph.RemoveVertex (vertex);
                    }
                    // The ID index entry goes whenever a vertex was found, including when it
                    // survives as a placeholder.
                    if (id.IsValid)
                        _verticesById.Remove (id);
                }
            }
            catch 
            {
            }
        }

        public override ICollection<IPlace> GetRootPlaces ()
        {
            return EnumerateRootPlaces ().ToList ();
        }

        private void WaitingWhileGraphgCreated ()
        {
            // Should be called only for DB without grap cache file
            if (_creatingGraphTask == null)
            {
                _names = new Dictionary<string, PlaceID> (DbManager.ObjectsCount);
                foreach (var dbPlace in DbManager.EnumerateAllObjectsUsingNonMainDbAccessor ())
                {
                    var id = dbPlace.ID;
                    var name = dbPlace.Name.DecodePlaceName ();
                    AddLookup (name, id);
                }

                _creatingGraphTask = Task.CompletedTask;
            }

            if (!_creatingGraphTask.IsCompleted)
            {
                try
                {
                    _creatingGraphTask.Wait ();
                }
                catch (AggregateException)
                { 
                    /*It's not matter this exception*/
                }
            }
        }

        /// <summary>
        /// Returns all root (top level) places, which are places without parents.
        /// These are places, such as Countries, etc.
        /// </summary>
        /// <returns>List of all top level places.</returns>
        public override IEnumerable<IPlace> EnumerateRootPlaces ()
        {
            WaitingWhileGraphgCreated ();

            // A root is any vertex with no incoming edge: code 0 or -1 places, top-level
            // placeholders, and places whose authority gives no parent.
            var vert = _graph.Vertices.Where (v => _graph.InEdges (v).Count () == 0);
            foreach (var v in vert)
            {
                if (v.Id.IsValid)
                    yield return Get (v.Id);
                else
                {
                    // A placeholder has no stored place, so the authority's place for its code is
                    // used. Failing that, a Place with the resource's unknown name and that code
                    // is returned.
                    var pl = _pauth.GetPlace (v.Code);
                    if (pl == null)
                        pl = new Place (new PlaceName (Properties.Resources.UnknownPlaceName), v.Code);
                    yield return pl;
                }
            }
        }

        /// <summary>
        /// Returns boolean value indicating if the given place has sub places (children).
        /// </summary>
        /// <param name="place">Place to check for children.</param>
        /// <returns>True if the place has children.</returns>
        public override bool HasChildren (IPlace place)
        {
            // Only places with a positive code can have children in the graph; any other place
            // gives false without waiting.
            if (place.Code.HasValue && place.Code.Value > 0)
            {
                WaitingWhileGraphgCreated ();

                PlaceVertex p;
                var v = FindVertex (place.Code.Value, place.ID, out p);

                if (v != null)
                {
                    return _graph.OutDegree (v) > 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns all children (sub-places) of a given place.
        /// </summary>
        /// <param name="place">Parent place</param>
        /// <returns>List of all sub-places</returns>
        public override ICollection<IPlace> GetChildren (IPlace place)
        {
            if (place != null && place.Code.HasValue && place.Code.Value > 0)
            {
                WaitingWhileGraphgCreated ();

                PlaceVertex p;
                var v = FindVertex (place.Code.Value, place.ID, out p);
                if (v != null)
                {
                    // Children without a positive ID, such as placeholders or vertices whose place
                    // was deleted, are resolved by code through the authority, and those it cannot
                    // resolve are dropped.
                    return _graph.OutEdges (v)
                                 .Select (e => (e?.Target?.Id ?? default(int)) <= 0 ? _pauth.GetPlace (e?.Target?.Code ?? default(int)) : Get (e.Target?.Id ?? default(PlaceID))) // for deleted children
                                 .Where (a => a != null)
                                 .ToList ();
                }
            }
            return new List<IPlace> ();
        }

        /// <summary>
        /// Returns parent of a given place.
        /// </summary>
        /// <param name="place">Child place</param>
        /// <returns>Parent place.</returns>
        public override IPlace GetParent (IPlace place)
        {
            // Places with no code or code 0 have no graph parent. Codes below -1 are looked up
            // too, but FindVertex finds them only through the ID index.
            if (place.Code.HasValue && (place.Code.Value > 0 || place.Code.Value < -1))
            {   // For place with code = -1 parent unknown. 
                
                WaitingWhileGraphgCreated ();

                PlaceVertex p;
                var v = FindVertex (place.Code.Value, place.ID, out p);
                if (v != null)
                {
                    var edge = _graph.InEdges (v).SingleOrDefault ();
                    if (edge != null)
                        return (edge.Source.Id.Value <= 0) ? _pauth.GetPlace (edge.Source.Code) : Get (edge.Source.Id);
                }
            }
            return null;
        }


        /// <summary>
        /// Returns name without any codes.
        /// </summary>
        /// <param name="name">Name to process.</param>
        /// <returns>Name without any code.</returns>
        private IPlaceName GetCodeAgnosticPlaceName (IPlaceName name)
        {
            return new PlaceName (name) { Code = null, Latitude = null, Longitude = null };
        }

        /// <summary>
        /// Creates Place instance from IPlace instance. 
        /// </summary>
        /// <param name="iPlace"></param>
        /// <returns></returns>
        public static Place CreatePlaceFromIPlace (IPlace iPlace)
        {
            // Builds a detached Place from the display name, a new PlaceName made from the source
            // name, and the ID.
            return new Place
            {
                DisplayName = iPlace.DisplayName,
                Name = new PlaceName (iPlace.Name),
                ID = iPlace.ID
            };
        }

        /// <summary>
        /// Serves as the inflating delegate for FtmSortedList, wrapping each database record on
        /// demand.
        /// </summary>
        IPlace InflateImpl (IDbPlace dbPlace)
        {
            return Inflate (dbPlace.ID, dbPlace);
        }

        public Task<IFtmSortedList<IPlace>> GetSortedByName ()
        {
            // The sorted list is kept after the first build, and later calls hand back that same
            // list in a new task.
            if (_listSortedByName != null)
                return Task<IFtmSortedList<IPlace>>.Factory.StartNew (() => _listSortedByName);
            else
            {
                return DbManager
                    .GetSortedByName (true)
                    .IgnoreExceptions ()
                    .ContinueWith (t =>
                    {

                        _listSortedByName = new FtmSortedList<IPlace, IDbPlace> (t.Result, InflateImpl);
                        return _listSortedByName;
                    })
                    .IgnoreExceptions ();
            }
        }

        IFtmSortedList<IPlace> _listSortedByName = null;

        public IEnumerable<System.Linq.IGrouping<string, PlaceName>> GetAllFullPlaceNames ()
        {
            // Places with a null name are skipped. Names are grouped by their string form and
            // ordered case-insensitively under the current culture, and the groups are
            // materialized before returning.
            return GetAll ()
                .Where (p => p?.Name != null)
                .Select (p => new PlaceName (p.Name))
                .GroupBy (n => n.ToString ())
                .OrderBy (g => g.Key, StringComparer.CurrentCultureIgnoreCase)
                .ToList ();
        }
    }
}
