using System;
using System.Collections.Generic;

using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider.Journal;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Shared.Logging;

namespace FTM.Data.NextDB
{
    /// <summary>
    /// The open tree file as the program sees it: its record managers (through
    /// IDbManagersProvider), transactions, change tracking, journaling and logging.
    /// </summary>
    public interface IFtmDatabaseNext : IFtmDatabaseCore, IDbManagersProvider
    {
        IDQTransaction BeginTransaction();

        /// <summary>
        /// tableId names the table the transaction writes to, or null for any.
        /// </summary>
        IDQTransaction BeginTransaction(bool openCommandBoundary, bool checkForeignKeysBeforeCommit, int? tableId);

        /// <summary>
        /// Makes the undoable command of one committed write: the record, its row before (null for
        /// an insert) and after (null for a removal). The program sets it when it opens the file;
        /// while it is null, writes are not recorded for undo.
        /// </summary>
        Func<IFtmDatabase, IDbDataObject, object[], object[], FTMCommand> TransactionCommandCreator { get; set; }

        IDbChangeLogManager DbChangeLogManager { get; }

        void SaveAllChanges();

        /// <summary>
        /// Pair with ResumeUpdateOperations.
        /// </summary>
        void SuspendUpdateOperations();
        void ResumeUpdateOperations();

        bool HasChanged(DateTime since);
        DateTime GetLatestChange();
        long GetLatestVersion();
        ICollection<DataChangeEntry> GetChanges(DateTime begin, DateTime end);
        void DateBack(DateTime since, DateTime date);

        ISyncVersionManager SyncVersionManager { get; }
        ITreeVaultJournalProvider TreeVaultJournalJournalProvider { get; }

        void SetCustomSyncManager(IDbSyncManager syncManager);

        void SetExceptionNotifyee(IExceptionNotifyee notifyee);
        IExceptionNotifyee GetExceptionNotifyee();

        void InitializePrivitization();

        /// <summary>
        /// Set while a sync (Syncing) or a full import (Importing) writes the file.
        /// </summary>
        bool Syncing { get; set; }
        bool Importing { get; set; }

        /// <summary>
        /// Ends a cancelled import: the file leaves import mode (what was written stays).
        /// </summary>
        void CancelImport();

        /// <summary>
        /// Drops what person filters kept of earlier matches.
        /// </summary>
        void ResetFilter();

        void GenerateAllMediaThumbnailsThreaded();

        IMediaConsolidator CreateMediaConsolidator();

        void StartJournaling();
        void FinishJournaling();

        void StartLogging(ILogStream logStream, string extendedInfo);
        void StopLogging(string extendedInfo);
    }
}
