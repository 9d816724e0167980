/*
 * An abstract, string-keyed cache of T values. The shorter Add and Flush overloads pass fixed
 * defaults on to abstract members, which subclasses implement against the Enterprise Library
 * caching types.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace TaldaTor.Shared
{
    public abstract class MyCache<T>
    {
        public abstract T this[string key]
        {
            get;
        }

        /// <summary>
        /// Stores the value with priority None, no refresh action and no expirations.
        /// </summary>
        public virtual void Add(string key, T value)
        {
            this.Add(key, value, CacheItemPriority.None, null);
        }
        public virtual void Add(string key, T value, CacheItemPriority priority)
        {
            this.Add(key, value, priority, null);
        }

        /// <summary>
        /// Every Add overload ends here; the expirations may be omitted.
        /// </summary>
        public abstract void Add(string key, T value, CacheItemPriority priority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations);

        public abstract T Remove(String key);

        /// <summary>
        /// Flushes with dispose set to false.
        /// </summary>
        public void Flush()
        {
            Flush(false);
        }

        public abstract void Flush(Boolean dispose);

        public abstract IList<String> GetKeys();

        /// <summary>
        /// Looks the key up in a fresh key list from GetKeys rather than probing the store
        /// directly.
        /// </summary>
        public virtual bool ContainsKey(String key)
        {
            return GetKeys().Contains(key);
        }
    }
}
