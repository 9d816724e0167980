using System;
using System.Collections.Generic;
using FTM.Data.DB;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// People in the order a person manager reads them; nameOf gives a person's shown name, in its reversed
    /// form when asked, for the name search.
    /// </summary>
    public class DbPersonSortedList : DbSortedList<IDbPerson>, IDbUpdatablePersonSortedList
    {
        public DbPersonSortedList(Func<IList<int>> loadOrderedIds, Func<int, IDbPerson> getPerson, Func<int, bool, string> nameOf)
            : base(loadOrderedIds, getPerson, nameOf)
        {
        }

        public int FindFirstIndexAmongName(string predicateString, bool isUseReversName = false)
            => Find(StartsWith(predicateString), 0, 1, isUseReversName);
        public int FindNextIndexAmongName(string predicateString, int index, bool isUseReversName = false)
            => Find(StartsWith(predicateString), index + 1, 1, isUseReversName);
        public int FindPrevIndexAmongName(string predicateString, int index, bool isUseReversName = false)
            => Find(StartsWith(predicateString), index - 1, -1, isUseReversName);

        public int FindFirstIndexAmongFullNameRegexp(string regexp, bool isUseReversName = false)
            => Find(Matches(regexp), 0, 1, isUseReversName);
        public int FindNextIndexAmongFullNameRegexp(string regexp, int index, bool isUseReversName = false)
            => Find(Matches(regexp), index + 1, 1, isUseReversName);
        public int FindPrevIndexAmongFullNameRegexp(string regexp, int index, bool isUseReversName = false)
            => Find(Matches(regexp), index - 1, -1, isUseReversName);
    }
}
