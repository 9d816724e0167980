using System;
using System.Collections.Generic;
using FTM.Data.DB;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// Repositories in the order a repository manager reads them; nameOf gives a repository's name for the search.
    /// </summary>
    public class DbRepositorySortedList : DbSortedList<IDbRepository>, IDbUpdatableRepositorySortedList
    {
        public DbRepositorySortedList(Func<IList<int>> loadOrderedIds, Func<int, IDbRepository> getRepository, Func<int, bool, string> nameOf)
            : base(loadOrderedIds, getRepository, nameOf)
        {
        }
    }
}
