/*
 * A cache that never stores anything: Add discards its arguments, the indexer and Remove return
 * default(T), GetKeys returns a new empty list and ContainsKey is always false, so every lookup
 * behaves as a miss.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;

namespace FTM.Shared
{
    public class BogusCache<T> : MyCache<T>
    {

        public override T this[string key] => default(T);

        public override void Add(string key, T value, CacheItemPriority priority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
        {

        }

        public override T Remove(string key)
        {
            return default(T);
        }

        public override void Flush(bool dispose)
        {
        }

        public override IList<string> GetKeys()
        {
            return new List<string>();
        }

        public override bool ContainsKey(string key)
        {
            return false;
        }
    }
}
