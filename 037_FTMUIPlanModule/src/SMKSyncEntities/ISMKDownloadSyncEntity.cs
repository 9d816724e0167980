/*
 * Describes a disposable download sync object. It reports progress through step counters and two
 * events, locks a document and downloads it to a local path, sends a list of Change records, and
 * starts deferred media downloading.
 */
using Sync.SMK.Merge;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.UI.PlanModule.SMKSyncEntities
{
    public interface ISMKDownloadSyncEntity : IDisposable
    {
        int StepsCount { get; }
        int CurrentStep { get; }
        string StepDescription { get; }
        Task LockDocument(CancellationToken cancelToken = default(CancellationToken));
        Task DownloadDocument(string pathToFile, CancellationToken cancelToken = default(CancellationToken));
        event EventHandler<ProgressInfo> CurrentStepChanged;
        event EventHandler<ProgressInfo> ClarificationExecutionProgress;
        void InitiateDefferedMediaDownloading();
        Task SendChanges(System.Collections.Generic.List<Change> fenberaChanges, CancellationToken cancelToken = default(CancellationToken));

    }
}
