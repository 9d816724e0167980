/*
 * Internal queue extension that exposes its connection string, a nullable extended error code, a
 * unique id and logging control.
 */
using System;
using System.Data.SQLite;

namespace FTM.Data.DF.SQLiteImpl
{
    internal interface ISQLiteDatabaseQueue : IDatabaseQueue
    {
        string ConnectionString { get; }
        SQLiteErrorCode? ExtendedResultCode { get; }
        Guid UniqueId { get; }
        void EnableLogging(Shared.Logging.ILogStream ls);
        void DisableLogging();
    }
}
