/*
 * Holds the cancellation state of the current sync and raises begin and end events for listeners.
 * EnableCanceling must come before CancelSync for cancelling to have any effect. It creates a
 * fresh token source, exposed through CurrentCancelationSource, and a completion source that is
 * finished through SetCancelCompletedTaskResult. CancelSync signals the token and returns that
 * completion task, so a caller can await the acknowledgement of the cancel.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared.Services;
using Microsoft.Practices.CompositeUI;

namespace FTM.Sync
{
    internal class WorkingSyncService : IWorkingSyncService
    {
        private WorkItem _workItem;
        private CancellationTokenSource _syncCancelationSource;
        private TaskCompletionSource<bool> _cancelCompletionSource;

        public WorkingSyncService(WorkItem workItem)
        {
            _workItem = workItem;
        }

        public event Action OnSyncBegin;

        public event Action OnSyncEnd;

        #region IWorkingSyncService implementation

        public void EnableCanceling()
        {
            _syncCancelationSource = new CancellationTokenSource();
            _cancelCompletionSource = new TaskCompletionSource<bool>();
        }

        public void DisableCanceling()
        {
            // Only the token source is dropped; the completion source from EnableCanceling is
            // kept, so SetCancelCompletedTaskResult can still complete it.
            _syncCancelationSource = null;
        }

        public CancellationTokenSource CurrentCancelationSource =>  _syncCancelationSource;

        public void SetCancelCompletedTaskResult(bool result)
        {
            var task = _cancelCompletionSource?.Task;
            // This guard keeps a second result from reaching SetResult, which throws
            // InvalidOperationException on an already completed source.
            if (task == null || task.IsCompleted)
                return;

            _cancelCompletionSource.SetResult(result);
        }

        public bool IsSyncing
        {
            get
            {
                bool isSync = false;
                ISyncService syncService = _workItem.Services.Get<FTM.Shared.Services.ISyncService>(true);
                if (syncService != null)
                {
                    // A missing service or a null state counts as not syncing.
                    isSync = syncService.GetCurrentState()?.IsSyncing ?? false;
                }
                return isSync;
            }
        }

        public Task CancelSync()
        {
            _syncCancelationSource?.Cancel();

            // Without EnableCanceling there is nothing to wait for, so an already completed task
            // is returned.
            return _cancelCompletionSource?.Task ?? Task.CompletedTask;
        }

        /// <summary>
        /// Volatile.Read fetches the reference once, so the null check and IsCancellationRequested
        /// use the same instance.
        /// </summary>
        public bool IsCanceling => Volatile.Read(ref _syncCancelationSource)?.IsCancellationRequested ?? false;

        public void SyncBegin()
        {
            OnSyncBegin?.Invoke();
        }

        public void SyncEnd()
        {
            OnSyncEnd?.Invoke();
        }

        #endregion //IWorkingSyncService implementation
    }
}
