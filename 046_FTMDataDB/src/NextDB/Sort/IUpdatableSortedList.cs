using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Shared.SortedList;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// A sorted list that can be read again from the tree file (Update) and narrowed by a filter of ids.
    /// </summary>
    public interface IUpdatableSortedList<T> : ISortedList<T>
    {
        Task Update();

        /// <summary>
        /// Refreshes one record where Update reads the whole list again.
        /// </summary>
        void UpdateRecord(long recordID);

        IList<int> GetFilteredIds();

        Task SetFilteredIds(IList<int> filteredIds, FilterMode filterMode);

        FilterMode FilterMode { get; }
    }
}
