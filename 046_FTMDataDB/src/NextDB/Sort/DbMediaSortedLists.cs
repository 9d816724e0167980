using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Shared;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// Media files in the order a media manager reads them; nameOf gives a file's shown name for the search.
    /// </summary>
    public class DbMediaSortedList : DbSortedList<IDbMediaFile>, IDbUpdatableMediaSortedList
    {
        public DbMediaSortedList(Func<IList<int>> loadOrderedIds, Func<int, IDbMediaFile> getMedia, Func<int, bool, string> nameOf)
            : base(loadOrderedIds, getMedia, nameOf)
        {
        }

        public bool HasImages => Enumerable.Range(0, Count).Select(i => this[i]).Any(m => m != null && ImageUtils.IsImage(m.FileName ?? string.Empty));
    }

    /// <summary>
    /// Media links of a record in the order of their files.
    /// </summary>
    public class DbMediaLinkSortedList : DbSortedList<IDbMediaLink>, IDbUpdatableMediaLinkSortedList
    {
        private readonly Func<int, IDbMediaFile> _fileOf;

        public DbMediaLinkSortedList(Func<IList<int>> loadOrderedIds, Func<int, IDbMediaLink> getLink, Func<int, IDbMediaFile> fileOf)
            : base(loadOrderedIds, getLink)
        {
            _fileOf = fileOf;
        }

        public bool HasImages => GetOrderedIDs().Select(_fileOf).Any(m => m != null && ImageUtils.IsImage(m.FileName ?? string.Empty));
    }

    /// <summary>
    /// Master sources sorted by title; the Find methods search the titles.
    /// </summary>
    public class DbMasterSourceSortedList : DbSortedList<IDbMasterSource>, IDbUpdatableMasterSourceSortedList
    {
        public DbMasterSourceSortedList(Func<IList<int>> loadOrderedIds, Func<int, IDbMasterSource> getMasterSource, Func<int, bool, string> titleOf)
            : base(loadOrderedIds, getMasterSource, titleOf)
        {
        }
    }

    /// <summary>
    /// People with one more row for each person who has an also-known-as name: that row's id is the
    /// person's id negated, and it reads the same person.
    /// </summary>
    public class DbPersonWithAKAEntitiesSortedList : DbPersonSortedList, IPersonWithAKAEntitiesSortedList
    {
        public DbPersonWithAKAEntitiesSortedList(Func<IList<int>> loadOrderedIds, Func<int, IDbPerson> getPerson, Func<int, bool, string> nameOf)
            : base(loadOrderedIds, id => getPerson(Math.Abs(id)), nameOf)
        {
        }

        public bool IsAKARecord(int index) => GetObjectIdByIndex(index) < 0;

        /// <summary>
        /// An alias may move, so the order is read again.
        /// </summary>
        public void UpdateAKARecord(int akaRecordID) => UpdateRecord(akaRecordID);

        public int GetIndexByPersonId(int objectId, bool considerAka = true)
        {
            int index = IndexOf(objectId);
            return index < 0 && considerAka ? IndexOf(-objectId) : index;
        }
    }
}
