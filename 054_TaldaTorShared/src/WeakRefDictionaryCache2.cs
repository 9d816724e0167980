using System;
using System.Collections.Generic;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Keeps items by key through weak references, so an item nobody else holds can be collected;
    /// a collected or absent key reads as null.
    /// </summary>
    public class WeakRefDictionaryCache2<Key, Value> where Value : class
    {
        private readonly Dictionary<Key, WeakReference> _cache = new Dictionary<Key, WeakReference>();
        private readonly object _sync = new object();

        public Value this[Key key]
        {
            get
            {
                lock (_sync)
                {
                    WeakReference reference;
                    if (!_cache.TryGetValue(key, out reference))
                        return null;
                    Value value = reference.Target as Value;
                    if (value == null)
                        _cache.Remove(key);
                    return value;
                }
            }
        }

        /// <summary>
        /// Replaces any item held under the key.
        /// </summary>
        public void Add(Key key, Value value)
        {
            lock (_sync)
            {
                _cache[key] = new WeakReference(value);
            }
        }

        public Value Remove(Key key)
        {
            lock (_sync)
            {
                WeakReference reference;
                if (!_cache.TryGetValue(key, out reference))
                    return null;
                _cache.Remove(key);
                return reference.Target as Value;
            }
        }

        /// <summary>
        /// Empties the cache, disposing the living items first when asked.
        /// </summary>
        public void Flush(bool dispose)
        {
            List<WeakReference> references;
            lock (_sync)
            {
                references = new List<WeakReference>(_cache.Values);
                _cache.Clear();
            }
            if (dispose)
                foreach (WeakReference reference in references)
                    (reference.Target as IDisposable)?.Dispose();
        }
    }
}
