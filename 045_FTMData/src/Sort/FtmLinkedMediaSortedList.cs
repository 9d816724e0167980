/*
 * Presents a database-backed sorted list of media links as a sorted list of media. Each entry is
 * identified by its link's MediaFileID, and its IMedia is resolved through the supplied accessor
 * delegate. Count, filter mode, image presence and updates are forwarded to the wrapped list.
 * Filtering converts between media file ids and the wrapped list's own object ids. After disposal
 * the wrapped reference is null, so no other member may be called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TaldaTor.Shared;
using FTM.Data.DB;
using FTM.Data.NextDB.Sort;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.SortedList;
using FilterMode = FTM.Shared.SortedList.FilterMode;

namespace FTM.Data.Sort
{
    internal class FtmLinkedMediaSortedList : IFtmMediaSortedList
    {
        private IDbUpdatableMediaLinkSortedList _dbMediaLinkSortedList;
        private readonly Func<IDbMediaLink, IMedia> _linkedMediaAccessor;

        public bool IsDisposed { get; private set; }

        public int Count => _dbMediaLinkSortedList.Count;
        public FilterMode FilterMode => _dbMediaLinkSortedList.FilterMode;

        public bool HasImages => _dbMediaLinkSortedList.HasImages;

        public FtmLinkedMediaSortedList(IDbUpdatableMediaLinkSortedList dbMediaLinkSortedList, Func<IDbMediaLink, IMedia> linkedMediaAccessor)
        {
            _dbMediaLinkSortedList = dbMediaLinkSortedList;
            _linkedMediaAccessor = linkedMediaAccessor;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern: the wrapped list is disposed only on an explicit Dispose call,
        /// and only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    _dbMediaLinkSortedList.Dispose();
                    _dbMediaLinkSortedList = null;
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Returns the media file id at a position, not the wrapped list's object id.
        /// </summary>
        public int GetObjectIdByIndex(int index)
        {
            return _dbMediaLinkSortedList[index].MediaFileID;
        }

        public int IndexOf(int itemId)
        {
            // Linear scan that builds the full id list on each call. Null entries never match, and
            // an absent id gives -1.
            return Enumerable
                .Range(0, _dbMediaLinkSortedList.Count)
                .Select(i => _dbMediaLinkSortedList[i]?.MediaFileID)
                .ToList().IndexOf(itemId);
        }

        public bool Contains(int itemId)
        {
            return Enumerable
                .Range(0, _dbMediaLinkSortedList.Count)
                .Select(i => _dbMediaLinkSortedList[i]?.MediaFileID)
                .ToList().Contains(itemId);
        }

        public IMedia this[int index]
        {
            get
            {
                // A null link entry yields null without calling the accessor.
                IMedia media = null;
                var mediaFile = _dbMediaLinkSortedList[index];
                if (mediaFile != null)
                    media = _linkedMediaAccessor(mediaFile);
                return media;
            }
        }

        public IList<int> GetOrderedIDs()
        {
            return Enumerable
                .Range(0, _dbMediaLinkSortedList.Count)
                .Select(i => _dbMediaLinkSortedList[i].MediaFileID)
                .ToList();
        }

        public Task Update()
        {
            return _dbMediaLinkSortedList.Update().IgnoreExceptions();
        }

        public void UpdateRecord(long recordID)
        {
            _dbMediaLinkSortedList.UpdateRecord(recordID);
        }

        public IList<int> GetFilteredIds()
        {
            // The wrapped list reports filtered entries by its own ids. Each id is mapped to its
            // position and then to that entry's MediaFileID.
            return _dbMediaLinkSortedList
                .GetFilteredIds()
                .Select(id => _dbMediaLinkSortedList.IndexOf(id))
                .Select(i => _dbMediaLinkSortedList[i].MediaFileID)
                .ToList();
        }

        public Task SetFilteredIds(IList<int> filteredIds, FilterMode filterMode = FilterMode.None)
        {
            // Reverse mapping: media file id, then position, then the wrapped object id. For
            // example, media id 7 at index 2 whose object id is 40 passes 40 on. Ids not in the
            // list give -1 and are dropped.
            var filteredIndexes = filteredIds
                .Select(IndexOf)
                .Where(i => i >= 0)
                .Select(i => _dbMediaLinkSortedList.GetObjectIdByIndex(i))
                .ToList();
            return _dbMediaLinkSortedList.SetFilteredIds(filteredIndexes, filterMode);
        }
    }
}
