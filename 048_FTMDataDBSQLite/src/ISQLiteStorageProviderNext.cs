/*
 * Declares the operations a SQLite file database provider offers beyond IFtmFileDatabase and
 * ICompactible: database compaction, journaling start and finish, transactions, and starting and
 * stopping logging to a log stream.
 */
using FTM.Shared;
using FTM.Shared.Logging;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.DF.Utils;

namespace FTM.Data.DB.SQLite
{
    public interface ISQLiteStorageProviderNext : IFtmFileDatabase, ICompactible
    {
        bool CompactDatabase();

        void StartJournaling();

        void FinishJournaling();

        FTM.Data.DF.Utils.IDQTransaction BeginTransaction();

        void StartLogging(ILogStream logStream, string extendedInfo = null);

        void StopLogging(string extendedInfo = null);
    }
}
