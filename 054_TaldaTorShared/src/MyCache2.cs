using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace TaldaTor.Shared
{
    /// <summary>
    /// MyCache with keys of any type.
    /// </summary>
    public abstract class MyCache2<Key, Value>
    {
        public abstract Value this[Key key]
        {
            get;
        }

        public virtual void Add(Key key, Value value)
        {
            this.Add(key, value, CacheItemPriority.None, null);
        }

        public abstract void Add(Key key, Value value, CacheItemPriority priority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations);

        public abstract Value Remove(Key key);

        public void Flush()
        {
            Flush(false);
        }

        public abstract void Flush(Boolean dispose);

        public abstract IList<Key> GetKeys();
    }
}
