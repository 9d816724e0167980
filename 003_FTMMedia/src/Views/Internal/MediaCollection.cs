/*
 * Keeps a view-side list of media on top of a sorted, filterable media list, plus a separate list
 * of selected items, and raises CollectionChanged when the shown contents should be redrawn.
 * InitializeCollection must run first: until it supplies a sorted list, the indexer yields null,
 * Count is 0 and lookups return -1. Reordering works on a copy of the ordered IDs. The move
 * helpers swap neighbouring IDs, SortItems writes each item's new position into its Order, and
 * UpdateCollection refreshes the list and raises the event. Continuations use
 * TaskScheduler.FromCurrentSynchronizationContext, so the asynchronous methods must be called from
 * a thread that has a synchronization context, such as the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Data.Sort;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.SmartClient.Library;
using SortedList = FTM.Shared.SortedList;

namespace FTM.Media.Views.Internal
{
    /// <summary>
    /// Sorted media collection with selection
    /// </summary>
    internal class MediaCollection : IMediaCollection
    {
        #region Fields

        /// <summary>
        /// Selected items in the order they were added. The move methods treat the first entry as
        /// the top of the selection block and the last entry as its bottom.
        /// </summary>
        private IList<IMedia> _selectedList;
        /// <summary>
        /// Called with this collection and empty args after refreshes, removals, initialization and
        /// SelectNextItem. Selection-only changes such as SelectAllItems and ClearSelectedItems do
        /// not call it.
        /// </summary>
        internal EventHandler CollectionChanged;

        private IFtmMediaSortedList _sortedMediaCollection;

        #endregion

        internal IList<IMedia> Selected
        {
            get { return _selectedList; }
            set { _selectedList = value; }
        }

        internal bool HasSelected
        {
            get { return _selectedList.Count > 0; }
        }

        public bool AllowDuplicates { get; set; }

        internal MediaCollection()
        {
            _selectedList = new List<IMedia>();
        }

        /// <summary>
        /// With no sorted list the result is null.
        /// </summary>
        public IMedia this[int i] => _sortedMediaCollection?[i];
        public bool Contains(int id) => IndexOf(id) != -1;
        public bool HasImages => _sortedMediaCollection?.HasImages ?? false;
        /// <summary>
        /// Copies the whole list on every call, so each check costs a full pass.
        /// </summary>
        public bool HasTaps => ToList().Any(m => m != null && FTM.Shared.ImageUtils.IsTap(m.Filename));

        public int IndexOf(int id)
        {
            return _sortedMediaCollection?.IndexOf(id) ?? -1;
        }

        public int Count => _sortedMediaCollection?.Count ?? 0;

        public void Clear()
        {
            // Only the sorted list is dropped. The selection is kept and no event is raised.
            _sortedMediaCollection = null;
        }

        public IList<IMedia> ToList() => _sortedMediaCollection?.ToEnumerable()?.ToList() ?? new List<IMedia>();
        private IList<int> ToSortedIDList() => _sortedMediaCollection?.GetOrderedIDs() ?? new List<int>();

        /// <summary>
        /// Keeps only selected items that are still visible: with a non-empty filter ID set they
        /// must be in it (include mode) or out of it and in the sorted list (exclude mode),
        /// otherwise they must be in the sorted list. Null entries are dropped. A null
        /// selectedMedia keeps the previous selection.
        /// </summary>
        internal Task InitializeCollection(IFtmMediaSortedList sortedMedia, IList<IMedia> selectedMedia)
        {
            var filteredIDs = sortedMedia?.GetFilteredIds();

            if (selectedMedia != null)
            {
                _selectedList = selectedMedia.Where(m =>
                {
                    if (m != null)
                    {
                        if (filteredIDs?.Count > 0)
                        {
                            var include = sortedMedia.FilterMode == SortedList.FilterMode.Include;

                            if (filteredIDs.Contains(m.ID) == include && (include || sortedMedia.Contains(m.ID)))
                            {
                                return true;
                            }
                        }
                        else if (sortedMedia?.Contains(m.ID) ?? false)
                        {
                            return true;
                        }
                    }

                    return false;
                }).ToList();
            }

            // With a null sortedMedia the previous sorted list stays in place. Because every check
            // above then fails, a non-null selectedMedia is filtered down to an empty selection.
            if (sortedMedia != null)
            {
                _sortedMediaCollection = sortedMedia;

                // The event is raised only after the refresh task finishes, on the context
                // captured here, whether or not the refresh faulted.
                return _sortedMediaCollection.Update().ContinueWith(_ =>
                {
                    RaiseCollectionChanged();
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // Even without a new sorted list, listeners are notified through a task on the
                // same context.
                return Task.Factory.StartNew(RaiseCollectionChanged, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            }            
        }

        internal void UpdateItem(IMedia media)
        {
        }

        internal void MoveItemsUp()
        {
            if (HasSelected)
            {
                // The target is the slot just above the first selected item. When that item is
                // already at index 0 the target is -1, so that item stays in place.
                this.MoveItemsForward(this.IndexOf(this._selectedList[0].ID) - 1);
            }
        }

        internal void MoveItemsDown()
        {
            if (HasSelected)
            {
                // The target is the slot just below the last selected item.
                this.MoveItemsBackward(this.IndexOf(this._selectedList[this._selectedList.Count - 1].ID) + 1);
            }
        }

        internal void MoveItemsFirst()
        {
            if (HasSelected)
            {
                this.MoveItemsForward(0);
            }
        }

        internal void MoveItemsLast()
        {
            if (HasSelected)
            {
                this.MoveItemsBackward(this.Count - 1);
            }
        }

        internal void MoveItems(IMedia dropItem)
        {
            // With no drop target, the last item in the list is used, so the selection moves
            // toward the end.
            if (dropItem == null)
                dropItem = this[Count - 1];

            if (HasSelected && dropItem != null && dropItem is IOrdered && this._selectedList[0] is IOrdered)
            {
                // Order values are used as list positions, which matches once SortItems has
                // numbered items 0, 1, 2… in list order. Example: dropping on Order 1 while the
                // first selected item has Order 4 moves the selection forward to position 1.
                var dropItemIndex = (dropItem as IOrdered).Order;
                var selectedItemIndex = (this._selectedList[0] as IOrdered).Order;

                if (dropItemIndex < selectedItemIndex)
                {
                    this.MoveItemsForward(dropItemIndex);
                }
                else
                {
                    this.MoveItemsBackward(dropItemIndex);
                }
            }
        }

        internal void RemoveItems()
        {
            if (HasSelected && _sortedMediaCollection != null)
            {
                // Remembered so that a neighbour can be selected once the removed items are
                // hidden.
                var firstIdx = IndexOf(_selectedList[0].ID);
                var filteredIds = _sortedMediaCollection.GetFilteredIds() ?? new List<int>();
                // Removal works by filtering, not deleting. In include mode with a non-empty ID
                // set, the removed IDs leave that set; otherwise they are added to an exclude set.
                // Example: include {1,2,3} with 2 selected becomes include {1,3}, and an empty
                // include filter with 2 selected becomes exclude {2}.
                var include = _sortedMediaCollection.FilterMode == SortedList.FilterMode.Include && filteredIds.Count > 0;
                IList<int> ids = null;

                if (include)
                {
                    ids = filteredIds.Except(_selectedList.Select(m => (int)m.ID)).ToList();
                }
                else
                {
                    ids = filteredIds.Concat(_selectedList.Select(m => (int)m.ID)).ToList();
                }

                _sortedMediaCollection.SetFilteredIds(ids, include ? SortedList.FilterMode.Include : SortedList.FilterMode.Exclude)
                    .ContinueWith(t =>
                    {
                        // This runs on the caller's UI context, as does the raise that follows.
                        _selectedList.Clear();

                        // If every item is now hidden, the selection stays empty.
                        if (Count > 0)
                        {
                            // The remembered index is clamped into 0..Count-1. Example: removing
                            // the last two of five items with firstIdx 3 leaves Count 3, so index
                            // 2 is selected.
                            if (firstIdx < 0)
                            {
                                firstIdx = 0;
                            }

                            if (firstIdx > Count - 1)
                            {
                                firstIdx = Count - 1;
                            }

                            _selectedList.Add(this[firstIdx]);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(t =>
                    {
                        // Raised after the selection has been replaced, so handlers see the new
                        // selection.
                        RaiseCollectionChanged();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        internal void ClearSelectedItems()
        {
            _selectedList.Clear();
        }

        internal void SelectAllItems()
        {
            // Rebuilds the selection in list order without raising CollectionChanged.
            _selectedList.Clear();

            for (int i = 0; i < Count; i++)
            {
                var media = this[i];

                _selectedList.Add(media);
            }
        }

        internal void SelectNextItem()
        {
            if (Count > 0)
            {
                // Replaces the selection with the item at index 0 and notifies listeners. With an
                // empty list nothing changes.
                _selectedList.Clear();
                _selectedList.Add(this[0]);

                RaiseCollectionChanged();
            }
        }

        internal void SortItems(SortOrder sortOrded)
        {
            // Renumbers in the current order, so Order values become positions 0..n-1.
            SortItems(sortOrded, ToSortedIDList());
        }

        internal void SortItems(SortOrder sortOrder, IList<int> mediaIdList)
        {
            using (new PublishBehavior())
            {
                // Chronological sets every Order to 0. Any other value numbers the items in the
                // order of mediaIdList.
                if (sortOrder == SortOrder.Chronological)
                {
                    foreach (var orderedMedia in mediaIdList.Select(id => this[IndexOf(id)])
                                                            .OfType<IOrdered>()
                                                            .Where(c => c != null))
                    {
                        orderedMedia.Order = 0;
                    }
                }
                else
                {
                    // The counter advances only for items that implement IOrdered. For example,
                    // IDs [7,3,9] that are all ordered get the values 0, 1 and 2.
                    int id = 0;

                    foreach (var orderedMedia in mediaIdList.Select(id2 => this[IndexOf(id2)])
                                                            .OfType<IOrdered>()
                                                            .Where(c => c != null))
                    {
                        orderedMedia.Order = id++;
                    }
                }
            }

            // The new Order values reach the view only through this refresh, which also raises
            // CollectionChanged.
            this.UpdateCollection();
        }

        [System.Diagnostics.DebuggerDisplay("Index:{Index} SortIndex:{SortedIndex} ID:{MediaId}")]
        private class MediaOrderEntity
        {
            public MediaOrderEntity(int index, int sortedIndex, int mediaId)
            {
                Index = index;
                SortedIndex = sortedIndex;
                MediaId = mediaId;
            }

            public int Index { get; set; }

            public int SortedIndex { get; set; }

            public int MediaId { get; }
        }

        /// <summary>
        /// Moves each selected item toward insertIndex by swapping it with the ID just before it,
        /// one step at a time. Each swap removes both IDs by value and reinserts them exchanged, so
        /// IDs must be unique in the list. After an item is placed, insertIndex grows by one so
        /// that the next selected item lands right behind it. Example: [A,B,C,D,E] with D selected
        /// and insertIndex 2 gives [A,B,D,C,E].
        /// </summary>
        private void MoveItemsForward(int insertIndex)
        {
            var mediaIDs = this.ToSortedIDList();

            foreach (var item in this._selectedList)
            {
                // An ID that is not in the list gives -1 here. That item is skipped and does not
                // advance insertIndex.
                int oldCollectionPos = mediaIDs.IndexOf(item.ID);
                int idx1 = oldCollectionPos - 1;

                if (idx1 >= 0)
                {
                    // requires move forward
                    for (int posToLeave = oldCollectionPos; posToLeave > insertIndex; posToLeave--)
                    {
                        int idLeave = mediaIDs[posToLeave];
                        int idMove = mediaIDs[idx1];

                        mediaIDs.Remove(idLeave);
                        mediaIDs.Remove(idMove);
                        mediaIDs.Insert(idx1, idLeave);
                        mediaIDs.Insert(posToLeave, idMove);

                        idx1--;

                        // Stop once the item has reached the front of the list.
                        if (idx1 < 0)
                            break;
                    }

                    insertIndex++;
                }
            }

            this.SortItems(SortOrder.Current, mediaIDs);
        }

        /// <summary>
        /// Works like MoveItemsForward in the other direction. Selected items are handled from last
        /// to first, and each is swapped with the ID after it until it reaches insertIndex.
        /// insertIndex then drops by one, so the previous selected item stops just before it. Items
        /// not implementing IOrdered are skipped. Example: [A,B,C,D,E] with B selected and
        /// insertIndex 2 gives [A,C,B,D,E].
        /// </summary>
        private void MoveItemsBackward(int insertIndex)
        {
            var mediaIDs = this.ToSortedIDList();

            for (int i = this._selectedList.Count - 1; i >= 0; i--)
            {
                if (this._selectedList[i] is IOrdered)
                {
                    int idxOld = mediaIDs.IndexOf(this._selectedList[i].ID);

                    if (idxOld >= 0)
                    {
                        int idMove = idxOld + 1;

                        for (int posToLeave = idxOld; posToLeave < insertIndex; posToLeave++)
                        {
                            // Swaps stop at the end of the list, as measured by Count.
                            if (idMove < this.Count)
                            {
                                int idLeave = mediaIDs[posToLeave];
                                int idMove2 = mediaIDs[idMove];

                                mediaIDs.Remove(idLeave);
                                mediaIDs.Remove(idMove2);
                                mediaIDs.Insert(posToLeave, idMove2);
                                mediaIDs.Insert(idMove, idLeave);
                                idMove++;
                            }
                        }

                        insertIndex--;
                    }
                }
            }

            this.SortItems(SortOrder.Current, mediaIDs);
        }

        /// <summary>
        /// Refreshes the sorted list; with notify the change event is raised after it.
        /// </summary>
        public Task UpdateCollection(bool notify)
        {
            if (notify)
                return UpdateCollection();
            // Without notify no event is raised. With no sorted list, an already completed task is
            // returned.
            return _sortedMediaCollection?.Update() ?? Task.FromResult(0);
        }

        public Task UpdateCollection()
        {
            if (_sortedMediaCollection != null)
            {
                return _sortedMediaCollection.Update().ContinueWith(t =>
                {
                    RaiseCollectionChanged();
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // With no sorted list, returns a task that does nothing and raises no event. This
                // runs on the default scheduler, not the captured context.
                return Task.Factory.StartNew(() => { }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
        }

        private void RaiseCollectionChanged()
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, EventArgs.Empty);
            }
        }
    }
}
