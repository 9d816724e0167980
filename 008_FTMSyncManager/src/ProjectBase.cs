/*
 * Provides the shared base for sync tasks: on construction it takes the singleton sync manager,
 * clears its last error and resumes its current sync state or starts an empty one. Derived tasks
 * report progress through UpdateState, which sends the state to the server when a provider exists
 * and then writes it into the locally stored project list. The helpers name temp files from the
 * sync id and task type, record aborts and remove the task's files.
 */
using System;
using System.IO;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using FTM.Sync.Data;
using Library.PersistentCaching;
using FTM.Shared;
using FTM.Shared.Logger;
using FTM.Services;

namespace FTM.Sync.Manager
{
    internal class ProjectBase
    {
        protected SyncManager syncManager;
        protected FtmSyncState syncState;

        protected string _projectName;

        /// <summary>
        /// Falls back to the project file's name without extension when no name was set, and to an
        /// empty string when there is no sync state.
        /// </summary>
        protected string ProjectName
        {
            get
            {
                if (!string.IsNullOrEmpty(_projectName))
                {
                    return _projectName;
                }
                if (syncState != null)
                {
                    return Path.GetFileNameWithoutExtension(syncState.ProjectFile);
                }
                return string.Empty;
            }
            set
            {
                _projectName = Path.GetFileNameWithoutExtension(value);
            }
        }

        protected ProjectBase()
        {
            syncManager = SyncManager.Instance;
            syncManager.Error = null;
            syncState = syncManager.GetCurrentState();

            if (syncState == null)
                syncState = new FtmSyncState();
        }

        protected void UpdateState(int state, bool syncFinished = false)
        {
            syncState.State = state;

            State serverState = null;

            if (syncManager.Provider != null)
            {
                serverState = syncManager.UpdateState(syncState, syncFinished);
            }

            using (var syncList = new SyncProjects(true, false))
            {
                // Looks up the stored entry by the server's tree id when the server replied, else
                // by the local one; a found entry replaces the in-memory state, which is why the
                // state number is set again below.
                FtmSyncState storedState = syncList.FindProject(serverState != null ? serverState.TreeId : syncState.TreeId);
                if (storedState != null)
                    syncState = storedState;

                syncState.State = state; // #793128 is always syncing

                // End time and syncing flag come from the server only when it replied and the sync
                // is finished.
                if (serverState != null & syncFinished)
                {
                    syncState.SyncEnd = serverState.SyncEnd;
                    syncState.IsSyncing = serverState.IsSyncing;
                }
                syncList.UpdateProject(syncState);
            }

        }

        protected void AbortProcess(Exception exception, Guid syncId)
        {
            syncManager.Error = exception;

            // With an empty sync id only the error is recorded; nothing is aborted on the server.
            if (syncId != Guid.Empty)
                syncManager.AbortSync(syncId);
        }

        protected string CreateFile(Guid fileId)
        {
            return CreateFile(fileId.ToString("D"));
        }

        protected string CreateFile(string fileId)
        {
            // The name joins the id and the task type's enum name, for a download giving the id
            // followed by _Download, with an xml extension.
            return FileUtils.CreateTempFile(string.Format("{0}_{1}", fileId, Enum.GetName(typeof(FTM.Shared.SyncType), syncState.TaskType)), "xml", true);
        }

        protected string CreateExtraDataZipFile(Guid fileId)
        {
            return CreateExtraDataZipFile(fileId.ToString("D"));
        }

        protected string CreateExtraDataZipFile(string fileId)
        {
            return FileUtils.CreateTempFile(fileId + "_ftmdata", ".zip", true);
        }

        protected void DeleteFiles()
        {
            try
            {
                // Runs only when the manager allows deletion; each path is cleared once its file
                // is deleted, and any exception is swallowed so cleanup never stops the caller.
                if (syncManager.DeleteFiles)
                {
                    if (FileUtils.Exists(syncState.ProjectFile))
                    {
                        FileUtils.Delete(syncState.ProjectFile);
                        syncState.ProjectFile = string.Empty;
                    }
                    if (FileUtils.Exists(syncState.DownloadFile))
                    {
                        FileUtils.Delete(syncState.DownloadFile);
                        syncState.DownloadFile = string.Empty;
                    }
                    if (FileUtils.Exists(syncState.ExtraDataZipFile))
                    {
                        FileUtils.Delete(syncState.ExtraDataZipFile);
                        syncState.ExtraDataZipFile = string.Empty;
                    }
                }
            }
            catch { }
        }

    }
}
