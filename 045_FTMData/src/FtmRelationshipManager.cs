/*
 * Exposes relationship records from the NextDB layer as cached FtmRelationship objects. Single
 * lookups and batch queries fetch IDbRelationship records from the DB relationship manager and
 * turn each one into an object through the base class Inflate, which calls InnerInflate. The
 * constructor subscribes to the DB manager's relationship-saved and fact-saved events so that
 * wrapped objects hear about changes to their records, and Dispose removes both handlers. Creation
 * and deletion return null without touching the database when the managers provider reports
 * read-only mode.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Objects;
using FTM.Data.Kinship;
using FTM.Data.DF.DataObjectProvider;

namespace FTM.Data
{
    /// <summary>
    /// This class MUST be threadsafe (internally and publically)
    /// </summary>
    public class FtmRelationshipManager : RelationshipManager, IFtmRelationshipManager, IFtmRelationshipManagerForReports
    {
        private readonly IManagersProvider _managersProvider;
        private readonly IKinshipBuilder _kinshipBuilder;
        /// <summary>
        /// Taken from managersProvider.NextDB once in the constructor, so the same instance is used
        /// to add and later remove the RelationshipSaved handler.
        /// </summary>
        private readonly IDbRelationshipManager _dbRelationManager;

        internal FtmRelationshipManager(IManagersProvider managersProvider, IKinshipBuilder kinshipBuilder)
            : base(CacheFactory.CreateDefaultCache<IRelationship>())
        {
            _managersProvider = managersProvider;
            _kinshipBuilder = kinshipBuilder;
            _dbRelationManager = managersProvider.NextDB.DbRelationshipManager;

            // Handlers are attached here and detached in Dispose; without the detach, the DB
            // managers would keep this instance reachable through the delegates.
            _dbRelationManager.RelationshipSaved += this.DB_RelationshipSaved;
            _managersProvider.NextDB.DbFactManager.FactSaved += this.DB_FactSaved;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dbRelationManager.RelationshipSaved -= DB_RelationshipSaved;
                _managersProvider.NextDB.DbFactManager.FactSaved -= this.DB_FactSaved;
            }

            base.Dispose(disposing);
        }

        private void DB_RelationshipSaved(object sender, DataEventArgs e)
        {
            // notify cached (owned) DB objects that it was saved
            var ftmRelationship = base.Get(new RelationshipID((int)e.Data.ID)) as FtmRelationship;
            // The as-cast yields null for any IRelationship that is not an FtmRelationship, and
            // the notification is then skipped.
            if (ftmRelationship != null)
            {
                ftmRelationship.OnRecordSaved(e);
            }

            // remove cached CM object if DB object was deleted
            if (e.NewValues == null)
            {
                // GetCacheKey returns null for an invalid RelationshipID, so deleting a record
                // with an invalid ID leaves the cache untouched; a removed entry is disposed if it
                // implements IDisposable.
                string cacheKey = Cache != null ? GetCacheKey(new RelationshipID((int)e.Data.ID)) : null;
                if (cacheKey != null)
                {
                    IDisposable disposable = Cache.Remove(cacheKey) as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            }
        }

        internal void DB_FactSaved(object sender, DataEventArgs e)
        {
            // Only facts whose old values hold the relationship link table ID at index 2 are
            // forwarded, and index 1 of the same array is read as the owning relationship's ID;
            // facts with no old values are not forwarded.
            if ((e.OldValues != null) && ((int)(e.OldValues[2]) == NextDbRelationshipMetaData.Table.LinkTableID))
            {
                var ftmRelationship = base.Get(new RelationshipID((int)((object[])e.OldValues)[1])) as FtmRelationship;
                if (ftmRelationship != null)
                {
                    ftmRelationship.DB_FactSaved(sender, e);
                }
            }
        }

        public IDbRelationshipManager DbManager { get { return _dbRelationManager; } }

        protected override IRelationship InnerInflate(RelationshipID id, object dbObj)
        {
            // The as-cast passes null to FtmRelationship when dbObj is not an IDbRelationship.
            return new FtmRelationship(dbObj as IDbRelationship, _managersProvider, _kinshipBuilder);
        }

        protected override string GetCacheKey(RelationshipID id)
        {
            // Invalid IDs get a null key, which DB_RelationshipSaved relies on to skip cache
            // removal.
            return id.IsValid ? base.GetCacheKey(id) : null;
        }

        public override int Count
        {
            get
            {
                // Counts through the relationship provider rather than the cache, so relationships
                // that were never inflated are included; the provider's count is narrowed to int
                // by the cast.
                return (int)_dbRelationManager.RelationshipProvider.GetCount();
            }
        }

        [Obsolete("QA.RV: Should be removed")]
        protected override IList<IRelationship> InnerGetAll()
        {
            return new List<IDbRelationship>(_dbRelationManager.GetAll()).ConvertAll(
                dbRelationship => Inflate(dbRelationship.ID, dbRelationship));
        }

        protected override IRelationship InnerCreate(RelationshipData data)
        {
            // Returns null in read-only mode before any DB work, so callers must treat null as
            // nothing created.
            if (_managersProvider.CheckReadOnly())
                return null;

            FtmPerson primaryPerson = null;
            FtmPerson secondaryPerson = null;
            // A null Primary or Secondary is allowed and passed on as a null record; any person
            // that is not an FtmPerson throws InvalidCastException at the cast.
            if (data.Primary != null)
                primaryPerson = (FtmPerson)data.Primary;
            if (data.Secondary != null)
                secondaryPerson = (FtmPerson)data.Secondary;

            IDbRelationship dbRel = _dbRelationManager.CreateRelationshipWithID(
                (int)data.ID, primaryPerson == null ? null : primaryPerson.Record, secondaryPerson == null ? null : secondaryPerson.Record);

            // A null result from the DB manager is passed on as null, and no person is updated.
            if (dbRel == null)
                return null;

            // Every new relationship starts as a public spouse relationship and is saved before it
            // is wrapped, so the inflated object and both persons see a persisted record.
            dbRel.Nature = (int)RelationshipNature.Spouse;
            dbRel.Status = (int)RelationshipStatus.Public;
            dbRel.Save();

            var relationship = (FtmRelationship)base.Inflate(dbRel.ID, dbRel);

            // NOTE: the relationship still is not added to the person's list of relationships
            // and GM2010 repeats everey time bloody query on DB to get new relationship
            // so, let's inform the person about new rel manually to spead up a little bit even
            // though it's ok just to pass a new relationship to the person!

            if (primaryPerson != null)
                primaryPerson.AddRelationship(relationship);

            if (secondaryPerson != null)
                secondaryPerson.AddRelationship(relationship);

            return relationship;
        }

        protected override RelationshipData InnerDelete(IRelationship item)
        {
            if (_managersProvider.CheckReadOnly())
                return null;

            // Deletion requires both persons to be detached first; a relationship still linked on
            // either side throws InvalidOperationException.
            if (item.Primary != null) 
            { 
                throw new InvalidOperationException(); 
            }
            if (item.Secondary != null) 
            { 
                throw new InvalidOperationException(); 
            }

            // The data is copied before RemoveObject so it survives the record's removal and can
            // be returned to the caller.
            RelationshipData deletedData = new RelationshipData(item);

            // get required object
            try
            {
                _dbRelationManager.RemoveObject(((FtmRelationship)item).Record);
            }
            catch (DataIsNotAvailableException)
            {
                // If the record is no longer available, null is returned, as if nothing was
                // deleted.
                deletedData = null;
            }

            return deletedData;
        }

        protected override IRelationship InnerGet(RelationshipID id)
        {
            IRelationship ftmRelationship = null;

            // get required object
            IDbRelationship dbRelationship = _dbRelationManager.Get((int)id);
            // A missing record gives null rather than an exception.
            if (dbRelationship != null)
            {
                ftmRelationship = Inflate(dbRelationship.ID, dbRelationship);
            }

            return ftmRelationship;
        }

        public override IRelationship Get(PersonID p1, PersonID p2)
        {
            IRelationship ftmRelationship = null;

            // get required object
            IDbRelationship dbRelationship = _dbRelationManager.GetPeopleRelationship((int)p1, (int)p2);
            // Looks up the relationship that joins the two persons by their int IDs; the result is
            // null when they have none.
            if (dbRelationship != null)
            {
                ftmRelationship = Inflate(dbRelationship.ID, dbRelationship);
            }

            return ftmRelationship;
        }

        #region Get DB objects

        private IRelationship InflateImpl(IDbRelationship dbObj)
        {
            return Inflate(dbObj.ID, dbObj);
        }

        public IList<IRelationship> GetAll()
        {
            // ToList materialises the records so ConvertAll can inflate each one; the returned
            // list is new, and changing it does not change the database.
            return _dbRelationManager.GetAll()
                                     .ToList()
                                     .ConvertAll(InflateImpl);
        }

        public IEnumerable<IRelationship> GetReleatedRelationshipsSync(IList<int> lookupPersonsIDs, bool isSortedByWife = false)
        {
            return _dbRelationManager.GetReleatedRelationshipsSync(lookupPersonsIDs, isSortedByWife)
                                     .ToList()
                                     .ConvertAll(InflateImpl);
        }

        public IDictionary<int, IRelationship> GetPreferredRelationships(IList<int> lookupPersonsIDs)
        {
            // The DB manager's person-ID keys are kept and each value is inflated; a duplicate key
            // would make ToDictionary throw ArgumentException.
            return _dbRelationManager.GetPreferredRelationships(lookupPersonsIDs)
                                     .ToDictionary(a => a.Key, a => InflateImpl(a.Value));
        }

        public IDictionary<int, IEnumerable<IRelationship>> GetPeopleRelationships(IList<int> lookupPersonsIDs)
        {
            var syncRelationshipsLoaderDict = new Dictionary<int, IEnumerable<IRelationship>>();

            foreach (var keyPairValue in _dbRelationManager.GetPeopleRelationships(lookupPersonsIDs))
            {
                // ToList inflates each person's relationships once here, instead of on every
                // enumeration of the returned sequence.
                var personRelationships = keyPairValue.Value.Select(InflateImpl).ToList();
                syncRelationshipsLoaderDict.Add(keyPairValue.Key, personRelationships);
            }

            return syncRelationshipsLoaderDict;
        }

        public IDictionary<int, IEnumerable<int>> GetRelationshipsByPersonID(IList<int> lookupPersonsIDs) {
            var reportRelationshipManager = this._dbRelationManager as IDbRelationshipManagerForReports;
            // When the DB manager does not implement the reports interface, an empty dictionary is
            // returned rather than null, so callers can enumerate it without a check.
            if (reportRelationshipManager == null) {
                return new Dictionary<int, IEnumerable<int>>();
            }
            
            return reportRelationshipManager.GetRelationshipsByPersonID(lookupPersonsIDs);
        }
        #endregion
    }
}
