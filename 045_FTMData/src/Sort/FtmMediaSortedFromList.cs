/*
 * Keeps a media list and shows a filtered, sorted view of it that is rebuilt only when Update or
 * SetFilteredIds runs, so reads use the stored result. Update starts a background task that sorts
 * the origin list under _updateLock and rebuilds _filterredMediaList from the stored ids and
 * FilterMode. Each task is tracked in _updateTasks until it finishes. Count, the indexer, the
 * lookups and HasImages first wait on all tracked tasks, so they see the result of updates already
 * started. Dispose waits the same way, then clears and drops every list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Shared.SortedList;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Sort
{
    /// <summary>
    ///     A sorted filterable list of media that memorizes the filter ids and the filtered result so as not to recalculate it on every access.
    /// </summary>
    public class FtmMediaSortedFromList : IFtmMediaSortedList
    {
        private MediaList _originMediaList;

        /// <summary>
        /// Ids given to SetFilteredIds; null means no filter, and the view is then the origin list
        /// itself.
        /// </summary>
        private IList<int> _filterredIds;

        private IList<IMedia> _filterredMediaList;

        /// <inheritdoc />
        public int Count
        {
            get
            {
                Task.WaitAll(_updateTasks.Values.ToArray());

                return _filterredMediaList.Count;
            }
        }

        /// <inheritdoc />
        public IMedia this[int index]
        {
            get
            {
                Task.WaitAll(_updateTasks.Values.ToArray());

                return _filterredMediaList[index];
            }
        }

        /// <summary>
        /// Running update tasks, keyed by task id; each one removes itself when it finishes, so
        /// readers only wait on unfinished work.
        /// </summary>
        private ConcurrentDictionary<int, Task> _updateTasks;

        /// <summary>
        /// Lets only one rebuild sort and reassign the view at a time, and also guards the reset to
        /// the unfiltered list in SetFilteredIds.
        /// </summary>
        private readonly object _updateLock = new object();

        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <inheritdoc />
        public FtmMediaSortedFromList(MediaList originMediaList)
        {
            _originMediaList = originMediaList;
            // Until a filter is set, the view is the same list object as the origin, so sorting
            // the origin also reorders the view.
            _filterredMediaList = _originMediaList;

            _updateTasks = new ConcurrentDictionary<int, Task>();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // if called before (file closed) then return.
            if (IsDisposed)
            {
                return;
            }

            Task.WaitAll(_updateTasks.Values.ToArray());
            _updateTasks = null;
            // This is the list passed to the constructor, so clearing it empties the caller's list
            // too; when no filter is set, the view is the same object and is emptied with it.
            _originMediaList?.Clear();
            _originMediaList = null;
            _filterredIds?.Clear();
            _filterredIds = null;
            _filterredMediaList?.Clear();
            _filterredMediaList = null;

            IsDisposed = true;
        }

        /// <inheritdoc />
        public int GetObjectIdByIndex(int index)
        {
            Task.WaitAll(_updateTasks.Values.ToArray());

            int ret = 0;
            // An index out of range gives 0 instead of throwing; a null entry also gives 0.
            if (index >= 0 && index < _filterredMediaList.Count)
            {
                ret = (int) (_filterredMediaList[index]?.ID ?? (MediaID) 0);
            }

            return ret;
        }

        /// <inheritdoc />
        public int IndexOf(int itemId)
        {
            Task.WaitAll(_updateTasks.Values.ToArray());

            // Gives -1 when no entry has that ID, otherwise the position of the first match; null
            // entries never match.
            return _filterredMediaList.FirstOrDefault(m => m?.ID != null && (int) m.ID == itemId) != null ? _filterredMediaList.IndexOf(_filterredMediaList.FirstOrDefault(m => (int?) m?.ID == itemId)) : -1;
        }

        /// <inheritdoc />
        public bool Contains(int itemId)
        {
            Task.WaitAll(_updateTasks.Values.ToArray());

            return _filterredMediaList.Any(m => (int?) m?.ID == itemId);
        }

        /// <inheritdoc />
        public IList<int> GetOrderedIDs()
        {
            Task.WaitAll(_updateTasks.Values.ToArray());

            // Null entries are left out, so the result can be shorter than Count.
            return _filterredMediaList.Where(m => m != null).Select(m => (int) m.ID).ToList();
        }

        /// <inheritdoc />
        public Task Update()
        {
            var task = Task.Factory.StartNew(() =>
            {
                lock (_updateLock)
                {
                    // Ids and mode are read once at the start, so the whole rebuild uses one pair
                    // even if SetFilteredIds runs meanwhile.
                    var ids = _filterredIds;
                    var mode = FilterMode;
                    _originMediaList.Sort();
                
                    if (ids != null)
                    {
                        // Contains keeps only non-null entries whose ID is in ids; the other mode
                        // keeps entries whose ID is not in ids, nulls included. Example: sorted
                        // origin IDs 1, 2, 3 and ids {2} give 2 under Contains and 1, 3 otherwise.
                        _filterredMediaList = mode == FilterMode.Contains ? _originMediaList.Where(m => m != null && ids.Contains((int) m.ID)).ToList() : _originMediaList.Where(m => m == null || !ids.Contains((int) m.ID)).ToList();
                    }
                    else
                    {
                        _filterredMediaList = _originMediaList;
                    }
                }
            });


            //remove the old tasks
            task.ContinueWith(ut =>
            {
                if (Task.CurrentId != null)
                {
                    // Dropping the finished task by its id keeps the dictionary limited to pending
                    // updates.
                    _updateTasks.TryRemove(ut.Id, out var t);
                }
            });

            // From here on, any reader waiting on _updateTasks also waits for this rebuild.
            _updateTasks[task.Id] = task;
            return task;
        }

        /// <inheritdoc />
        public void UpdateRecord(long recordID)
        {
        }

        /// <inheritdoc />
        public IList<int> GetFilteredIds()
        {
            return _filterredIds;
        }

        /// <inheritdoc />
        public Task SetFilteredIds(IList<int> filteredIds, FilterMode filterMode = FilterMode.Contains)
        {
            // Mode and ids are stored before any rebuild, so the Update task reads the new values.
            FilterMode = filterMode;
            _filterredIds = filteredIds;
            if (_filterredIds != null)
            {
                return Update();
            }
            
            // With null ids no task is started: the view is reset to the origin list right away
            // under the lock, and a finished task is returned.
            lock (_updateLock)
            {
                _filterredMediaList = _originMediaList;
            }
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public FilterMode FilterMode
        {
            get;
            private set;
        }

        public bool HasImages
        {
            get
            {
                Task.WaitAll(_updateTasks.Values.ToArray());
                // True when any non-null entry has a Filename that ImageUtils.IsImage accepts.
                return _filterredMediaList.Any(x => x != null && ImageUtils.IsImage(x.Filename));
            }
        }
    }
}
