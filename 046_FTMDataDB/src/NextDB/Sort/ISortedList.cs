using System;
using System.Collections.Generic;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// Records of one table in a fixed order; positions are indexes, records are known by their int id.
    /// IndexOf gives -1 for an id the list does not hold.
    /// </summary>
    public interface ISortedList<T> : IDisposable
    {
        T this[int index] { get; }

        int Count { get; }

        int IndexOf(int itemId);

        bool Contains(int itemId);

        int GetObjectIdByIndex(int index);

        /// <summary>
        /// The ids in list order, so a position here matches an index.
        /// </summary>
        IList<int> GetOrderedIDs();
    }
}
