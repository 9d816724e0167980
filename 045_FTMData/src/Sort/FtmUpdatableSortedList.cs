/*
 * Adapts a database-level updatable sorted list to the FTM object type. The base class maps stored
 * objects through ftmObjectAccessor. This subclass passes filter, update and single-record refresh
 * calls straight to the same underlying list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Data.DB;
using FTM.Data.NextDB.Sort;
using FTM.Shared.SortedList;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Sort
{
    /// <inheritdoc />
    internal class FtmUpdatableSortedList<FtmObjectType, DbObjectType> : FtmSortedList<FtmObjectType, DbObjectType>, IFtmUpdatableSortedList<FtmObjectType> where DbObjectType : IDbDataObject where FtmObjectType : class
    {
        /// <summary>
        /// The same instance given to the base constructor, kept here as the updatable type so that
        /// filter and update calls can reach it.
        /// </summary>
        private readonly IUpdatableSortedList<DbObjectType> _dbSortedList;

        /// <inheritdoc />
        public FtmUpdatableSortedList(IUpdatableSortedList<DbObjectType> dbSortedList, Func<DbObjectType, FtmObjectType> ftmObjectAccessor)
            : base(dbSortedList, ftmObjectAccessor)
        {
            _dbSortedList = dbSortedList;
        }

        /// <summary>
        /// Gets the updatable list.
        /// </summary>
        /// <value>The updatable list.</value>
        protected IUpdatableSortedList<DbObjectType> UpdatableList => _dbSortedList;

        /// <inheritdoc />
        public IList<int> GetFilteredIds()
        {
            return UpdatableList.GetFilteredIds();
        }

        /// <inheritdoc />
        public Task SetFilteredIds(IList<int> filteredIds, FilterMode filterMode)
        {
            return UpdatableList.SetFilteredIds(filteredIds, filterMode);
        }

        /// <inheritdoc />
        public Task Update()
        {
            // Only Update wraps its task with IgnoreExceptions; SetFilteredIds returns the
            // underlying task unchanged.
            return UpdatableList.Update().IgnoreExceptions();
        }

        /// <inheritdoc />
        public void UpdateRecord(long recordID)
        {
            UpdatableList.UpdateRecord(recordID);
        }

        /// <inheritdoc />
        public FilterMode FilterMode => UpdatableList.FilterMode;
    }
}
