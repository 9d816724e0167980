using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using FTM.Shared.SortedList;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// A sorted list over the ids a manager reads in order from the tree file (loadOrderedIds, run again by
    /// Update); items are read one by one through getObject. A filter keeps only the given ids (Include) or
    /// drops them (Exclude); an empty filter keeps every id. textOf gives the shown text the Find methods
    /// search; the search ignores case.
    /// </summary>
    public class DbSortedList<T> : IUpdatableSortedList<T>
    {
        private readonly Func<IList<int>> _loadOrderedIds;
        private readonly Func<int, T> _getObject;
        private readonly Func<int, bool, string> _textOf;
        private readonly object _sync = new object();
        private IList<int> _orderedIds = new List<int>();
        private IList<int> _shownIds = new List<int>();
        private Dictionary<int, int> _indexes = new Dictionary<int, int>();
        private IList<int> _filteredIds = new List<int>();
        private FilterMode _filterMode;

        public DbSortedList(Func<IList<int>> loadOrderedIds, Func<int, T> getObject, Func<int, bool, string> textOf = null)
        {
            if (loadOrderedIds == null)
                throw new ArgumentNullException(nameof(loadOrderedIds));
            if (getObject == null)
                throw new ArgumentNullException(nameof(getObject));

            _loadOrderedIds = loadOrderedIds;
            _getObject = getObject;
            _textOf = textOf;
            Load();
        }

        public T this[int index] => _getObject(GetObjectIdByIndex(index));

        public int Count { get { lock (_sync) return _shownIds.Count; } }

        public int IndexOf(int itemId)
        {
            lock (_sync)
                return _indexes.TryGetValue(itemId, out int index) ? index : -1;
        }

        public bool Contains(int itemId) => IndexOf(itemId) >= 0;

        public int GetObjectIdByIndex(int index)
        {
            lock (_sync)
                return _shownIds[index];
        }

        public IList<int> GetOrderedIDs()
        {
            lock (_sync)
                return new List<int>(_shownIds);
        }

        public FilterMode FilterMode => _filterMode;

        public IList<int> GetFilteredIds()
        {
            lock (_sync)
                return new List<int>(_filteredIds);
        }

        public Task SetFilteredIds(IList<int> filteredIds, FilterMode filterMode)
        {
            lock (_sync)
            {
                _filteredIds = new List<int>(filteredIds ?? new List<int>());
                _filterMode = filterMode;
                ApplyFilter();
            }

            return Task.FromResult(0);
        }

        public Task Update()
        {
            return Task.Run(() => Load());
        }

        /// <summary>
        /// The order of one record may change with its values, so the order is read again.
        /// </summary>
        public void UpdateRecord(long recordID)
        {
            Load();
        }

        private void Load()
        {
            IList<int> ids = _loadOrderedIds() ?? new List<int>();
            lock (_sync)
            {
                _orderedIds = ids;
                ApplyFilter();
            }
        }

        private void ApplyFilter()
        {
            IEnumerable<int> shown = _orderedIds;
            if (_filteredIds.Count > 0)
            {
                var filter = new HashSet<int>(_filteredIds);
                shown = _filterMode == FilterMode.Exclude
                    ? shown.Where(id => !filter.Contains(id))
                    : shown.Where(id => filter.Contains(id));
            }

            _shownIds = shown.ToList();
            _indexes = new Dictionary<int, int>(_shownIds.Count);
            for (int i = 0; i < _shownIds.Count; i++)
                _indexes[_shownIds[i]] = i;
        }

        /// <summary>
        /// Steps from start by step (1 or -1) to the first index whose text matches; -1 when none does.
        /// </summary>
        protected int Find(Func<string, bool> match, int start, int step, bool reversed)
        {
            if (_textOf == null)
                return -1;

            IList<int> ids = GetOrderedIDs();
            for (int i = start; i >= 0 && i < ids.Count; i += step)
            {
                if (match(_textOf(ids[i], reversed) ?? string.Empty))
                    return i;
            }

            return -1;
        }

        protected static Func<string, bool> StartsWith(string text)
        {
            return s => s.StartsWith(text ?? string.Empty, StringComparison.CurrentCultureIgnoreCase);
        }

        protected static Func<string, bool> Matches(string regexp)
        {
            var regex = new Regex(regexp ?? string.Empty, RegexOptions.IgnoreCase);
            return s => regex.IsMatch(s);
        }

        public int FindFirstIndex(string searchedText) => Find(StartsWith(searchedText), 0, 1, false);
        public int FindNextIndex(string searchedText, int index) => Find(StartsWith(searchedText), index + 1, 1, false);
        public int FindPrevIndex(string searchedText, int index) => Find(StartsWith(searchedText), index - 1, -1, false);

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            lock (_sync)
            {
                _orderedIds = new List<int>();
                _shownIds = new List<int>();
                _indexes = new Dictionary<int, int>();
            }

            IsDisposed = true;
        }
    }
}
