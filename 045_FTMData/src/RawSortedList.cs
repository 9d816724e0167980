/*
 * Wraps an ISortedList<T> as an IFtmSortedList<T>, forwarding indexing, id lookups, count and
 * ordered ids to the inner list, and disposes that list once.
 */
using FTM.Data.NextDB.Sort;
using System;
using System.Collections;
using System.Collections.Generic;

namespace FTM.Data
{
    internal class RawSortedList<T> : IFtmSortedList<T> where T : class
    {
        /// <summary>
        /// Rejects null here so every forwarding member can use the inner list without its own null
        /// check.
        /// </summary>
        public RawSortedList(ISortedList<T> sortedList)
        {
            if (sortedList == null)
            {
                throw new ArgumentNullException(nameof(sortedList));
            }

            _sortedList = sortedList;
        }

        public T this[int index] { get { return _sortedList[index]; } }

        public int IndexOf(int itemId)
        {
            return _sortedList.IndexOf(itemId);
        }
        public int Count { get { return _sortedList.Count; } }

        public bool Contains(int itemId)
        {
            return _sortedList.Contains(itemId);
        }

        public int GetObjectIdByIndex(int index)
        {
            return _sortedList.GetObjectIdByIndex(index);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the inner list, and IsDisposed stops it from being
        /// disposed twice. The field is then cleared, so no other member may be called after
        /// Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    _sortedList.Dispose();
                    _sortedList = null;
                }

                IsDisposed = true;
            }
        }

        public bool IsDisposed { get; private set; }
       
        public IList<int> GetOrderedIDs()
        {
            return _sortedList.GetOrderedIDs();
        }
        
        #region Private members
        private ISortedList<T> _sortedList = null;
        #endregion
    }
}
