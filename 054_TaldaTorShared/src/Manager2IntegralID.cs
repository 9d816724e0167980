/*
 * Provides an abstract base for managers that create, load, delete and look up items keyed by an
 * int identifier, while a subclass supplies the storage work through the Inner methods. When built
 * with caching, a weak-reference cache keyed by that identifier sits in front of those methods.
 * Get and Inflate check the cache first and store whatever the subclass returns, Create adds each
 * new item, and Delete removes it. Find and FindAll by default load all items through InnerGetAll
 * and filter them in memory. Dispose flushes the cache and asks it to dispose its items.
 */
using System;
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public abstract class Manager2IntegralID<T, TData> : IDisposable, IFactory<T, TData>, IContainer<T, int>, IHost<T>, IRecycler<T, TData> where T : class, IIntegralIdentifiable<int>
    {
        protected abstract T InnerInflate(int id, object data);

        /// <summary>
        /// Stays null when the constructor gets false, and every cache access checks for null, so
        /// the manager also works without a cache.
        /// </summary>
        private WeakRefDictionaryCache2<int, T> _cache = null;

        internal Manager2IntegralID(bool useCache = true)
        {
            if (useCache)
                _cache = new WeakRefDictionaryCache2<int, T>();
        }

        protected WeakRefDictionaryCache2<int, T> Cache
        {
            get { return _cache; }
        }

        /// <summary>
        /// Works like Get, but passes extra data to InnerInflate on a cache miss, and unlike Get it
        /// also looks up and caches ids of zero or below.
        /// </summary>
        protected T Inflate(int id, object data)
        {
            T item = (_cache != null) ? _cache[id] : null;
            if (item == null)
            {
                item = InnerInflate(id, data);
                if (item != null && _cache != null)
                    _cache.Add(id, item);
            }
            return item;
        }

        public T Create(TData data)
        {
            T item = InnerCreate(data);

            if (_cache != null && item != null)
                _cache.Add(item.IDIntegral, item);

            return item;
        }

        /// <summary>
        /// Removes the item from the cache after InnerDelete, so a later Get goes back to InnerGet.
        /// </summary>
        public virtual TData Delete(T item)
        {
            TData data = InnerDelete(item);

            if (_cache != null)
                _cache.Remove(item.IDIntegral);

            return data;
        }

        #region Getting Items

        public abstract int Count { get; }

        [Obsolete("ABC.XY: Should be removed")]
        protected abstract IList<T> InnerGetAll();

        /// <summary>
        /// Only positive ids use the cache: an id of 0 or below always goes to InnerGet, and its
        /// result is never cached.
        /// </summary>
        public T Get(int id)
        {
            T item = (id > 0 && _cache != null) ? _cache[id] : null;
            if (item == null)
            {
                item = InnerGet(id);
                if (id > 0 && item != null && _cache != null)
                    _cache.Add(id, item);
            }
            return item;
        }
        protected abstract T InnerCreate(TData data);
        protected abstract TData InnerDelete(T item);
        protected abstract T InnerGet(int id);

        /// <summary>
        /// Text that is not an int yields null, so "abc" gives null, while "42" becomes Get(42).
        /// </summary>
        public T Get(string strId)
        {
            int iId = 0;
            if (int.TryParse(strId, out iId))
                return Get(iId);
            else
                return null;
        }

        public T Get(PersonID pid)
        {
            return Get((int)pid);
        }

        [Obsolete("ABC.XY: Should be removed")]
        public IList<T> GetAll()
        {
            return Cleanup(InnerGetAll());
        }

        /// <summary>
        /// Returns a new list with the null entries of the input left out.
        /// </summary>
        private IList<T> Cleanup(IList<T> list)
        {
            var result = new List<T>(list.Count);

            foreach (T item in list)
            {
                if (item is ValueType)
                    result.Add(item);
                else if (item != null)
                    result.Add(item);
            }

            return result;
        }

        public T Find(Predicate<T> match)
        {
            return InnerFind(match);
        }

        public IList<T> FindAll(Predicate<T> match)
        {
            return InnerFindAll(match);
        }

        #endregion

        #region Attaching/Detaching

        public virtual T Attach(T item)
        {
            // Throws unless a subclass overrides it.
            throw new NotSupportedException();
        }

        public virtual T Detach(T item)
        {
            throw new NotSupportedException();
        }

        #endregion

        public virtual bool HasItems
        {
            get { return Count > 0; }
        }

        [Obsolete("ABC.XY: Should be reimplemented")]
        protected virtual T InnerFind(Predicate<T> match)
        {
            // Returns the first item InnerFindAll yields, or null when nothing matches.
            foreach (T item in Cleanup(InnerFindAll(match)))
                return item;
            return default(T);
        }

        [Obsolete("ABC.XY: Should be reimplemented")]
        protected virtual IList<T> InnerFindAll(Predicate<T> match)
        {
            IList<T> list = new List<T>();

            // A multicast predicate is split into its delegates, so an item is kept if any one of
            // them returns true; invoking it directly would count only the last delegate's result.
            // For example, with p1 false and p2 true, the item is kept.
            Delegate[] delegates = match.GetInvocationList();

            // The list returned by Cleanup is copied again before the loop runs.
            foreach (T item in new List<T>(Cleanup(InnerGetAll())))
            {
                bool found = false;
                foreach (Predicate<T> p in delegates)
                {
                    found = found || p(item);
                    if (found)
                        break;
                }

                if (found)
                    list.Add(item);
            }

            return list;
        }

        ~Manager2IntegralID()
        {
            Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path flushes the cache; the finalizer passes false and
            // leaves the cache untouched.
            if (disposing)
            {
                FlushCache(true);
            }
        }

        #endregion

        /// <summary>
        /// By default the cache is flushed without disposing items; Dispose passes true.
        /// </summary>
        protected void FlushCache(bool disposeItems = false)
        {
            if (_cache != null)
                _cache.Flush(disposeItems);
        }
    }
}
