/*
 * Presents a sorted list of DB records as a read-only list of higher-level objects, converting a
 * record through a supplied function only when its index is read. Count and the ID-based queries
 * pass straight through to the wrapped DB list, and disposing the wrapper disposes that list once.
 * ToEnumerable adapts any IFtmSortedList to IEnumerable by stepping an index from zero up to Count
 * and reading the indexer at each step, so foreach and LINQ work over it.
 */
namespace FTM.Data
{
    using System;
    using System.Collections.Generic;

    using Sort;

    using FTM.Data.DB;
    using FTM.Data.NextDB.Sort;

    #region FtmSortedList
    internal class FtmSortedList<FtmObjectType, DbObjectType> : IFtmSortedList<FtmObjectType>
        where FtmObjectType : class
        where DbObjectType : IDbDataObject
    {
        /// <summary>
        /// Both arguments are required, and the wrapper takes ownership of dbSortedList, disposing
        /// it in Dispose.
        /// </summary>
        public FtmSortedList(ISortedList<DbObjectType> dbSortedList, Func<DbObjectType, FtmObjectType> ftmObjectAccessor)
        {
            if (dbSortedList == null)
                throw new ArgumentNullException("dbSortedList");
            if (ftmObjectAccessor == null)
                throw new ArgumentNullException("ftmObjectAccessor");

            _dbSortedList = dbSortedList;
            _ftmObjectAccessor = ftmObjectAccessor;
        }

        public FtmObjectType this[int index]
        {
            get
            {
                // An entry the DB list returns as null yields null without calling the accessor;
                // each read calls the accessor again, because nothing is cached here.
                var result = default(FtmObjectType);

                // get required object
                DbObjectType dbObject = _dbSortedList[index];

                // convert it if exists
                if (dbObject != null)
                    result = _ftmObjectAccessor(dbObject);

                // done then
                return result;
            }
        }

        public int IndexOf(int itemId)
        {
            return _dbSortedList.IndexOf(itemId);
        }

        public int Count
        {
            get { return _dbSortedList.Count; }
        }

        public bool Contains(int itemId)
        {
            return _dbSortedList.Contains(itemId);
        }

        public int GetObjectIdByIndex(int index)
        {
            return _dbSortedList.GetObjectIdByIndex(index);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing)
        {
            // The IsDisposed guard makes repeated calls harmless, and the DB list is disposed only
            // on the first call that has disposing set to true.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    _dbSortedList.Dispose();
                    _dbSortedList = null;
                }

                IsDisposed = true;
            }
        }

        #region IsDisposed
        public bool IsDisposed
        {
            get;
            private set;
        }
        #endregion

        #endregion

        #region IList<int>
        public IList<int> GetOrderedIDs()
        {
            // Throws ObjectDisposedException once the wrapper has been disposed, instead of
            // reaching the released DB list.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().ToString());

            return _dbSortedList.GetOrderedIDs();
        }
        #endregion

        #region Data members
        private ISortedList<DbObjectType> _dbSortedList;
        private Func<DbObjectType, FtmObjectType> _ftmObjectAccessor;
        #endregion
    }
    #endregion

    #region FtmSortedListExtensions
    public static class FtmSortedListExtensions
    {

        #region Methods
        public static IEnumerable<T> ToEnumerable<T>(this IFtmSortedList<T> ftmSortedList) where T : class
        {
            return new FtmSortedEnumerable<T>(ftmSortedList);
        }
        #endregion

        #region Enumerator
        private class FtmSortedEnumerator<T> : IEnumerator<T> where T : class
        {
            #region Constructor
            internal FtmSortedEnumerator(IFtmSortedList<T> ftmSortedList)
            {
                _ftmSortedList = ftmSortedList;

                _index = 0;
                _current = default(T);
            }
            #endregion

            #region IDisposable
            /// <summary>
            /// Drops the references to the list and to the current item.
            /// </summary>
            public void Dispose()
            {
                _ftmSortedList = null;
                _current = default(T);
            }
            #endregion

            #region MoveNext
            public bool MoveNext()
            {
                // get enumerable
                var sortedList = _ftmSortedList;

                // check for end of list
                if ((uint)_index < (uint)(sortedList.Count))
                {
                    _current = sortedList[_index];
                    _index++;

                    return true;
                }

                return false;
            }
            #endregion

            #region Reset
            public void Reset()
            {
                _index = 0;
                _current = default(T);
            }
            #endregion

            #region Current
            public T Current
            {
                get
                {
                    // This is default(T), which is null for these reference types, before the
                    // first MoveNext and after Reset, and after the end it keeps the last item.
                    return _current;
                }
            }
            #endregion

            #region IEnumerator
            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }
            #endregion

            #region Data members
            private IFtmSortedList<T> _ftmSortedList;
            private int _index;
            private T _current;
            #endregion
        }
        #endregion

        #region Enumerable
        private class FtmSortedEnumerable<T> : IEnumerable<T> where T : class
        {
            #region Constructor
            readonly IFtmSortedList<T> _ftmSortedList;

            public FtmSortedEnumerable(IFtmSortedList<T> ftmSortedList)
            {
                _ftmSortedList = ftmSortedList;
            } 
            #endregion


            #region GetEnumerator
            /// <summary>
            /// Each call creates a fresh enumerator at index zero, so the sequence can be
            /// enumerated more than once and nested loops advance independently.
            /// </summary>
            public IEnumerator<T> GetEnumerator()
            {
                return new FtmSortedEnumerator<T>(_ftmSortedList);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
