/*
 * Keeps items in a dictionary keyed by each item's GetHashCode. Two items with the same hash count
 * as one item, and adding the second is skipped. An item's hash can change after insertion, so Add
 * registers the set with the item through IHashCodeChangedNotification. The static
 * IdentifierChangedCallback then moves the entry from the old key to the new one, and Remove and
 * Clear unregister the item. The IList members are built on enumerating the dictionary values:
 * positions are enumeration order, and Insert and setting by index are not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Fenbera.PersonModel
{
    public class Set<T> : IList<T>, IList where T : class, IHashCodeChangedNotification
    {
        /// <summary>
        /// The key is item.GetHashCode(), so the set holds at most one item per hash code.
        /// </summary>
        readonly Dictionary<int, T> _dictionary;

        readonly object _syncRoot;
        /// <summary>
        /// A static field of a generic class exists once per closed type: all Set&lt;Event&gt;
        /// instances share one flag and all Set&lt;Name&gt; instances another. When the flag is
        /// true, Add registers null instead of the set as the container.
        /// </summary>
        static bool _disableCallbacks;

        public Set()
        {
            _dictionary = new Dictionary<int, T>();
            _syncRoot = new Object();
        }

        /// <summary>
        /// Items are added one by one, so later duplicates by hash code are dropped and a null
        /// element throws ArgumentException. A null list gives an empty set.
        /// </summary>
        public Set(ICollection<T> itemList)
        {
            _dictionary = new Dictionary<int, T>();
            _syncRoot = new Object();
            AddRange(itemList);
        }

        public int Count => _dictionary.Count();

        public bool IsFixedSize => false;

        public bool IsReadOnly { get; private set; }

        public bool IsSynchronized => false;

        public object SyncRoot => _syncRoot;

        /// <summary>
        /// Adding an item whose hash code is already present does nothing: the stored instance
        /// stays, and the new one is not registered. The callback is registered before the item
        /// goes into the dictionary.
        /// </summary>
        public void Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentException("null value", "item");
            }
            if (!Contains(item))
            {
                item.SetIdentifierChangedCallback(_disableCallbacks ? null : this, IdentifierChangedCallback);
                _dictionary.Add(item.GetHashCode(), item);
            }
        }

        public void AddRange(ICollection<T> itemList)
        {
            if (itemList != null)
            {
                foreach (var item in itemList)
                {
                    Add(item);
                }
            }
        }

        /// <summary>
        /// Unregisters each item first, so items removed here no longer notify this set when their
        /// hash changes.
        /// </summary>
        public void Clear()
        {
            foreach (var i in _dictionary.Values)
            {
                i.RemoveIdentifierChangedCallback(this, IdentifierChangedCallback);
            }
            _dictionary.Clear();
        }

        /// <summary>
        /// Tests the hash code only, so a different object with an equal hash code also gives true.
        /// </summary>
        public bool Contains(T item)
        {
            return _dictionary.ContainsKey(item.GetHashCode());
        }

        public void CopyTo(T[] array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array", "Null array reference");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "Index is out of range");
            }
            if (array.Rank > 1)
            {
                throw new ArgumentException("Array is multi-dimensional", "array");
            }
            // Writes values in dictionary enumeration order, starting at index. SetValue throws if
            // the array runs out of room.
            foreach (var value in _dictionary.Values)
            {
                array.SetValue(value, index);
                ++index;
            }
        }

        public void CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array", "Null array reference");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "Index is out of range");
            }
            if (array.Rank > 1)
            {
                throw new ArgumentException("Array is multi-dimensional", "array");
            }
            foreach (var value in _dictionary.Values)
            {
                array.SetValue(value, index);
                ++index;
            }
        }

        /// <summary>
        /// Sets the flag on fourteen closed Set types. Items added after this carry a null
        /// container, so a later hash change for such an item makes IdentifierChangedCallback
        /// throw. No member here sets the flags back to false.
        /// </summary>
        static void DisableCallbacks()
        {
            Set<Citation>._disableCallbacks = true;
            Set<CitationRepository>._disableCallbacks = true;
            Set<CitationSource>._disableCallbacks = true;
            Set<Event>._disableCallbacks = true;
            Set<EvidencePointer>._disableCallbacks = true;
            Set<FamilyRelation>._disableCallbacks = true;
            Set<Gender>._disableCallbacks = true;
            Set<Identifier>._disableCallbacks = true;
            Set<Media>._disableCallbacks = true;
            Set<MediaPointer>._disableCallbacks = true;
            Set<Name>._disableCallbacks = true;
            Set<Person>._disableCallbacks = true;
            Set<Relation>._disableCallbacks = true;
            Set<Tree>._disableCallbacks = true;
        }

        /// <summary>
        /// Returns the stored instance with the same hash code, which may be a different object
        /// from item, or null when there is none. The merge code relies on this to merge into the
        /// existing instance.
        /// </summary>
        public T Find(T item)
        {
            T value;
            _dictionary.TryGetValue(item.GetHashCode(), out value);
            return value;
        }

        /// <summary>
        /// Linear scan that returns the first match in enumeration order, or null.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            foreach (var pair in _dictionary)
            {
                if (match(pair.Value)) return pair.Value;
            }

            return default(T);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _dictionary.Values.GetEnumerator();
        }

        /// <summary>
        /// Static, so the same method is handed to every set, and container says which set to
        /// update. Remove runs before Add, so if newHashCode is already a key, Dictionary.Add
        /// throws and the item is no longer in the set. An unknown oldHashCode is ignored.
        /// </summary>
        internal static void IdentifierChangedCallback(object container, int oldHashCode, int newHashCode)
        {
            var node = container as Set<T>;
            if (node == null)
            {
                throw new Exception(
                    "Callbacks were disabled, but an ID was changed, you cann't use DisableCallbacks option");
            }
            T item;
            if (node._dictionary.TryGetValue(oldHashCode, out item))
            {
                node._dictionary.Remove(oldHashCode);
                node._dictionary.Add(newHashCode, item);
            }
        }

        /// <summary>
        /// Walks the values and counts until the hash matches, which costs linear time. The result
        /// agrees with the indexer only while the set is not changed between calls.
        /// </summary>
        public int IndexOf(T item)
        {
            if (Contains(item))
            {
                var hash = item.GetHashCode();
                var count = 0;
                foreach (var i in this)
                {
                    if (hash == i.GetHashCode())
                    {
                        return count;
                    }
                    count++;
                }
            }
            return -1;
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removal is by hash code: it removes whichever stored item has item's hash and returns
        /// false if there is none.
        /// </summary>
        public bool Remove(T item)
        {
            item.RemoveIdentifierChangedCallback(this, IdentifierChangedCallback);
            return _dictionary.Remove(item.GetHashCode());
        }

        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A value that is not a T becomes null through as, Add throws, and the catch turns that
        /// into -1.
        /// </summary>
        int IList.Add(object value)
        {
            try
            {
                Add(value as T);
                return _dictionary.Count - 1;
            }
            catch
            {
                return -1;
            }
        }

        bool IList.Contains(object value)
        {
            return Contains(value as T);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf(value as T);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, value as T);
        }

        void IList.Remove(object value)
        {
            Remove(value as T);
        }

        object IList.this[int index]
        {
            get
            {
                var count = 0;
                return _dictionary.Values.FirstOrDefault(item => count++ == index);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The lambda raises count on every value it sees and picks the value where the count
        /// before raising equals index. For index 2, values are tested at counts 0, 1 and 2, so the
        /// third is returned. A negative or too large index gives null rather than an exception.
        /// </summary>
        public T this[int index]
        {
            get
            {
                var count = 0;
                return _dictionary.Values.FirstOrDefault(item => count++ == index);
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
