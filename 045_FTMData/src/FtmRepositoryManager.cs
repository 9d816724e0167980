/*
 * Exposes repository records from the NextDB layer as cached FtmRepository objects. Lookups, full
 * listings and name-sorted listings fetch IDbRepository records and turn them into FtmRepository
 * objects through the base class Inflate. A handler on the DB manager's RepositorySaved event is
 * attached in the constructor and detached in Dispose. It forwards save notifications to wrapped
 * objects, and it evicts and disposes cache entries whose records were deleted.
 */
namespace FTM.Data
{
    using System;
    using System.Threading.Tasks;
    using FTM.Data.DB;
    using FTM.Data.NextDB.Managers;
    using FTM.Data.NextDB.Sort;
    using FTM.Data.Sort;
    using FTM.Shared;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;
    using System.Collections.Generic;

    /// <summary>
    /// This class MUST be threadsafe (internally and publically)
    /// </summary>
    internal class FtmRepositoryManager : RepositoryManager, IFtmRepositoryManager
    {
        private readonly IManagersProvider _managersProvider;
        private readonly IDbRepositoryManager _dbRepositoryManager;

        public FtmRepositoryManager(IManagersProvider managersProvider)
            : base(CacheFactory.CreateDefaultCache<IRepository>())
        {
            _managersProvider = managersProvider;
            _dbRepositoryManager = managersProvider.NextDB.DbRepositoryManager;

            _dbRepositoryManager.RepositorySaved += DB_RepositorySaved;
        }

        public IDbRepositoryManager DbManager { get { return _dbRepositoryManager; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dbRepositoryManager.RepositorySaved -= DB_RepositorySaved;
            }

            base.Dispose(disposing);
        }

        private void DB_RepositorySaved(object sender, DataEventArgs e)
        {
            // The wrapper is notified before any cache eviction, so the object for a deleted
            // record still receives the saved notification before it is removed and disposed.
            var ftmRepository = base.Get((RepositoryID)e.Data.ID) as FtmRepository;
            if (ftmRepository != null)
            {
                ftmRepository.OnRecordSaved(e);
            }

            // remove cached CM object if DB object was deleted
            if (e.NewValues == null)
            {
                string cacheKey = Cache != null ? GetCacheKey((RepositoryID)e.Data.ID) : null;
                if (cacheKey != null)
                {
                    IDisposable disposable = Cache.Remove(cacheKey) as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            }
        }

        protected override IRepository InnerInflate(RepositoryID id, object dbObj)
        {
            return new FtmRepository(_managersProvider, dbObj as IDbRepository);
        }

        protected override IList<IRepository> InnerGetAll()
        {
            var dbRepositories = new List<IDbRepository>(_managersProvider.NextDB.DbRepositoryManager.GetAll());
            var _ret = dbRepositories.ConvertAll(dr => Inflate(dr.ID, dr));
            // Sorts by name, ignoring case, and string.Compare places null names and null items
            // before any other name; for example, null, "archive" and "Library" sort in that
            // order.
            _ret.Sort((x, y) => {
                var xName = x == null ? null : x.Name;
                var yName = y == null ? null : y.Name;
                return string.Compare(xName, yName, true);
            });
            return _ret;
        }

        protected override IRepository InnerCreate(RepositoryData data)
        {
            // Empty repository data creates nothing and returns null; otherwise a new DB record is
            // created, filled from data, and wrapped.
            if (!DbRepositoryManager.RepositoryDataIsEmpty(data))
            {
                var dbRepositoryData = _dbRepositoryManager.CreateRepository();

                _dbRepositoryManager.InitializeDbRepositoryWithRepositoryData(dbRepositoryData, data);

                return Inflate(dbRepositoryData.ID, dbRepositoryData);
            }

            return null;
        }

        protected override RepositoryData InnerDelete(IRepository item)
        {
            if (_managersProvider.CheckReadOnly())
                return null;

            // The cast throws InvalidCastException for any IRepository that is not an
            // FtmRepository, and the data is copied out before RemoveObject so it can be returned
            // after the record is gone.
            var dbRepositoryData = ((FtmRepository)item).Record;

            var repositoryData = new RepositoryData();
            DbRepositoryManager.InitializeRepositoryDataWithDbRepository(repositoryData, dbRepositoryData);

            _dbRepositoryManager.RemoveObject(dbRepositoryData);

            return repositoryData;
        }

        protected override IRepository InnerGet(RepositoryID id)
        {
            var dbRepositoryData = _dbRepositoryManager.Get((int)id);

            if (dbRepositoryData == null)
                return null;

            return Inflate(dbRepositoryData.ID, dbRepositoryData);
        }

        #region Other
        public override int Count
        {
            get
            {
                // Read from the DB manager rather than the cache, so repositories that were never
                // inflated are counted.
                return _dbRepositoryManager.RepositoryCount;
            }
        }
        #endregion

        private IRepository InflateImpl(IDbRepository dbRepository)
        {
            return Inflate(dbRepository.ID, dbRepository);
        }

        public Task<IFtmRepositorySortedList> GetSortedByName()
        {
            // IgnoreExceptions is applied before the continuation, which reads t.Result and wraps
            // the DB sorted list with InflateImpl as the converter from DB records to repository
            // objects.
            return
                _dbRepositoryManager.GetSortedByName(true)
                                    .IgnoreExceptions()
                                    .ContinueWith<IFtmRepositorySortedList>(
                                        t => new FtmRepositorySortedList(t.Result, InflateImpl));
        }
    }
}
