/*
 * Wraps one stored relationship record, a union of two people plus its children, and exposes it
 * through the fact, note, media, citation, kinship and formatting interfaces. Reads and writes go
 * straight to Record, and most setters return early when the provider reports read-only, then save
 * the record at once. Fact, note, media and citation managers are created lazily on first access.
 * The fact manager is driven by the private callbacks below, which inflate facts through a cache
 * shared with the provider's fact manager. Spouse and child changes are mirrored into the kinship
 * builder, and citation writes are routed to the preferred marriage fact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.Kinship;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    /// <summary>
    /// Implements most interfaces explicitly, so callers reach Primary, Secondary, Facts, Notes and
    /// Media only through an IRelationship or container reference.
    /// </summary>
    public class FtmRelationship
        : BaseManaged23<IDbRelationship>, IRelationship, IIdentifiable<RelationshipID>, IFactContainer,
          IEquatable<IRelationship>, ICitationContainer, IMediaContainer, IFormattableEx, IFormattable, INoteContainer
    {
        #region Fields

        /// <summary>
        /// Used by every ToString overload; it can be replaced through the Formatter property.
        /// </summary>
        private FormatInfo _formatter = RelationshipFormatInfo.Default;
        /// <summary>
        /// Stays null until the IFactContainer.Facts getter first builds it, so code inside this
        /// class must not assume it exists.
        /// </summary>
        private FtmFactManager _facts;
        /// <summary>
        /// Created on first access through INoteContainer.Notes.
        /// </summary>
        private NoteManager _notes;
        /// <summary>
        /// Created on first access through IMediaContainer.Media.
        /// </summary>
        private MediaManager _media;
        /// <summary>
        /// Created on first access through Citations.
        /// </summary>
        private FtmCitationManager<IDbRelationship> _citations;
        private IManagersProvider _managersProvider;
        private IKinshipBuilder _kinshipBuilder;
        /// <summary>
        /// This is the same cache instance the provider's FtmFactManager owns, so a fact inflated
        /// here is reused by any other holder of that cache.
        /// </summary>
        private MyCache<IFact> _factCache;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// The cast requires the provider's FactManager to be an FtmFactManager; any other
        /// implementation makes construction throw InvalidCastException.
        /// </summary>
        internal FtmRelationship(IDbRelationship dbRelationship, IManagersProvider managersProvider, IKinshipBuilder kinshipBuilder)
            : base(dbRelationship)
        {
            _managersProvider = managersProvider;
            _kinshipBuilder = kinshipBuilder;
            _factCache = ((FtmFactManager)managersProvider.FactManager).FactCache;
        }

        #endregion Constructor

        #region Overrides

        /// <summary>
        /// Evicts each loaded fact from the shared cache before disposing it, so a later lookup
        /// inflates a fresh object instead of returning a disposed one. If the fact manager was
        /// never created, no facts are evicted.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_facts != null)
                {
                    foreach (var fact in _facts.GetAll())
                    {
                        // remove from cache,
                        // we don't do this somewhere else because the mapping between
                        // people, families and facts is not as direct 
                        _factCache.Remove(GetFactCacheKey((int)fact.ID));

                        (fact as IDisposable).Dispose();
                    }
                }

                if (_notes != null && _notes != null)
                {
                    _notes.Dispose();
                }

                if (_media != null)
                {
                    if (_media != null)
                    {
                        _media.Dispose();
                    }
                }
            }

            base.Dispose(disposing);
        }

        #endregion Overrides

        #region Factory methods

        /// <summary>
        /// Passes this instance's private callbacks into the fact manager, so generic fact
        /// operations such as create, list and delete act on this record.
        /// </summary>
        private void InitializeFacts(IDbRelationship dbObj)
        {
            _facts = new MyFactManager(this, _managersProvider.NextDB.DbFactManager, _managersProvider,
                                       _FactCreate,
                                       _FactDelete,
                                       _FactList,
                                       _FactGet,
                                       _FactAttach,
                                       _FactDetach,
                                       _FactGetPreferred,
                                       _FactSetPreferred,
                                       _FactCount);
        }
        #endregion

        #region IFactContainer Members

        /// <summary>
        /// Built on first access; later calls return the same manager.
        /// </summary>
        FactManager IFactContainer.Facts
        {
            get
            {
                if (_facts == null) InitializeFacts(Record);
                return _facts;
            }
        }

        /// <summary>
        /// Handles fact save events. If the new values are null, or the value at index 1 differs
        /// from this record's ID, the cached fact is evicted. It is also evicted when index 3
        /// changed between the old and new values. Example: saving fact 42 with a new index-1 value
        /// of 7 while Record.ID is 5 removes "Fact:42". The casts assume both entries are boxed
        /// ints.
        /// </summary>
        internal void DB_FactSaved(object sender, DataEventArgs e)
        {
            // Events that carry neither old nor new values leave the cache untouched.
            if (e.NewValues != null || e.OldValues != null)
            {
                if (e.NewValues == null || (int)e.NewValues[1] != Record.ID)
                {
                    _factCache.Remove(GetFactCacheKey(e.Data.ID));
                }
                else if (e.OldValues != null && (int)e.OldValues[3] != (int)e.NewValues[3])
                {
                    _factCache.Remove(GetFactCacheKey(e.Data.ID));
                }
            }
        }

        #endregion

        #region INoteContainer Members

        /// <summary>
        /// Built on first access; later calls return the same manager.
        /// </summary>
        NoteManager INoteContainer.Notes
        {
            get
            {
                if (_notes == null) InitializeNotes(Record);
                return _notes;
            }
        }

        #endregion

        #region IMediaContainer Members

        /// <summary>
        /// Uses MyMediaManager, so GetAll(true) also gathers media from this relationship's facts.
        /// </summary>
        MediaManager IMediaContainer.Media
        {
            get
            {
                if (_media == null) _media = new MyMediaManager(this, _managersProvider);
                return _media;
            }
        }

        #endregion

        #region ICitationContainer Members

        /// <summary>
        /// Public, unlike the other containers. The manager it returns sends writes to the marriage
        /// fact.
        /// </summary>
        public CitationManager Citations
        {
            get
            {
                if (_citations == null) InitializeCitations(Record);
                return _citations;
            }
        }


        private void InitializeNotes(IDbRelationship dbObj)
        {
            _notes = new FtmNoteManager<IDbRelationship>(this, _managersProvider.NextDB.DbNoteManager, _managersProvider);
        }

        private void InitializeCitations(IDbRelationship dbObj)
        {
            _citations = new MyCitationManager(this, _managersProvider);
        }

        #endregion

        #region Spouse order

        /// <summary>
        /// Writes Order1 and saves the record immediately; this setter does not consult
        /// CheckReadOnly.
        /// </summary>
        public int SpouseOrderForPrimary
        {
            get { return Record.Order1; }
            set
            {
                Record.Order1 = value;
                Record.Save();
            }
        }

        /// <summary>
        /// Writes Order2 and saves the record immediately.
        /// </summary>
        public int SpouseOrderForSecondary
        {
            get { return Record.Order2; }
            set
            {
                Record.Order2 = value;
                Record.Save();
            }
        }

        #endregion

        #region IRelationship Members

        /// <summary>
        /// An ID of zero or below means the slot is empty, and the getter returns null without
        /// querying the person manager.
        /// </summary>
        IPerson IRelationship.Primary
        {
            get
            {
                if (Record.Person1ID <= 0) return null;
                return _managersProvider.PersonManager.Get(Record.Person1ID);
            }
            set
            {
                // Read-only mode makes the assignment a silent no-op.
                if (_managersProvider.CheckReadOnly()) return;
                if (value != null)
                {
                    // The ID is saved before the person registers the relationship. The cast
                    // requires value to be an FtmPerson.
                    Record.Person1ID = (int)value.ID;
                    Record.Save();
                    ((FtmPerson)value).AddRelationship(this);
                }
                else
                {
                    // Clearing an empty slot does nothing. Otherwise the current person drops this
                    // relationship before the ID is zeroed and saved.
                    if (Record.Person1ID != 0)
                    {
                        var per = (FtmPerson)_managersProvider.PersonManager.Get(Record.Person1ID);

                        per.RemoveRelationship(this);

                        Record.Person1ID = 0;
                        Record.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Primary, using Person2ID for the second slot.
        /// </summary>
        IPerson IRelationship.Secondary
        {
            get
            {
                if (Record.Person2ID <= 0) return null;
                return _managersProvider.PersonManager.Get(Record.Person2ID);
            }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;
                if (value != null)
                {
                    Record.Person2ID = (int)value.ID;
                    Record.Save();
                    ((FtmPerson)value).AddRelationship(this);
                }
                else
                {
                    if (Record.Person2ID != 0)
                    {
                        var per = (FtmPerson)_managersProvider.PersonManager.Get(Record.Person2ID);

                        per.RemoveRelationship(this);

                        Record.Person2ID = 0;
                        Record.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Status is stored as an int and cast straight to the enum, with no range check.
        /// </summary>
        RelationshipStatus IRelationship.Status
        {
            get { return (RelationshipStatus)Record.Status; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;
                Record.Status = (int)value;
                Record.Save();
            }
        }

        /// <summary>
        /// A stored 0 maps to RelationshipNature.Unknown. Any other value is cast directly.
        /// </summary>
        RelationshipNature IRelationship.Nature
        {
            get
            {
                return Record.Nature == 0 ?
                    RelationshipNature.Unknown :
                    (RelationshipNature)Record.Nature;
            }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;
                Record.Nature = (int)value;
                Record.Save();
            }
        }

        bool IRelationship.IsLivingPersonInRelationship => Record.IsLivingPersonInRelationship;

        /// <summary>
        /// Formats the record ID with the union auto-reference pattern.
        /// </summary>
        string IRelationship.GetAutoReferenceNumber()
        {
            return string.Format(RINFormatInfo.AutoRINUnionFormat, Record.ID);
        }

        /// <summary>
        /// Appends a child link. The new order is the highest existing order plus one, or 0 when
        /// all existing orders are 0. Example: orders 1, 2 and 3 give the new child 4, while 0, 0
        /// and 0 give it 0.
        /// </summary>
        IChild IRelationship.AddChild(IPerson person)
        {
            if (_managersProvider.CheckReadOnly())
            {
                return null;
            }

            // Get the maxmimum order
            int order = 0;
            // Null links are skipped before taking the maximum.
            var dbChildRelationships = Record?.ChildRelationships;
            if (dbChildRelationships != null && dbChildRelationships.Count > 0)
            {
                order = dbChildRelationships
                    .Where(c => c != null)
                    .Max(c => c.Order);
            }

            // A person that is not an FtmPerson yields no database record, so dbChild stays null.
            IDbPerson dbPerson = (person as FtmPerson)?.Record;
            IDbChildRelationship dbChild = null;
            if (dbPerson != null)
            {
                dbChild = Record?.CreateChildRelationship(dbPerson);
            }

            if (dbChild != null)
            {
                // if order == 0, either we have no children or they are not using order database,
                // either way, the new child's order should be 0
                // otherwise, this child is last
                dbChild.Order = order == 0 ? 0 : order + 1;
                dbChild.Save();
            }

            if (dbPerson != null)
            {
                // The first parentage a person receives becomes their preferred one. Existing
                // preferences are kept.
                if (dbPerson.PreferredChildRelationship == null)
                {
                    dbPerson.PreferredChildRelationship = dbChild;
                    dbPerson.Save();
                }
            }

            if (person != null)
            {
                // The kinship graph is updated whenever a person was given, even if no child
                // record was created.
                _kinshipBuilder.AddChild((RelationshipID)ID, person.ID);
            }

            return _managersProvider.FtmChildRelationshipManager.CreateChild(dbChild);
        }

        /// <summary>
        /// Places a person into a slot. Role "H" targets Primary and "W" targets Secondary.
        /// Otherwise a male fills Primary if it is empty, else Secondary. Any other sex fills
        /// Secondary if it is empty, else Primary. The slots are then swapped so a male leads where
        /// possible. Example: Primary holds a female and a male is added with no role, so he lands
        /// in Secondary, the swap fires, and he ends up in Primary.
        /// </summary>
        void IRelationship.AddPerson(string role, IPerson person)
        {
            if (_managersProvider.CheckReadOnly()) return;

            IRelationship rel = this;

            if (role.Equals("H"))
            {
                rel.Primary = person;
            }
            else if (role.Equals("W"))
            {
                rel.Secondary = person;
            }
            else if (person.Sex == Sex.Male)
            {
                if (Record.Person1ID <= 0)
                    rel.Primary = person;
                else
                    rel.Secondary = person;
            }
            else // female
            {
                if (Record.Person2ID <= 0)
                    rel.Secondary = person;
                else
                    rel.Primary = person;
            }

            // just for display, we need to ensure the husband is first unless thats not possible.
            Sex sexHusband = rel.Primary != null ? rel.Primary.Sex : Sex.Unknown;
            Sex sexWife = rel.Secondary != null ? rel.Secondary.Sex : Sex.Unknown;

            // Husband first means a male goes in Primary and a female in Secondary. The swap is
            // applied when a male sits in Secondary and Primary is not male, or a female sits in
            // Primary and Secondary is not female.
            bool flip = false;
            // When both slots hold males, or both hold females, no swap happens, because each
            // condition needs the other slot to differ.
            if (sexWife == Sex.Male && sexHusband != Sex.Male)
            {
                flip = true; // male wife, flip
            }
            else if (sexHusband == Sex.Female && sexWife != Sex.Female)
            {
                flip = true; // female husband, flip
            }

            if (flip)
            {
                // Each assignment runs the property setter, so the swap saves the record twice and
                // re-registers each person with this relationship.
                IPerson tmp = rel.Primary;
                rel.Primary = rel.Secondary;
                rel.Secondary = tmp;
            }

            // Uses the final relationship ID after any swap. person.ID requires a non-null person
            // here.
            _kinshipBuilder.AddSpouse(rel.ID, person.ID);
        }

        /// <summary>
        /// Removes the child link for one person. Nothing happens if no link matches. The kinship
        /// graph is updated before the link is deleted.
        /// </summary>
        void IRelationship.RemoveChild(IPerson person)
        {
            if (_managersProvider.CheckReadOnly())
            {
                return;
            }

            // The search runs over a copy of the record's child links rather than the live list.
            List<IDbChildRelationship> list = new List<IDbChildRelationship>(Record.ChildRelationships);
            IDbChildRelationship item = list.Find(c => (PersonID)c.PersonId == person.ID);

            if (item == null)
            {
                return;
            }

            _kinshipBuilder.RemoveChild((RelationshipID)ID, (PersonID)item.PersonId);

            var cid = item.ID;
            // The link ID is captured first so the person's preferred pointer can be compared
            // after the link is gone.
            Record.Remove(item);

            // the preferred child relationship can still be pointing at something we just deleted
            var childRecord = _managersProvider.NextDB.DbPersonManager.Get((int)person.ID);
            // If the deleted link was preferred, the person falls back to their first remaining
            // child relationship, or to null when none remain.
            if (childRecord.PreferredChildRelationshipId == cid)
            {
                childRecord.PreferredChildRelationship = childRecord.ChildRelationships.Count > 0 ?
                        childRecord.ChildRelationships[0] : null;
                childRecord.Save();
            }
        }

        IList<IChild> IRelationship.GetChildren(bool sort)
        {
            return GetChildren(sort);
        }

        /// <summary>
        /// Only links with a positive PersonId become children. If any link has a nonzero Order,
        /// the list is sorted by Order and the sort flag is ignored. Otherwise sort=true orders by
        /// birth date and sort=false keeps record order. Example: orders 0, 2 and 1 are sorted to
        /// 0, 1 and 2.
        /// </summary>
        internal List<IChild> GetChildren(bool sort)
        {
            IList<IDbChildRelationship> childrelationships = Record.ChildRelationships;
            List<IChild> list = new List<IChild>(childrelationships.Count);
            bool hasOrder = false;

            foreach (IDbChildRelationship dbChildRel in childrelationships)
            {
                if (dbChildRel.PersonId > 0)
                {
                    if (dbChildRel.Order != 0)
                    {
                        hasOrder = true;
                    }

                    FtmChild child = _managersProvider.FtmChildRelationshipManager.CreateChild(dbChildRel);
                    list.Add(child);
                }
            }

            if (hasOrder)
            {
                // List.Sort is unstable, so children with equal Order may come back in any
                // relative order.
                list.Sort((x, y) => ((IOrdered)x).Order.CompareTo(((IOrdered)y).Order));
            }
            else if (sort)
            {
                list.Sort(new ChildDateComparer(FactTypeID.Birth));
            }

            return list;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Example: ID 42 becomes "Fact:42". Every add, lookup and eviction in this class uses this
        /// format.
        /// </summary>
        string GetFactCacheKey(int id)
        {
            return "Fact:" + id.ToString();
        }

        /// <summary>
        /// Returns the cached fact for the record's ID. On a miss, indicated by a null from the
        /// indexer, it inflates a new fact and stores it, so repeated calls share one object.
        /// </summary>
        IFact _Inflate(IDbFact dbObj)
        {
            IFact fact = _factCache[GetFactCacheKey(dbObj.ID)];

            if (fact == null)
            {
                fact = FtmFactInflator.InflateDbFact(_managersProvider, dbObj, null);

                _factCache.Add(GetFactCacheKey(dbObj.ID), fact);
            }

            return fact;
        }

        #endregion

        #region ManagedContainer Base Methods

        /// <summary>
        /// Inflates every fact on the record through the cache, then sorts the results by fact
        /// type.
        /// </summary>
        private IList<IFact> _FactList()
        {
            List<IDbFact> list = new List<IDbFact>(Record.Facts);
            List<IFact> result = new List<IFact>(list.Count);

            foreach (IDbFact item in list)
            {
                result.Add(_Inflate(item));
            }

            result.Sort(new FactTypeComparer());

            return result;
        }

        /// <summary>
        /// Loads the fact by ID, then returns it only if it belongs to this record's facts. A fact
        /// owned by another container, or an unknown ID, gives null.
        /// </summary>
        private IFact _FactGet(FactID id)
        {
            IFact result = null;
            var fact = _managersProvider.NextDB.DbFactManager.Get((int)id);
            if (fact != null && Record.Facts.Any(f => f.ID == fact.ID))
            {
                result = _Inflate(fact);
            }
            return result;
        }

        /// <summary>
        /// Returns null in read-only mode. Fact types without the ManagedByRelationship flag throw.
        /// The record is created, filled from data and saved before it is inflated, so the cache
        /// holds the saved state.
        /// </summary>
        private IFact _FactCreate(FactData data)
        {
            if (_managersProvider.CheckReadOnly())
            {
                return null;
            }

            if (0 == (data.Type.Info & FactTypeInfo.ManagedByRelationship))
            {
                throw new InvalidOperationException("Invalid fact type for a relationship");
            }

            IDbFact dbFact = Record.CreateFact((int)data.ID, (int)data.Type.ID);
            ((FtmFactManager)_managersProvider.FactManager).InitializeDbFactByFactData(dbFact, data);
            dbFact.Save();

            return _Inflate(dbFact);
        }

        /// <summary>
        /// Snapshots the fact's values into a FactData before removing the record, so the returned
        /// data outlives the deletion. The cast requires an FtmFact.
        /// </summary>
        private FactData _FactDelete(IFact fact)
        {
            if (_managersProvider.CheckReadOnly())
            {
                return null;
            }

            FactData result = new FactData();
            ((FtmFactManager)_managersProvider.FactManager).InitializeFactDataByDbFact(result, ((FtmFact)fact).Record);

            _managersProvider.NextDB.DbFactManager.RemoveObject(((FtmFact)fact).Record);

            return result;
        }

        /// <summary>
        /// Links an existing fact record to this relationship and returns the same object. The
        /// result is null only in read-only mode.
        /// </summary>
        private IFact _FactAttach(IFact fact)
        {
            if (_managersProvider.CheckReadOnly())
            {
                return null;
            }

            Record.AddFact(((FtmFact)fact).Record);
            return fact;
        }

        /// <summary>
        /// Unlinks the fact record from this relationship without deleting it.
        /// </summary>
        private IFact _FactDetach(IFact fact)
        {
            if (_managersProvider.CheckReadOnly())
            {
                return null;
            }

            Record.Remove(((FtmFact)fact).Record);
            return fact;
        }


        /// <summary>
        /// An unknown fact type returns null before the record is queried. A type with no preferred
        /// fact also yields null.
        /// </summary>
        private IFact _FactGetPreferred(FactTypeID factTypeID)
        {
            IFactType factType = _managersProvider.FactTypeManager.Get(factTypeID);
            if (factType == null)
            {
                return null;
            }

            IDbFact preferred = Record.GetFactPreferred((int)factTypeID);
            return preferred != null ? _Inflate(preferred) : null;
        }

        /// <summary>
        /// A null fact clears the preference for the type. The result is false only in read-only
        /// mode.
        /// </summary>
        private bool _FactSetPreferred(FactTypeID factTypeID, IFact fact)
        {
            if (_managersProvider.CheckReadOnly()) return false;

            if (fact != null)
            {
                FtmFact f = (FtmFact)fact;
                Record.SetFactPreferred(f.Record);
            }
            else
            {
                Record.ClearFactPreferred((int)factTypeID);
            }
            return true;
        }

        /// <summary>
        /// Counts facts on the record without inflating any of them.
        /// </summary>
        private int _FactCount()
        {
            return Record.FactCount;
        }

        #endregion

        #region IEquatable<IRelationship> Members

        /// <summary>
        /// Equality rests on the ID alone, so any IRelationship with the same ID counts as equal.
        /// </summary>
        public bool Equals(IRelationship other)
        {
            if (other == null) return false;

            return ((IIdentifiable<RelationshipID>)this).ID == other.ID;
        }

        #endregion

        #region IFormattableEx Members

        public override string ToString()
        {
            return _formatter.Format(null, this, null);
        }

        public string ToString(string format)
        {
            return _formatter.Format(format, this, null);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return _formatter.Format(null, this, formatProvider);
        }

        public FormatInfo Formatter
        {
            get { return _formatter; }
            set { this._formatter = value; }
        }

        #endregion

        #region IFormattable Members

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return _formatter.Format(format, this, formatProvider);
        }

        #endregion

        #region IIdentifiable<RelationshipID> Members
        /// <summary>
        /// The explicit ID is the record's int ID cast to RelationshipID.
        /// </summary>
        RelationshipID IIdentifiable<RelationshipID>.ID => (RelationshipID)Record.ID;
        #endregion

        #region Managers composed in relationship

        /// <summary>
        /// A fact manager whose GetPreferred override returns every preferred fact on the record,
        /// inflated through the owning relationship so it shares the same cache.
        /// </summary>
        private class MyFactManager
            : FtmFactManager
        {
            private FtmRelationship _relationship;

            public MyFactManager(FtmRelationship relationship, IDbFactManager factManager, IManagersProvider managersProvider,
                                 DelegateCreate createFunc,
                                 DelegateDelete deleteFunc,
                                 DelegateList listFunc,
                                 DelegateGet getFunc,
                                 DelegateAttach attachFunc,
                                 DelegateDetach detachFunc,
                                 DelegateGetPreferred getPreferredFunc,
                                 DelegateSetPreferred setPreferredFunc,
                                 Func<int> getCountFunc)
                : base(factManager, managersProvider,
                       createFunc, deleteFunc, listFunc,
                       getFunc, attachFunc, detachFunc,
                       getPreferredFunc, setPreferredFunc, getCountFunc)
            {
                _relationship = relationship;
            }

            public override IList<IFact> GetPreferred()
            {
                return new List<IDbFact>(_relationship.Record.PreferredFacts)
                        .ConvertAll(dbFact => _relationship._Inflate(dbFact));
            }
        }

        private class MyMediaManager
            : FtmMediaManager<IDbRelationship>
        {
            public MyMediaManager(FtmRelationship relationship, IManagersProvider managersProvider)
                : base(managersProvider, relationship)
            {
            }

            /// <summary>
            /// A shallow call returns only the relationship's own media. A deep call also appends
            /// the deep media of each fact, so media shared between them may appear more than once.
            /// </summary>
            protected override IList<IMedia> InnerGetAll(bool deep)
            {
                List<IMedia> list = new List<IMedia>(base.InnerGetAll());
                if (deep)
                {
                    var facts = (_container as IFactContainer).Facts;
                    foreach (IMediaContainer fact in facts.GetAll())
                    {
                        list.AddRange(fact.Media.GetAll(deep));
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Citations are not stored on the relationship itself. Create, delete, attach and detach
        /// go to the preferred Marriage fact and throw InvalidOperationException when none exists,
        /// while reads come from the record's associated source links.
        /// </summary>
        private class MyCitationManager
            : FtmCitationManager<IDbRelationship>
        {
            public MyCitationManager(FtmRelationship relationship, IManagersProvider managersProvider)
                : base(relationship, managersProvider, null)
            {
            }

            protected override ICitation InnerCreate(CitationData data)
            {
                if (_managersProvider.CheckReadOnly())
                {
                    return null;
                }

                ICitationContainer containerFactMarriage =
                    (ICitationContainer)(_container as IFactContainer)
                        .Facts.GetPreferred(FactTypeID.Marriage);
                if (containerFactMarriage != null)
                {
                    return containerFactMarriage.Citations.Create(data);
                }
                else
                {
                    throw new InvalidOperationException(Shared.GlobalStrings.RelationshipMustHaveAMarriage);
                }
            }

            protected override CitationData InnerDelete(ICitation item)
            {
                if (_managersProvider.CheckReadOnly())
                {
                    return null;
                }

                ICitationContainer containerFactMarriage =
                    (ICitationContainer)(_container as IFactContainer)
                        .Facts.GetPreferred(FactTypeID.Marriage);
                if (containerFactMarriage != null)
                {
                    return containerFactMarriage.Citations.Delete(item);
                }
                else
                {
                    throw new InvalidOperationException(Shared.GlobalStrings.RelationshipMustHaveAMarriage);
                }
            }

            /// <summary>
            /// Inflates one citation per associated source link, in record order.
            /// </summary>
            protected override IList<ICitation> InnerGetAll()
            {
                List<IDbSourceLink> dbsls = new List<IDbSourceLink>(_container.Record.AssociatedSourceLinks);

                return dbsls
                    .ConvertAll(dbSourceLink => Inflate(dbSourceLink.SourceID, dbSourceLink));
            }

            /// <summary>
            /// Returns the first citation whose source ID matches, so two links to the same source
            /// yield only the first.
            /// </summary>
            protected override ICitation InnerGet(SourceID id)
            {
                return Find(c => c.ID == id);
            }

            public override ICitation Attach(ICitation item)
            {
                if (_managersProvider.CheckReadOnly())
                {
                    return null;
                }

                ICitationContainer containerFactMarriage =
                    (ICitationContainer)(_container as IFactContainer)
                        .Facts.GetPreferred(FactTypeID.Marriage);
                if (containerFactMarriage != null)
                {
                    return containerFactMarriage.Citations.Attach(item);
                }
                else
                {
                    throw new InvalidOperationException(Shared.GlobalStrings.RelationshipMustHaveAMarriage);
                }
            }

            public override ICitation Detach(ICitation item)
            {
                if (_managersProvider.CheckReadOnly())
                {
                    return null;
                }

                ICitationContainer containerFactMarriage =
                    (ICitationContainer)(_container as IFactContainer)
                        .Facts.GetPreferred(FactTypeID.Marriage);
                if (containerFactMarriage != null)
                {
                    return containerFactMarriage.Citations.Detach(item);
                }
                else
                {
                    throw new InvalidOperationException(Shared.GlobalStrings.RelationshipMustHaveAMarriage);
                }
            }

            /// <summary>
            /// Each citation is tied to the fact named in its link. Facts.Get returns null when
            /// that fact is not on this relationship, so the citation then has no fact.
            /// </summary>
            protected override ICitation InnerInflate(SourceID id, object dbObj)
            {
                IDbSourceLink dbsl = dbObj as IDbSourceLink;
                FactID facId = dbsl.AssociatedFactID;
                IFact assoFact = (_container as IFactContainer).Facts.Get(facId);
                return new LinkedSourceCitation(_managersProvider, dbsl, assoFact);
            }

            /// <summary>
            /// A null link list counts as zero.
            /// </summary>
            protected override int GetCount()
            {
                if (_container.Record.AssociatedSourceLinks == null)
                    return 0;
                return _container.Record.AssociatedSourceLinks.Count;
            }

            /// <summary>
            /// Builds the same inflated list as InnerGetAll from the associated source links.
            /// </summary>
            public override IEnumerable<ICitation> GetAssociatedCitations()
            {
                return _container.Record.AssociatedSourceLinks
                    .ToList().ConvertAll(dbsl => Inflate(dbsl.SourceID, dbsl));
            }
        }


        #endregion
    }
}
