/*
 * Declares two sync contracts on top of ISpecificSyncEntity. The upload one raises step text and
 * step progress events. The incremental one reports progress, errors and result flags, takes
 * actions to run before and after the sync, and can be aborted or cancelled immediately.
 */
using FTM.Shared;
using FTM.Shared.Controls.ResearchService;
using FTM.Sync;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Manager.SpecificSyncEntities;
using FTM.UI.PlanModule.SearchManager;
using System;
using System.Collections.Generic;
using System.Threading;

namespace FTM.UI.PlanModule.SpecificSyncEntities
{
    public interface IUploadSyncEntity : ISpecificSyncEntity
    {
        string VeldaniaTreeName { get; }
        Project Project { get; }

        /// <summary>
        /// The tuple carries two ints, a string and a bool; the incremental contract uses the same
        /// shape, unlike the ProgressInfo events of the SMK entities.
        /// </summary>
        event EventHandler<Tuple<int, int, string, bool>> ClarificationExecutionProgress;                
        /// <summary>
        /// Handlers receive a string, an AutoResetEvent they can Set to release one waiting thread,
        /// and a CancellationToken to observe meanwhile.
        /// </summary>
        event EventHandler<Tuple<string, AutoResetEvent, CancellationToken>> NotifyFenbera429;
        event EventHandler<FTM.Shared.ProcessEventArgs> ChangeStepText;
        event EventHandler<FTM.Shared.ProcessEventArgs> ResetStepProgress;
        event EventHandler<FTM.Shared.ProcessEventArgs> NotifyStepValueChanged;

        void ClearProjectAmtID();
        void DecreaseTaskCounts();
    }

    public interface IIncrementalSyncEntity : ISpecificSyncEntity
    {
        event EventHandler<Tuple<int, int, string, bool>> ClarificationExecutionProgress;
        void AddInformationToSyncLogEntry(string message);
        event EventHandler<Exception> OnAuthorizeError;
        event EventHandler OnIncrementTotalProgress;
        event EventHandler<string> OnSetupCurrentProgressText;
        event EventHandler<Tuple<int, string>> OnIncrementCurrentProgress;
        event EventHandler OnSyncErrorOccured;

        Exception GetLasySyncManagerError();
        void SetPreAndPostSyncActions(Action beforeSync, Action afterSync);

        void CancelImmediately();
        bool Success { get; }        
        bool WasRestored { get;  }
        bool ContainsAmtPeopleChanges { get; }
        bool SyncInformationMisMatch { get; }
        bool MappingsImportFailed { get; }
        bool MissingDataEncountered { get; }
        bool OnlineChangesHasBeenApplied { get; }
        Dictionary<int, Export.FileProblem> MediaFilesErrors { get; }       
        int TotalStepCount { get; }
        SyncErrorLevel ErrorLevel { get; set; }
        FtmSyncState SyncState { get; }
        string FtmFilePath { get; }

        Project OnlineChanges { get; }

        bool PastPointOfNoReturn { get; }

        void AbortSync();
    }
}
