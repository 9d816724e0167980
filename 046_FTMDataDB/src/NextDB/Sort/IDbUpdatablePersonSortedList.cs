using FTM.Data.DB;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// People in a sort order, searchable by name forwards and backwards from an index; -1 when nothing matches.
    /// </summary>
    public interface IDbUpdatablePersonSortedList : IUpdatableSortedList<IDbPerson>
    {
        int FindFirstIndexAmongName(string predicateString, bool isUseReversName = false);
        int FindNextIndexAmongName(string predicateString, int index, bool isUseReversName = false);
        int FindPrevIndexAmongName(string predicateString, int index, bool isUseReversName = false);

        int FindFirstIndexAmongFullNameRegexp(string regexp, bool isUseReversName = false);
        int FindNextIndexAmongFullNameRegexp(string regexp, int index, bool isUseReversName = false);
        int FindPrevIndexAmongFullNameRegexp(string regexp, int index, bool isUseReversName = false);
    }

    /// <summary>
    /// People list that also holds alias (AKA) rows, so one person can take more than one index.
    /// </summary>
    public interface IPersonWithAKAEntitiesSortedList : IDbUpdatablePersonSortedList
    {
        bool IsAKARecord(int index);
        void UpdateAKARecord(int akaRecordID);
        int GetIndexByPersonId(int objectId, bool considerAka = true);
    }
}
