using System;
using FTM.Data.DB;
using FTM.Data.NextDB.Sort;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Sort
{
    /// <summary>
    /// People of a DB sorted list, inflated on access; the name search is done by the DB list.
    /// </summary>
    internal class FtmPersonSortedList : FtmUpdatableSortedList<IPerson, IDbPerson>, IFtmPersonSortedList
    {
        private readonly IDbUpdatablePersonSortedList _dbPersonList;

        public FtmPersonSortedList(IDbUpdatablePersonSortedList dbSortedList, Func<IDbPerson, IPerson> ftmObjectAccessor)
            : base(dbSortedList, ftmObjectAccessor)
        {
            _dbPersonList = dbSortedList;
        }

        public int FindFirstIndexAmongName(string predicateString, bool isUseReversName = false)
            => _dbPersonList.FindFirstIndexAmongName(predicateString, isUseReversName);
        public int FindNextIndexAmongName(string predicateString, int index, bool isUseReversName = false)
            => _dbPersonList.FindNextIndexAmongName(predicateString, index, isUseReversName);
        public int FindPrevIndexAmongName(string predicateString, int index, bool isUseReversName = false)
            => _dbPersonList.FindPrevIndexAmongName(predicateString, index, isUseReversName);

        public int FindFirstIndexAmongFullNameRegexp(string regexp, bool isUseReversName = false)
            => _dbPersonList.FindFirstIndexAmongFullNameRegexp(regexp, isUseReversName);
        public int FindNextIndexAmongFullNameRegexp(string regexp, int index, bool isUseReversName = false)
            => _dbPersonList.FindNextIndexAmongFullNameRegexp(regexp, index, isUseReversName);
        public int FindPrevIndexAmongFullNameRegexp(string regexp, int index, bool isUseReversName = false)
            => _dbPersonList.FindPrevIndexAmongFullNameRegexp(regexp, index, isUseReversName);
    }

    /// <summary>
    /// People with their alias rows; alias questions are answered by the DB list.
    /// </summary>
    internal class FtmPersonWithAKAEntitiesSortedList : FtmPersonSortedList, IFtmPersonWithAKAEntitiesSortedList
    {
        private readonly IPersonWithAKAEntitiesSortedList _dbAkaList;

        public FtmPersonWithAKAEntitiesSortedList(IPersonWithAKAEntitiesSortedList dbSortedList, Func<IDbPerson, IPerson> ftmObjectAccessor)
            : base(dbSortedList, ftmObjectAccessor)
        {
            _dbAkaList = dbSortedList;
        }

        public bool IsAKARecord(int index) => _dbAkaList.IsAKARecord(index);

        public void UpdateAKARecord(int akaRecordID) => _dbAkaList.UpdateAKARecord(akaRecordID);

        public int GetIndexByPersonId(int objectId, bool considerAka = true) => _dbAkaList.GetIndexByPersonId(objectId, considerAka);
    }
}
