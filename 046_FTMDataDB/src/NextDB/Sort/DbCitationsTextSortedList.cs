using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// Citation ids ordered by the text prepared for each (id to text), for the text search.
    /// </summary>
    public class DbCitationsTextSortedList : DbSortedList<string>, IDbCitationsTextSortedList
    {
        public DbCitationsTextSortedList(IDictionary<int, string> preparedData)
            : base(() => preparedData.OrderBy(p => p.Value ?? string.Empty, StringComparer.CurrentCultureIgnoreCase).Select(p => p.Key).ToList(),
                   id => preparedData[id], (id, reversed) => preparedData[id])
        {
        }
    }
}
