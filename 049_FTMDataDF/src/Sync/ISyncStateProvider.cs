/*
 * Declares the lifecycle of the sync State: add, read, update, delete and reset. GetState can
 * optionally return the restore entry, and a separate call sets a new ftm id for a sync-files
 * restore.
 */
using System;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    public interface ISyncStateProvider
    {
        void AddState(State state);
        Guid? GetFtmId();
        State GetState(bool getRestoreEntry = false);
        void UpdateState(State state);
        void DeleteState();
        void ResetSyncState();

        bool Exists();
        bool UpdateForSyncFilesRestore(Guid newFtmId);
        bool RemoveRestoreStateEntry();
        void ClearMappings();
    }
}
