using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace TaldaTor.Shared
{
    /// <summary>
    /// MyCache over a dictionary keyed by string. Priority, refresh action and expirations are
    /// ignored, so items stay until removed or flushed; adding an existing key keeps the first value.
    /// </summary>
    public class DictionaryCache<T> : MyCache<T>
    {
        private readonly Dictionary<string, T> _cache = new Dictionary<string, T>();
        private readonly object _sync = new object();

        public override T this[string key]
        {
            get
            {
                lock (_sync)
                {
                    T value;
                    _cache.TryGetValue(key, out value);
                    return value;
                }
            }
        }

        public override void Add(string key, T value, CacheItemPriority priority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
        {
            lock (_sync)
            {
                if (!_cache.ContainsKey(key))
                    _cache.Add(key, value);
            }
        }

        public override T Remove(string key)
        {
            lock (_sync)
            {
                T value;
                _cache.TryGetValue(key, out value);
                _cache.Remove(key);
                return value;
            }
        }

        public override void Flush(bool dispose)
        {
            lock (_sync)
            {
                if (dispose)
                    foreach (T item in _cache.Values)
                        (item as IDisposable)?.Dispose();
                _cache.Clear();
            }
        }

        public override IList<string> GetKeys()
        {
            lock (_sync)
            {
                return new List<string>(_cache.Keys);
            }
        }
    }
}
