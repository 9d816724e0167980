/*
 * A disposable queue that runs actions against a SQLiteConnection either synchronously or as a
 * Task. It reports its queue length and offers transactions. It can also close and reopen its
 * connection, raising an event for each.
 */
using System;
using System.Data.SQLite;
using System.Threading.Tasks;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl
{
    public interface IDatabaseQueue : IDisposable
    {
        void ExecuteSync(Action<SQLiteConnection> action);
        Task ExecuteAsync(Action<SQLiteConnection> action);

        int QueuedLength { get; }

        void TemporaryCloseConnection();
        void OpenTemporaryClosedConnection();

        IDQTransaction BeginTransaction();

        event EventHandler ConnectionTemporaryClosed;
        event EventHandler ConnectionReopened;
    }
}
