using Microsoft.Practices.EnterpriseLibrary.Caching;
using TaldaTor.Shared;
using System;
using System.Collections.Generic;

namespace FTM.Shared
{
    // Dictionary Cache following Microsoft 'Caching Application Block'
    //
    // This class should always be used in a singleton fashion.  Otherwise, the class won't be a
    // cache at all.
    public class DictionaryCache2<Key, Value> : MyCache2<Key, Value>
    {
        // Cache Data
        private Dictionary<Key, Value> _cache = new Dictionary<Key, Value>();
        private object _sync = new Object();

        /// <summary>
        /// A missing key yields default(Value) rather than throwing, so a stored default cannot be
        /// told apart from an absent key.
        /// </summary>
        public override Value this[Key key]
        {
            get
            {
                lock (_sync)
                {
                    Value myValue = default(Value);

                    _cache.TryGetValue(key, out myValue);

                    return myValue;
                }
            }
        }

        // Add an item to the cache.
        public override void Add(Key key, Value value, CacheItemPriority priority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
        {
            // Priority, refresh action and expirations are ignored, so items stay until removed or
            // flushed. Adding an existing key keeps the first value.
            lock (_sync)
            {
                if (!_cache.ContainsKey(key))
                {
                    _cache.Add(key, value);
                }
            }
        }
        // Remove an item from the cache.
        public override Value Remove(Key key)
        {
            lock (_sync)
            {
                Value myValue = default(Value);

                // Returns default(Value) when the key was absent.
                _cache.TryGetValue(key, out myValue);
                _cache.Remove(key);

                return myValue;
            }
        }

        // Flush the cache.  This removes all objects from the cache.
        public override void Flush(bool dispose)
        {
            lock (_sync)
            {
                // Only values implementing IDisposable are disposed, and this happens before the
                // dictionary is cleared.
                if (dispose)
                    foreach (var item in _cache.Values)
                        if (item is IDisposable) (item as IDisposable).Dispose();

                _cache.Clear();
            }
        }

        // Get all the keys in the cache.  Throws out a copy because this collection may change while
        // we are enumerating it.
        public override IList<Key> GetKeys()
        {
            // The keys are copied while the lock is held, so the returned list does not change
            // with the cache.
            var returnValue = new List<Key>();

            lock (_sync)
            {
                returnValue.AddRange(_cache.Keys);
            }

            return returnValue;
        }
    }
}
