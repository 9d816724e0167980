using System;
using System.Collections.Generic;
using System.Threading.Tasks;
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

        public Task<List<long>> FindAllPersonIdsWhereNamesContains(string namePart)
            => Task.Run(() => FindAll(person => Contains(person.Name?.ToString(), namePart)));

        public Task<List<long>> FindAllPersonIdsWhereNamesContains(string givenPart, string familyPart)
            => Task.Run(() => FindAll(person => Contains(person.Name?.GivenName, givenPart) && Contains(person.Name?.FamilyName, familyPart)));

        private static bool Contains(string name, string part)
            => string.IsNullOrEmpty(part) || (name ?? string.Empty).IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

        private List<long> FindAll(Func<IPerson, bool> wanted)
        {
            var ids = new List<long>();
            for (int i = 0; i < Count; i++)
            {
                IPerson person = this[i];
                if (person != null && wanted(person))
                    ids.Add((int)person.ID);
            }
            return ids;
        }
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
