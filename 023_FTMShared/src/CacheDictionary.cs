using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Shared
{
    /// <summary>
    /// A dictionary that holds at most <c>capacity</c> entries: adding one more drops the entry
    /// added longest ago. Setting an existing key keeps its place in that order.
    /// </summary>
    public class CacheDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly int _capacity;
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();
        private readonly LinkedList<TKey> _order = new LinkedList<TKey>();
        private readonly object _sync = new object();

        public CacheDictionary(int capacity)
        {
            _capacity = capacity;
        }

        public TValue this[TKey key]
        {
            get { lock (_sync) return _items[key]; }
            set
            {
                lock (_sync)
                {
                    if (!_items.ContainsKey(key))
                        AddNew(key);
                    _items[key] = value;
                }
            }
        }

        private void AddNew(TKey key)
        {
            _order.AddLast(key);
            while (_order.Count > _capacity)
            {
                _items.Remove(_order.First.Value);
                _order.RemoveFirst();
            }
        }

        public ICollection<TKey> Keys { get { lock (_sync) return _items.Keys.ToList(); } }

        public ICollection<TValue> Values { get { lock (_sync) return _items.Values.ToList(); } }

        public int Count { get { lock (_sync) return _items.Count; } }

        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            lock (_sync)
            {
                _items.Add(key, value);
                AddNew(key);
            }
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public void Clear()
        {
            lock (_sync)
            {
                _items.Clear();
                _order.Clear();
            }
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (_sync) return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(item);
        }

        public bool ContainsKey(TKey key)
        {
            lock (_sync) return _items.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            lock (_sync) ((ICollection<KeyValuePair<TKey, TValue>>)_items).CopyTo(array, arrayIndex);
        }

        public bool Remove(TKey key)
        {
            lock (_sync)
            {
                if (!_items.Remove(key))
                    return false;
                _order.Remove(key);
                return true;
            }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_sync) return _items.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            lock (_sync) return _items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
