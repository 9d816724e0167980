/*
 * A Dictionary whose indexer returns null for a missing key instead of throwing; values are
 * limited to reference types, so null can stand for absent.
 */
using System.Collections;
using System.Collections.Generic;

namespace Augmentation.Shared.DataStructures
{
    //Wrapper class on a dictionary,which makes accessing it via non-existant keys easier
    public class ObjectDictionary<TKey, TValue> : Dictionary<TKey, TValue> where TValue : class
    {
        public ObjectDictionary()
            : base()
        {
        }

        public ObjectDictionary(int capacity)
            : base(capacity)
        {
        }

        public ObjectDictionary(IEqualityComparer<TKey> comparer)
            : base(comparer)
        {
        }

        public ObjectDictionary(int capacity, IEqualityComparer<TKey> comparer)
            : base(capacity, comparer)
        {
        }

        /// <summary>
        /// Overriden indexer properties
        /// </summary>
        public new TValue this[TKey key]
        {
            get
            {
                // This indexer hides the base one only when called through an ObjectDictionary
                // reference; through a Dictionary or IDictionary reference a missing key still
                // throws KeyNotFoundException. A stored null and a missing key look the same here.
                TValue value = default(TValue);
                base.TryGetValue(key, out value);

                return value;
            }
            set
            {
                base[key] = value;
            }
        }


    }
}
