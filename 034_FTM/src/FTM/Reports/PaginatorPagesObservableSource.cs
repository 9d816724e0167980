/*
 * Shows the paginator's pages as a read-only list that WPF can observe. Count and the indexers ask
 * the paginator. Contains, IndexOf, CopyTo and enumeration read the pages list passed to the
 * constructor. Each time the paginator reports a page count, Add notifications are raised for the
 * pages not yet announced, or a Reset when the count is zero. Every mutating member throws
 * NotSupportedException.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace FTM.Reports {
	#region FAKE PAGE COLLECTION

	/// <summary>
	/// Класс-обертка, предоставляющий доступ к странице отчета, без необходимости ее построения
	/// </summary>
	class PaginatorPagesObservableSource : IList<PageLayout>, IReadOnlyList<PageLayout>, IList, INotifyCollectionChanged {

		private ReportPaginator _paginator = null;
		private List<PageLayout> _pages;
		public event NotifyCollectionChangedEventHandler CollectionChanged;
		/// <summary>
		/// This is the number of pages already announced through CollectionChanged. Each new count
		/// is compared with it to decide which Add events to raise.
		/// </summary>
		int _oldCount = 0;
		/// <summary>
		/// The count comes from the paginator, not from _pages. It is 0 when there is no paginator.
		/// </summary>
		public int Count { get { return _paginator != null ? _paginator.PagesCount : 0; } }
		public PageLayout this[int index] {
			get {
				return _paginator.PageAtIndex(index);
			}

			set {
				throw new System.NotSupportedException();
			}
		}

		object IList.this[int index] {
			get {
				return _paginator.PageAtIndex(index);
			}

			set {
				throw new System.NotSupportedException();
			}
		}

		internal PaginatorPagesObservableSource(ReportPaginator paginator, List<PageLayout> pages) {
			_paginator = paginator;
			_pages = pages;
			// The subscription is made here, so paginator must not be null.
			_paginator.PagesCountChanged += OnPagesCountChanged;
		}

		void OnPagesCountChanged(int cnt, IReportPaginatedSource src) {
			// A count of zero resets the tally, so the next pages are announced again starting
			// from index 0.
			if (cnt == 0) {
				_oldCount = 0;
				var prev = CollectionChanged;
				if (prev != null) {
					prev.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
				return;
			}
			// Example: if _oldCount is 2 and cnt is 5, the loop raises Add for indexes 2, 3 and 4,
			// and _oldCount ends at 5. _pages must hold at least cnt items. A nonzero count below
			// _oldCount raises nothing and leaves the tally unchanged.
			while (_oldCount < cnt) {
				var prev = CollectionChanged;
				if (prev != null) {
					prev.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _pages[_oldCount], _oldCount));
				}
				_oldCount++;
			}
		}

		public bool Contains(PageLayout item) {
			// Returns false when the list is null. The object overload and IndexOf do not make
			// this check.
			return _pages != null ? _pages.Contains(item) : false;
		}

		public bool Contains(object value) {
			var item = value as PageLayout;
			if (item == null) {
				return false;
			}
			return _pages.Contains(item);
		}

		public void CopyTo(PageLayout[] array, int arrayIndex) {
			_pages.CopyTo(array, arrayIndex);
		}

		public void CopyTo(System.Array array, int index) {
			throw new System.NotSupportedException();
		}

		public int IndexOf(PageLayout item) {
			return _pages.IndexOf(item);
		}

		public int IndexOf(object value) {
			var item = value as PageLayout;
			if (item == null) {
				return -1;
			}
			return _pages.IndexOf(item);
		}

		public IEnumerator<PageLayout> GetEnumerator() {
			// Returns null instead of an empty enumerator when there is no pages list.
			return _pages != null ? (IEnumerator<PageLayout>)_pages.GetEnumerator() : null;
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return _pages != null ? (IEnumerator)_pages.GetEnumerator() : null;
		}

		public bool IsReadOnly {
			get { return true; }
		}

		public bool IsFixedSize {
			get { return false; }
		}

		public object SyncRoot {
			get { return _pages; }
		}

		public bool IsSynchronized {
			get { return true; }
		}

		public void Add(PageLayout item) {
			throw new System.NotSupportedException();
		}

		public int Add(object value) {
			throw new System.NotSupportedException();
		}

		public void Clear() {
			throw new System.NotSupportedException();
		}

		public void Insert(int index, PageLayout item) {
			throw new System.NotSupportedException();
		}

		public void Insert(int index, object value) {
			throw new System.NotSupportedException();
		}

		public bool Remove(PageLayout item) {
			throw new System.NotSupportedException();
		}

		public void Remove(object value) {
			throw new System.NotSupportedException();
		}

		public void RemoveAt(int index) {
			throw new System.NotSupportedException();
		}
	}

	#endregion FAKE PAGE COLLECTION

}
