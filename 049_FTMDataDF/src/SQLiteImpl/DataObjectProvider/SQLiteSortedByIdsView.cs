using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    /// <summary>
    /// Builds a sorted view over only the given IDs of a provider's table: the IDs go into a
    /// temporary filter table on the async-purpose queue's connection, so an empty list gives an
    /// empty view.
    /// </summary>
    internal static class SQLiteSortedByIdsView
    {
        public static Task<IUpdatableSortedDataProvider> Create(SQLiteDataObjectProvider provider, ISQLiteDatabaseManager databaseManager, IEnumerable<SortDescriptor> sortDescriptions, IList<long> ids)
        {
            if (sortDescriptions is null)
            {
                throw new ArgumentNullException("sortDescriptions");
            }

            var queue = databaseManager.AsyncPurposeDatabaseQueue;
            var filterTableName = "FILTERED_FOR_SORTEDLIST_" + Guid.NewGuid().ToString("N");
            queue.ExecuteSync(conn => conn.WriteListIntoTemporaryTable(ids, filterTableName));

            var sortedDataProv = new SQLiteSortedDataProvider(provider, sortDescriptions, queue, filterTableName);
            return sortedDataProv.Sort().ContinueWith<IUpdatableSortedDataProvider>
            (
                (t) =>
                {
                    if (t.Status == TaskStatus.Faulted)
                    {
                        throw t.Exception.InnerException;
                    }
                    return sortedDataProv;
                }
            );
        }
    }
}
