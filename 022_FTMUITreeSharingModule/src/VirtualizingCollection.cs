using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// A read-only list over an items provider that fetches its items a page at a time, when
    /// the list (a virtualizing list view) first asks for them. The count is read once. A
    /// detached list is empty.
    /// </summary>
    public class VirtualizingCollection<T> : IList<T>, IList, INotifyCollectionChanged
    {
        private const int PageSize = 100;

        private IItemsProvider<T> _itemsProvider;
        private readonly Dispatcher _dispatcher;
        private readonly Dictionary<int, IList<T>> _pages = new Dictionary<int, IList<T>>();
        private int _count = -1;

        public VirtualizingCollection(IItemsProvider<T> itemsProvider)
            : this(itemsProvider, null)
        {
        }

        public VirtualizingCollection(IItemsProvider<T> itemsProvider, Dispatcher dispatcher)
        {
            _itemsProvider = itemsProvider;
            _dispatcher = dispatcher;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Leaves the provider (which the caller disposes) and empties the list.
        /// </summary>
        public void DetachProvider()
        {
            _itemsProvider = null;
            _pages.Clear();
            _count = 0;
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            if (_dispatcher == null || _dispatcher.CheckAccess())
                CollectionChanged?.Invoke(this, args);
            else
                _dispatcher.BeginInvoke(new Action(() => CollectionChanged?.Invoke(this, args)));
        }

        public int Count
        {
            get
            {
                if (_count < 0)
                    _count = _itemsProvider?.FetchCount() ?? 0;
                return _count;
            }
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                int page = index / PageSize;
                if (!_pages.TryGetValue(page, out IList<T> items))
                {
                    items = _itemsProvider?.FetchRange(page * PageSize, Math.Min(PageSize, Count - page * PageSize)) ?? new List<T>();
                    _pages[page] = items;
                }
                int offset = index % PageSize;
                return offset < items.Count ? items[offset] : default(T);
            }
            set => throw new NotSupportedException();
        }

        public int IndexOf(T item) => _itemsProvider?.IndexOf(item) ?? -1;

        public bool Contains(T item) => IndexOf(item) >= 0;

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public bool IsReadOnly => true;

        public void Add(T item) => throw new NotSupportedException();
        public void Insert(int index, T item) => throw new NotSupportedException();
        public bool Remove(T item) => throw new NotSupportedException();
        public void RemoveAt(int index) => throw new NotSupportedException();
        public void Clear() => throw new NotSupportedException();

        #region IList

        object IList.this[int index] { get => this[index]; set => throw new NotSupportedException(); }
        bool IList.IsFixedSize => false;
        int IList.Add(object value) => throw new NotSupportedException();
        bool IList.Contains(object value) => value is T item && Contains(item);
        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : -1;
        void IList.Insert(int index, object value) => throw new NotSupportedException();
        void IList.Remove(object value) => throw new NotSupportedException();
        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
                array.SetValue(this[i], index + i);
        }
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;

        #endregion
    }
}
