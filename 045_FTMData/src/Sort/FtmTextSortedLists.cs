using System;
using System.Collections.Generic;
using FTM.Data.DB;
using FTM.Data.NextDB.Sort;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Sort
{
    /// <summary>
    /// Media files of a DB sorted list, inflated on access.
    /// </summary>
    internal class FtmMediaSortedList : FtmUpdatableSortedList<IMedia, IDbMediaFile>, IFtmMediaSortedList
    {
        private readonly IDbUpdatableMediaSortedList _dbMediaList;

        public FtmMediaSortedList(IDbUpdatableMediaSortedList dbSortedList, Func<IDbMediaFile, IMedia> ftmObjectAccessor)
            : base(dbSortedList, ftmObjectAccessor)
        {
            _dbMediaList = dbSortedList;
        }

        public bool HasImages => _dbMediaList.HasImages;
    }

    /// <summary>
    /// Master sources sorted by title; the search is done by the DB list.
    /// </summary>
    internal class FtmMasterSourceSortedList : FtmUpdatableSortedList<IMasterSource, IDbMasterSource>, IFtmMasterSourceSortedList
    {
        private readonly IDbUpdatableMasterSourceSortedList _dbList;

        public FtmMasterSourceSortedList(IDbUpdatableMasterSourceSortedList dbSortedList, Func<IDbMasterSource, IMasterSource> ftmObjectAccessor)
            : base(dbSortedList, ftmObjectAccessor)
        {
            _dbList = dbSortedList;
        }

        public int FindFirstIndex(string searchedText) => _dbList.FindFirstIndex(searchedText);
        public int FindNextIndex(string searchedText, int index) => _dbList.FindNextIndex(searchedText, index);
        public int FindPrevIndex(string searchedText, int index) => _dbList.FindPrevIndex(searchedText, index);
    }

    /// <summary>
    /// Repositories sorted by name; the search is done by the DB list.
    /// </summary>
    internal class FtmRepositorySortedList : FtmUpdatableSortedList<IRepository, IDbRepository>, IFtmRepositorySortedList
    {
        private readonly IDbUpdatableRepositorySortedList _dbList;

        public FtmRepositorySortedList(IDbUpdatableRepositorySortedList dbSortedList, Func<IDbRepository, IRepository> ftmObjectAccessor)
            : base(dbSortedList, ftmObjectAccessor)
        {
            _dbList = dbSortedList;
        }

        public int FindFirstIndex(string searchedText) => _dbList.FindFirstIndex(searchedText);
        public int FindNextIndex(string searchedText, int index) => _dbList.FindNextIndex(searchedText, index);
        public int FindPrevIndex(string searchedText, int index) => _dbList.FindPrevIndex(searchedText, index);
    }

    /// <summary>
    /// Prepared citation texts; the texts are the items, so nothing is inflated.
    /// </summary>
    internal class FtmCitationTextSortedList : IFtmCitationTextSortedList
    {
        private IDbCitationsTextSortedList _dbList;

        public FtmCitationTextSortedList(IDbCitationsTextSortedList dbSortedList)
        {
            _dbList = dbSortedList ?? throw new ArgumentNullException(nameof(dbSortedList));
        }

        public string this[int index] => _dbList[index];
        public int Count => _dbList.Count;
        public int IndexOf(int itemId) => _dbList.IndexOf(itemId);
        public bool Contains(int itemId) => _dbList.Contains(itemId);
        public int GetObjectIdByIndex(int index) => _dbList.GetObjectIdByIndex(index);
        public IList<int> GetOrderedIDs() => _dbList.GetOrderedIDs();

        public int FindFirstIndex(string searchedText) => _dbList.FindFirstIndex(searchedText);
        public int FindNextIndex(string searchedText, int index) => _dbList.FindNextIndex(searchedText, index);
        public int FindPrevIndex(string searchedText, int index) => _dbList.FindPrevIndex(searchedText, index);

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                _dbList.Dispose();
                _dbList = null;
                IsDisposed = true;
            }
        }
    }
}
