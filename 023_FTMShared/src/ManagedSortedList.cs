using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FTM.Shared {
    /// <summary>
    /// A list that keeps itself in the comparer's order: an added item goes to its sorted place,
    /// whatever index it was inserted at. Without a comparer the items keep the order they come in.
    /// preSorted skips sorting a collection that is already in order.
    /// </summary>
    public class ManagedSortedList<T> : Collection<T> {
        private readonly IComparer<T> _comparer;

        public ManagedSortedList(IComparer<T> comparer) {
            _comparer = comparer;
        }

        public ManagedSortedList(IEnumerable<T> collection, IComparer<T> comparer) : this(collection, comparer, false) { }

        public ManagedSortedList(IEnumerable<T> collection, IComparer<T> comparer, bool preSorted) : base(new List<T>(collection)) {
            _comparer = comparer;
            if (!preSorted && comparer != null) {
                ((List<T>)Items).Sort(comparer);
            }
        }

        protected override void InsertItem(int index, T item) {
            if (_comparer != null) {
                index = ((List<T>)Items).BinarySearch(item, _comparer);
                if (index < 0) {
                    index = ~index;
                }
            }
            base.InsertItem(index, item);
        }
    }
}
