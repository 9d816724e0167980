/*
 * Describes a disposable upload sync object with the same step counters and progress events as the
 * download side. Its awaitable steps back up the database, create an empty cloud database, then
 * upload the backup and sync tables for a long tree id.
 */
using Sync.SMK.Merge;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.UI.PlanModule.SMKSyncEntities
{
    public interface ISMKUploadSyncEntity : IDisposable
    {
        int StepsCount { get; }
        int CurrentStep { get; }
        string StepDescription { get; }
        Task CreateDatabaseBackup(CancellationToken cancelToken = default(CancellationToken));
        Task CreateEmptyDbOnCloud(CancellationToken cancelToken = default(CancellationToken));
        Task UploadBackupAndSyncTables(long fenberaTreeId, CancellationToken cancelToken = default(CancellationToken));
        event EventHandler<ProgressInfo> CurrentStepChanged;      
        event EventHandler<ProgressInfo> ClarificationExecutionProgress;
    }
}
