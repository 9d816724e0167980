/*
 * Reports whether a sync is running or being cancelled, raises events at its start and end, and
 * cancels it asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace FTM.Shared.Services
{
    public interface IWorkingSyncService
    {
        bool IsSyncing { get; }
        Task CancelSync();
        bool IsCanceling { get; }

        event Action OnSyncBegin;
        event Action OnSyncEnd;
    }
}
