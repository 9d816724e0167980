/*
 * Downloads a tree from the server into local files. DownloadProject runs the steps in order:
 * clear any earlier download of the same tree, begin the export, wait for the server to process it
 * and fetch the files, end the export and transform the data, with downloadState recording the
 * step reached. A failure is logged and aborts the sync, and the last reached step is always
 * pushed as the final state; the result wraps the project data and sync state either way. Derived
 * classes can override the begin, download, end and transform steps.
 */
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Logger;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using System;
using System.Data;
using FTM.Services;
using FTM.Sync.Shared.AIS;
using FTM.Data.NextDB.AIS;
using Library.Extensions;
using Library.PersistentCaching;
using FTM.Sync.Shared.API3;
using System.Runtime.Remoting.Messaging;
using Sync.Shared;
using System.Threading;
using Ionic.Zip;

namespace FTM.Sync.Manager
{
    internal class ProjectDownload : ProjectBase
    {
        protected FtmSyncProject ftmProject;

        protected DownloadState downloadState;
        protected SchemaType schemaType;
        protected Data.Project projectData;

        /// <summary>
        /// Used for a fresh download: sets the tree to fetch after the protected constructor picks
        /// the schema and task type.
        /// </summary>
        internal ProjectDownload(long treeId, string treeName)
            : this()
        {
            syncState.TreeId = treeId;
            syncState.TreeName = treeName;
        }

        protected ProjectDownload()
            : base()
        {
            this.schemaType = SchemaType.AllData;
            syncState.TaskType = FTM.Shared.SyncType.Download;
            // Starts from the step number held in the resumed sync state.
            downloadState = (DownloadState)syncState.State;
        }

        /// <summary>
        /// Raises the project to the manager even when the download failed, since DownloadProject
        /// catches its own errors.
        /// </summary>
        internal void DoDownload(object data)
        {
            DownloadProject();
            syncManager.OnDownloadComplete(ftmProject);
        }

        internal FtmSyncProject DownloadProject()
        {
            try
            {
                PrepareDownload(); // If AMT id of the download project exists in download list, we'll clean it out.
                BeginDownload();
                DownloadChanges();
                EndDownload();
                TransformData();
            }
            catch (Exception ex)
            {
                SyncLog.AddLogEntry(ex,"ProjectDownload.DownloadProject() exception");

                try
                {
                    AbortProcess(ex, syncState.SyncId);
                }
                catch { }
            }
            finally
            {
                // Always perform the final state update, to make sure it is not left in a syncing state
                // in the cloud
                try
                {
                    // The sync is marked finished only for plain download tasks, so derived tasks
                    // with another task type leave it open.
                    UpdateState((int)downloadState, syncState.TaskType == FTM.Shared.SyncType.Download);
                }
                catch { }
            }

            ftmProject = new FtmSyncProject();
            ftmProject.Project = this.projectData;
            ftmProject.State = syncState;
            return ftmProject;
        }

        private void PrepareDownload()
        {
            SyncProjects syncList = new SyncProjects(false, false);

            // See if we already have an in-progress download for this tree
            FtmSyncState existingAMTIDInDownloadList = syncList.FindProject(syncState.TreeId);
            // An earlier entry counts only if it was a download and its file still exists; then
            // its server sync is aborted if it has an id, the file is deleted and the entry
            // removed.
            if (existingAMTIDInDownloadList != null
                && existingAMTIDInDownloadList.TaskType == FTM.Shared.SyncType.Download
                && FileUtils.Exists(existingAMTIDInDownloadList.DownloadFile)) // if so, remove it
            {
                // End the request (if in progress) and remove the file
                if (existingAMTIDInDownloadList.SyncId != Guid.Empty)
                    syncManager.AbortSync(existingAMTIDInDownloadList.SyncId);
                FileUtils.Delete(existingAMTIDInDownloadList.DownloadFile);
                syncList.RemoveProject(existingAMTIDInDownloadList);
            }
        }

        protected virtual void BeginDownload()
        {
            downloadState = DownloadState.Begin;

            syncState.SyncId = syncManager.BeginSyncExport(syncState.TreeId, syncState.TreeName);
            syncState.SyncStart = DateTime.Now;

            syncManager.OnSyncStarted(syncState);
        }

        protected virtual void DownloadChanges()
        {
            downloadState = DownloadState.Process;

            ProcessMonitor requestMonitor = new ProcessMonitor();
            requestMonitor.SyncStatusUpdated += new EventHandler<EventArgs<SyncStatus>>(processMonitor_SyncStatusUpdated);
            // Blocks until the monitor returns a status, forwarding each interim status to the
            // manager through the handler, which is detached afterwards.
            syncState.Status = requestMonitor.MonitorStatus(syncState.SyncId);
            requestMonitor.SyncStatusUpdated -= new EventHandler<EventArgs<SyncStatus>>(processMonitor_SyncStatusUpdated);

            syncManager.OnDownloadStarting(syncState);

            downloadState = DownloadState.Download;

            syncState.DownloadFile = CreateFile(syncState.SyncId);
            syncState.ExtraDataZipFile = CreateExtraDataZipFile(syncState.SyncId);
            int tryCount = 0;
            DownloadException ex = null;
            // Up to three attempts: the second waits 10 seconds and the third 60; each
            // DownloadException is logged with its try number and the last one is rethrown if all
            // fail, while other exceptions escape at once.
            while (tryCount < 3) 
            {
                try
                {
                    if (tryCount == 1)
                        Thread.Sleep(10000);
                    else if (tryCount > 1)
                        Thread.Sleep(60000);

                    FileDownload downloader = new FileDownload();
                    downloader.DownloadDataFile(syncState.SyncId, syncState.DownloadFile, syncState.ExtraDataZipFile, syncState.TaskType);
                    ex = null;

                }
                catch (DownloadException dex)
                {
                    SyncLog.AddLogEntry(dex, "Error. AMT tree download. Try#: " + (tryCount + 1));
                    ex = dex;
                    tryCount++;
                    continue;
                }
                break;
            }
            if (ex != null)
                throw ex;
        }

        void processMonitor_SyncStatusUpdated(object sender, EventArgs<SyncStatus> e)
        {
            syncManager.OnAmtRequestProcessingChanged(e.Data);
        }

        protected virtual void EndDownload()
        {
            downloadState = DownloadState.End;

            syncManager.EndSyncExport(syncState.SyncId);

            using (var syncList = new SyncProjects(false, false))
            {
                // Marks end and last sync in UTC and the status complete, then saves the entry to
                // the local list.
                syncState.SyncEnd = DateTime.UtcNow;
                syncState.LastSync = DateTime.UtcNow;
                syncState.Status.State = SyncState.Complete;

                syncList.UpdateProject(syncState);

            }
        }

        /// <summary>
        /// Empty here, so a plain download leaves projectData unset.
        /// </summary>
        protected virtual void TransformData()
        {

        }


        /// <summary>
        /// Step numbers stored as the sync state's integer State; None, Transform and Complete are
        /// not assigned in this class.
        /// </summary>
        protected enum DownloadState : int
        {
            None = 0,
            Begin = 1,
            Process = 2,
            Download = 3,
            End = 4,
            Transform = 5,
            Complete = 6
        }
    }
}
