using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Every operation runs through a replaceable delegate. The constructor installs defaults that
    /// throw NotImplementedException, so an operation nobody supplies fails loudly instead of doing
    /// nothing.
    /// </summary>
    public abstract class ManagerBase<TID, T, TData> :
        IFactory<T, TData>,
        IRecycler<T, TData>, 
        IContainer<T, TID>,
        IHost<T>
        where T : IIdentifiable<TID>
    {

        /// <summary>To be used as delegate for Create function</summary>
        public delegate T DelegateCreate(TData data);

        /// <summary>To be used as delegate for Delete function</summary>
        public delegate TData DelegateDelete(T item);

        /// <summary>To be used as delegate for Undelete function</summary>
        public delegate TData DelegateUndelete(T item);

        /// <summary>To be used as delegate for List function</summary>
        public delegate IList<T> DelegateList();

        /// <summary>To be used as delegate for Get function</summary>
        public delegate T DelegateGet(TID id);

        /// <summary>To be used as delegate for Attach function</summary>
        public delegate T DelegateAttach(T item);

        /// <summary>To be used as delegate for Detach function</summary>
        public delegate T DelegateDetach(T item);

        /// <summary>Delegate Create</summary>
        protected DelegateCreate _Create;

        /// <summary>Delegate To Delete</summary>
        protected DelegateDelete _Delete;
        /// <summary>
        /// Manager never replaces this delegate, so Undelete keeps throwing unless a derived class
        /// sets it.
        /// </summary>
        protected DelegateUndelete _Undelete;

        /// <summary>Delegate To List</summary>
        protected DelegateList _List;

        /// <summary>Delegate To Get</summary>
        protected DelegateGet _Get;  

        /// <summary>Delegate To Attach</summary>
        protected DelegateAttach _Attach;

        /// <summary>Delegate To Detach</summary>
        protected DelegateDetach _Detach;  

        /// <summary>
        /// Internal, so only types in this assembly can derive.
        /// </summary>
        internal ManagerBase()
        {
            _Create = delegate(TData data)
            {
                throw new NotImplementedException();
            };
            _Delete = delegate(T item)
            {
                throw new NotImplementedException();
            };
            _Undelete = delegate(T item)
            {
                throw new NotImplementedException();
            };
            _List = delegate
            {
                throw new NotImplementedException();
            };
            _Get = delegate(TID id)
            {
                throw new NotImplementedException();
            };
            _Attach = delegate(T item) 
            { 
                throw new NotImplementedException(); 
            };
            _Detach = delegate(T item)
            {
                throw new NotImplementedException();
            };
        } // end of constructor


        /// <summary>
        /// Builds a fresh cleaned copy of the whole list on every call; null entries are not
        /// counted.
        /// </summary>
        public virtual int Count
        {
            get 
            {
                return _MyList().Count; 
            }
        }

        /// <summary>
        /// Creates an item from the data
        /// </summary>
        public virtual T Create(TData data)
        {
            return _Create(data);
        } // end of Create

        /// <summary>
        /// Deletes the item
        /// </summary>
        public virtual TData Delete(T item)
        {
            return _Delete(item);
        } // end of Delete

        /// <summary>
        /// Undeletes the item
        /// </summary>
        public virtual TData Undelete(T item)
        {
            return _Undelete(item);
        }

        /// <summary>
        /// Gets the item by its identifier
        /// </summary>
        public virtual T Get(TID id)
        {
            return _Get(id);
        } // end of Get


        public virtual IList<T> GetAll()
        {
            return _MyList();
        }

        /// <summary>
        /// A multicast predicate is split into its delegates, and an item matches if any of them
        /// returns true. Returns the first match in list order, or default(T). A null match throws
        /// NullReferenceException.
        /// </summary>
        public virtual T Find(Predicate<T> match)
        {
            Delegate[] delegates = match.GetInvocationList();
            foreach (T item in _MyList())
            {
                bool found = false;
                foreach (Predicate<T> d in delegates)
                {
                    // Stops at the first delegate that matches, so the later delegates are not
                    // called for that item.
                    found = found || d(item);
                    if (found == true)
                        break;
                }
                if (found == true)
                    return item;
            }
            return default(T);
        }

        /// <summary>
        /// Uses the same any-delegate-matches rule as Find and keeps list order.
        /// </summary>
        public virtual IList<T> FindAll(Predicate<T> match)
        {
            List<T> items = new List<T>();
            Delegate[] delegates = match.GetInvocationList();
            foreach (T item in _MyList())
            {
                bool found = false;
                foreach (Predicate<T> d in delegates)
                {
                    found = found || d(item);
                    if (found == true)
                        break;
                }
                if (found == true)
                    items.Add(item);
            }
            return items;
        }

        public virtual T Attach(T item)
        {
            return _Attach(item);
        }

        public virtual T Detach(T item)
        {
            return _Detach(item);
        }

        private IList<T> _MyList()
        {
            return Cleanup(_List());
        }
        /// <summary>
        /// Drops null references. Value-type items are always kept. An empty input gives an empty
        /// list.
        /// </summary>
        private IList<T> Cleanup(IList<T> list)
        {
            List<T> LIST = new List<T>(list.Count);
            foreach (T item in list)
            {
                if (item is ValueType)
                {
                    LIST.Add(item);
                }
                else if (item != null)
                {
                    LIST.Add(item);
                }
            }
            return LIST;
        }

    } // end of class ManagerBase<TID, T, D>

    /// <summary>
    /// The default store is an in-memory dictionary keyed by item ID. Any delegate passed in
    /// replaces the matching dictionary operation.
    /// </summary>
    public class Manager<TID, T, TData> : ManagerBase<TID, T, TData>
        where T : IIdentifiable<TID>
    {
        /// <summary>
        /// Holds the managed items
        /// </summary>
        protected Dictionary<TID, T> _items = new Dictionary<TID, T>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Manager(DelegateCreate, DelegateDelete)"/> class
        /// </summary>
        public Manager(DelegateCreate createFunc, DelegateDelete deleteFunc)
        {
            // List, Get, Attach and Detach use the dictionary here.
            Initialize(createFunc, deleteFunc, null, null, null, null);
        } // end of constructor

        public Manager(DelegateCreate createFunc, DelegateDelete deleteFunc, 
                       DelegateList listFunc, DelegateGet getFunc,
                       DelegateAttach attachFunc, DelegateDetach detachFunc)
        {
            Initialize(createFunc, deleteFunc, listFunc, getFunc, attachFunc, detachFunc);
        } // end of constructor


        private void Initialize(DelegateCreate createFunc, DelegateDelete deleteFunc, 
                                DelegateList listFunc, DelegateGet getFunc,
                                DelegateAttach attachFunc, DelegateDetach detachFunc)
        {
            // The dictionary defaults are installed first and then overwritten by non-null
            // arguments. A null argument keeps the default: the dictionary for list, get, attach
            // and detach, or the throwing one for create and delete.
            _List = delegate()
            {
                // Returns a copy, so callers can change the list without touching _items.
                return new List<T>(_items.Values);
            };

            _Get = delegate(TID id)
            {
                T result;
                // An unknown ID yields default(T) instead of KeyNotFoundException.
                if (_items.ContainsKey(id) == false)
                    result = default(T);
                else
                    result = _items[id];
                return result;
            };

            _Attach = delegate(T item)
            {
                // Dictionary.Add throws ArgumentException when the ID is already attached.
                _items.Add(item.ID, item);
                return item;
            };

            _Detach = delegate(T item)
            {
                // Removing an absent ID does nothing; the item is returned either way.
                _items.Remove(item.ID);
                return item;
            };


            if (createFunc != null)
            {
                _Create = createFunc;
            }

            if (deleteFunc != null)
            {
                _Delete = deleteFunc;
            }

            if (listFunc != null)
            {
                _List = listFunc;
            }

            if (getFunc != null)
            {
                _Get = getFunc;
            }

            if (attachFunc != null)
            {
                _Attach = attachFunc;
            }
            
            if (detachFunc != null)
            {
                _Detach = detachFunc;
            }
                
        } // end of method Initialize
    } // end of class Manager<ID, T, TData>


    /// <summary>
    /// <see cref="Manager2{TID, T, TData}"/> abstract class which encapsulates all
    /// work needed to wark with (IFactory)Create, (IRecycler)Delete, (IContaier)Get/GetAll
    /// </summary>
    public abstract class Manager2<TID, T, TData> :
        IFactory<T, TData>,
        IRecycler<T, TData>,
        IContainer<T, TID>,
        IHost<T>,
        IDisposable
        where T : IIdentifiable<TID>
    {
        #region MEMBERS

        /// <summary>
        /// May be null, in which case every cache step is skipped.
        /// </summary>
        private MyCache<T> _cache;

        #endregion

        #region PROTECTED METHODS

        protected abstract T InnerInflate(TID id, object data);

        /// <summary>
        /// Common code for retrieving the <see cref="T"/> object 
        /// corresponding to <paramref name="id"/>.
        /// </summary>
        /// <param name="id">
        /// The identifier of the stored <see cref="T"/> instance.
        /// </param>
        /// <returns>
        /// The stored <see cref="T"/> instance; 
        /// otherwise, <see langword="null"/>.
        /// </returns>
        protected T Inflate(TID id, object data)
        {
            T result = default(T);
            // Looks in the cache first. On a miss it inflates and caches only a non-null result,
            // so a null result is rebuilt on each call.
            string idValue = _cache != null ? GetCacheKey(id) : null;
            if (idValue != null)
                result = _cache[idValue];
            if (result == null)
            {
                result = InnerInflate(id, data);
                if (idValue != null && result != null)
                    _cache.Add(idValue, result);
            }
            return result;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Manager2&lt;T,D&gt;"/> class.
        /// </summary>
        /// <param name="cache">The cache.</param>
        internal Manager2(MyCache<T> cache)
        {
            _cache = cache;
        }

        /// <summary>Gets the cache.</summary>
        protected MyCache<T> Cache
        {
            get { return _cache; }
        }

        #endregion

        #region ABSTRACT METHODS
        public abstract int Count { get; }

        [Obsolete("AB.CD: Should be removed")]
        protected abstract IList<T> InnerGetAll();

        /// <summary>
        /// Creates an instance of the <see cref="T"/> using the <paramref name="data"/>.
        /// </summary>
        /// <param name="data">The initial <see cref="T"/> state.</param>
        /// <returns>A new <see cref="T"/> instance.</returns>
        /// <remarks>
        /// The initial state of the newly created <see cref="T"/> instance
        /// depends on the value of <paramref name="data"/>.
        /// </remarks>
        protected abstract T InnerCreate(TData data);

        /// <summary>
        /// Removes the <paramref name="item"/> from the collection.
        /// </summary>
        /// <param name="item">The item to remove from the collection.</param>
        /// <remarks>
        /// If the <paramref name="item"/> is not found in the collection,
        /// then it is not removed.
        /// </remarks>
        protected abstract TData InnerDelete(T item);

        /// <summary>
        /// Retrieves the <see cref="T"/> corresponding to the argument
        /// <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The identifier of the <see cref="T"/></param>
        /// <returns>
        /// The instance of <see cref="T"/> corresponding to
        /// <paramref name="id"/>.
        /// </returns>
        protected abstract T InnerGet(TID id);


        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Creates and Adds the item.
        /// </summary>
        public T Create(TData data)
        {
            T result = InnerCreate(data);
            // Caches the new item under its ID only when that key is still free, so an existing
            // entry is kept.
            string idValue = _cache != null && result != null? GetCacheKey(result.ID) : null;
            if (idValue != null && _cache[idValue] == null)
                _cache.Add(idValue, result);
            return result;
        }

        /// <summary>
        /// Removes the object from the collection and from the cache.
        /// </summary>
        public virtual TData Delete(T item)
        {
            TData result = InnerDelete(item);
            // The cache entry is removed only after InnerDelete returns; if InnerDelete throws,
            // the cache is left unchanged.
            string idValue = _cache != null ? GetCacheKey(item.ID) : null;
            if (idValue != null)
                _cache.Remove(idValue);
            return result;
        }

        public T Get(TID id)
        {
            T result = default(T);
            // Same order as Inflate: try the cache, then InnerGet, then cache a non-null result.
            string idValue = _cache != null ? GetCacheKey(id) : null;
            if (idValue != null)
                result = _cache[idValue];
            if (result == null)
            {
                result = InnerGet(id);
                if (idValue != null && result != null)
                    _cache.Add(idValue, result);
            }
            return result;
        }

        [Obsolete("AB.CD: Should be removed")]
        public IList<T> GetAll()
        {
            return Cleanup(InnerGetAll());
        }
        private IList<T> Cleanup(IList<T> list)
        {
            List<T> result = new List<T>(list.Count);
            foreach (T item in list)
            {
                if (item is ValueType)
                {
                    result.Add(item);
                }
                else if (item != null)
                {
                    result.Add(item);
                }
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

        /// <summary>
        /// Items cannot be attached or detached through this class unless a derived class overrides
        /// these.
        /// </summary>
        public virtual T Attach(T item)
        {
            throw new NotSupportedException();
        }

        public virtual T Detach(T item)
        {
            throw new NotSupportedException();
        }

        public virtual bool HasItems
        {
            get { return this.Count > 0; }
        }

        #endregion
        
        #region INNER SERVICE METHODS

        [Obsolete("AB.CD: Should be reimplemented")]
        protected virtual T InnerFind(Predicate<T> match)
        {
            // Returns the first item found by InnerFindAll, or default(T) when none matches.
            foreach (T result in Cleanup(InnerFindAll(match)))
            {
                return result;
            }
            return default(T);
        }

        [Obsolete("AB.CD: Should be reimplemented")]
        protected virtual IList<T> InnerFindAll(Predicate<T> match)
        {
            List<T> items = new List<T>();
            Delegate[] delegates = match.GetInvocationList();
            // Uses the same any-delegate-matches rule as ManagerBase.Find.
            foreach (T item in new List<T>(Cleanup(InnerGetAll())))
            {
                bool found = false;
                foreach (Predicate<T> d in delegates)
                {
                    found = found || d(item);
                    if (found == true)
                        break;
                }
                if (found == true)
                    items.Add(item);
            }
            return items;
        }

        #endregion

        #region Cache Helper methods
        /// <summary>
        /// Returning null from an override keeps that ID out of the cache, since every caller skips
        /// the cache on a null key.
        /// </summary>
        protected virtual string GetCacheKey(TID id)
        {
            return id.ToString();
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Dispose(false) does nothing, so the cache is flushed only through Dispose().
        /// </summary>
        ~Manager2()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (Cache != null)
                {
                    Cache.Flush(true);
                }
            }
        }
        #endregion

    } // end of class Manager2<TID, T, TData>


} // end of namespace TaldaTor.Shared
