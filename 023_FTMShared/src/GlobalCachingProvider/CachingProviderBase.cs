/*
 * Wraps a named System.Runtime.Caching.MemoryCache, set up with a memory cap in megabytes and a
 * ten-second polling interval, behind protected add, get, remove and contains helpers for
 * subclasses. Add, get and remove run under one lock that every instance shares, because the
 * padlock field is static. An alive flag is set by the constructor and cleared by Dispose. Once it
 * is cleared, adds, removes and contains checks do nothing. Items are stored with no absolute
 * expiry, so they leave only by removal, by disposal or by the cache's own memory trimming.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.Caching;

namespace FTM.Shared.GlobalCachingProvider
{    
    public abstract class CachingProviderBase
    {
        protected MemoryCache _memoryCache;
        /// <summary>
        /// Static, so calls on every provider instance are serialized through this one lock, not
        /// just calls on a single cache.
        /// </summary>
        private static readonly object padlock = new object();
        /// <summary>
        /// Cleared only by Dispose(true); after that, the methods that check it stop touching the
        /// disposed cache.
        /// </summary>
        private bool _isAlive;


        public CachingProviderBase(long cacheMemoryLimitMegabytes, string CachingProviderName)
        {
            var args = new NameValueCollection(3);
            args.Add("cacheMemoryLimitMegabytes", Convert.ToString(cacheMemoryLimitMegabytes));
            // MemoryCache reads this as an hh:mm:ss interval, so memory use is checked against the
            // limit every ten seconds.
            args.Add("pollingInterval", Convert.ToString("00:00:10"));                

            _memoryCache = new MemoryCache(CachingProviderName, args);
            _isAlive = true;
        }

        protected virtual void AddItem(string key, object value)
        {
            lock (padlock)
            {
                if (IsAlive)
                {
                    // MemoryCache.Add inserts only when the key is absent, so adding a key that
                    // already exists keeps the old value.
                    _memoryCache.Add(key, value, DateTimeOffset.MaxValue);
                }
            }
        }

        protected bool IsAlive
        {
            get
            {
                return _isAlive;
            }
        }

        protected virtual void RemoveItem(string key)
        {
            lock (padlock)
            {
                // Removing a key that is missing, or removing after disposal, does nothing.
                if (IsAlive && Contains(key))
                    _memoryCache.Remove(key);
            }
        }

        /// <summary>
        /// With remove set, the item is read and removed inside the same lock, so no other caller
        /// can see it between the two steps. The nested lock taken by RemoveItem works because
        /// Monitor locks are re-entrant. A missing key returns null and removes nothing.
        /// </summary>
        protected virtual object GetItem(string key, bool remove)
        {
            lock (padlock)
            {
                var val = _memoryCache.Get(key);
                if (val != null)
                {
                    if (remove)
                        RemoveItem(key);
                }

                return val;
            }
        }

        /// <summary>
        /// Takes no lock itself; RemoveItem calls it while already holding the padlock.
        /// </summary>
        protected bool Contains(string key)
        {
            if (!IsAlive)
                return false;

            return _memoryCache.Contains(key);
        }


        ~CachingProviderBase()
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
            // The finalizer passes false, and that path does nothing.
            if (disposing)
            {                
                _isAlive = false;                
                _memoryCache.Dispose();
            }
        }
    }
}
