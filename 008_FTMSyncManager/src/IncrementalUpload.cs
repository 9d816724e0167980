/*
 * Sync workflows for a family tree project, all built on ProjectBase, which takes the shared
 * SyncManager singleton and its current FtmSyncState, saves that state to the local SyncProjects
 * store, and makes and removes temporary files. ProjectDownload runs its stages in a fixed order:
 * it clears a leftover bulk download, begins the server export, waits on server processing,
 * downloads with retries, ends the export, then transforms the data. Any failure is logged and the
 * server sync is aborted, and the stage reached is always saved in the finally block.
 * IncrementalUpload and ProjectMediaUpload override hooks of ProjectUpload. The incremental upload
 * is closed with a retried EndIncrementalSync call, and the media upload closes its sync through
 * the id passed to SaveIdentity.
 */
using System;
using System.IO;
using System.Threading;
using FTM.Shared;
using FTM.Services;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Data.DF.Sync.DataObjects;
using System.Collections.Generic;
using FTM.Sync.Shared.API3;

namespace FTM.Sync.Manager
{
    internal class IncrementalUpload : ProjectUpload
    {
        internal IncrementalUpload(Project project, string extraDataFilePath, List<MediaUploaded> mediasLocalPathes, HashSet<string> ignoreUnchangedUnionFacts)
            : base(project, extraDataFilePath, mediasLocalPathes, ignoreUnchangedUnionFacts)
        {
            // The base constructor has already run, so these assignments replace the values it
            // set. TaskType also becomes part of every temporary file name made by CreateFile.
            schemaType = SchemaType.IncrementalApi3;
            syncState.TaskType = SyncType.Incremental;

        }
        
        protected override void ChangesUploaded()
        {
        }

        protected override void PrepareImport()
        {
            //do nothing
        }

        protected override void PushChanges()
        {
            base.PushChanges();
        }

        protected override void UploadComplete()
        {
            base.UploadComplete();
        }

        /// <summary>
        /// Makes up to three attempts, with 15 seconds between them. The third failure is rethrown
        /// and the state is not marked Complete. On success the returned status is kept and
        /// Complete is saved as a finished sync.
        /// </summary>
        internal void EndIncremenalSync()
        {
            int retryCounter = 0;
            while (true)
            {
                try
                {
                    syncState.Status = syncManager.EndIncrementalSync(syncState.SyncId);
                    break;
                }
                catch (Exception ex)
                {
                    retryCounter++;
                    if (retryCounter == 3)
                    {
                        throw ex;
                    }
                    Thread.Sleep(15000);
                    continue;
                }
            }

            uploadState = UploadState.Complete;
            UpdateState((int)uploadState, true);
        }
    }

    internal class ProjectMediaUpload : ProjectUpload
    {
        /// <summary>
        /// Cleared on each PrepareData call. GetSuccessMediaGUIDs returns an array copy, so callers
        /// cannot change the list.
        /// </summary>
        private readonly List<Guid> _successListGUID = new List<Guid>();
        /// <summary>
        /// Set by SaveIdentity and used both as MonitorId and as the id that ChangesUploaded passes
        /// to EndMediaSync, so SaveIdentity must run first.
        /// </summary>
        private Guid monitorId;

        protected override Guid MonitorId
        {
            get { return monitorId; }
        }

        public ProjectMediaUpload(Project project)
            : base(project, null, null, null)
        {
            schemaType = SchemaType.IncrementalApi3Media;
            syncState.TaskType = SyncType.MediaUpload;
        }


        protected override void PrepareData()
        {
            uploadState = UploadState.Transform;

            // A TreeId of zero or less leaves AmtId null. For example, 0 gives null and 42 gives
            // "42".
            projectData.AmtId = syncState.TreeId > 0 ? syncState.TreeId.ToString() : null;
            syncState.ProjectFile = CreateFile(projectData.Id);
            // projectData.Id must be a GUID string, or the Guid constructor throws a
            // FormatException.
            syncState.FtmId = new Guid(projectData.Id);
            syncState.TreeName = projectData.Name;
            _successListGUID.Clear();
        }

        protected override void PushChanges()
        {
            throw new NotImplementedException("This function should not be use!");
        }

        public Guid[] GetSuccessMediaGUIDs()
        {
            return _successListGUID.ToArray();
        }

        protected override void SaveIdentity(Guid syncId)
        {
            monitorId = syncId;
        }

        protected override void ChangesUploaded()
        {
            syncManager.EndMediaSync(monitorId);
        }

        protected override void PrepareImport()
        {
            //do nothing
        }

        protected override void ImportMappings()
        {
            //do nothing
        }

        protected override void UploadComplete()
        {
        }

        /// <summary>
        /// Fills the sync state through PrepareData, writes the whole project through the media
        /// schema writer and clears its index. It then sends one request that removes the media
        /// with the given id. Only an ErrorCode of 0 counts as success.
        /// </summary>
        internal bool RemoveTempMediaByAmtID(string tempMediaAMTId)
        {
            PrepareData();
            AP3TreesDataWriter tdw = new AP3TreesDataWriter(SchemaType.IncrementalApi3Media);
            var state = syncManager.GetCurrentState();

            tdw.Project = projectData;
            IProvideData provider = ProvideDataCreator.Create(projectData, string.Empty);
            tdw.WriteData(provider);
            tdw.ClearIndex();

            var res = new WebServiceProxies.API3.ServiceProvider.UpdateContainerProvider(tdw.UpdatePersonMediaRemoveMedia(tempMediaAMTId)).SendRequest();
            return res.ErrorCode == 0;

        }
    }

    internal class ProjectBase
    {
        protected SyncManager syncManager;
        protected FtmSyncState syncState;
        protected string _projectName;

        protected string ProjectName
        {
            get
            {
                // An explicit name wins. Otherwise the name comes from the project file path. For
                // example, C:\tmp\abc_Incremental.xml gives abc_Incremental, and there is an empty
                // result when no state exists.
                return string.IsNullOrEmpty(_projectName)
                    ? syncState != null ? Path.GetFileNameWithoutExtension(syncState.ProjectFile) : string.Empty
                    : _projectName;
            }
            // The extension is stripped on set as well, so a full path or file name can be
            // assigned.
            set { _projectName = Path.GetFileNameWithoutExtension(value); }
        }

        protected ProjectBase()
        {
            //initialize
            syncManager = SyncManager.Instance;
            // Clears any error left by an earlier run, because the manager is shared between every
            // workflow.
            syncManager.Error = null;

            // Resumes the manager's current state when there is one, so the sync id and tree id
            // carry over.
            syncState = syncManager.GetCurrentState() ?? new FtmSyncState();
        }

        protected void UpdateState(int state, bool syncFinished = false)
        {
            syncState.State = state;

            State syncManagerState = null;
            // Without a provider the server is not told, and the local lookup falls back to this
            // object's TreeId.
            if (syncManager.Provider != null)
            {
                syncManagerState = syncManager.UpdateState(syncState, syncFinished);
            }

            SyncProjects syncProjects = new SyncProjects(true, false);
            using (syncProjects)
            {
                // The local record for this tree, when listed, is loaded again and replaces the
                // in-memory state, so only State and, when finished, SyncEnd and IsSyncing carry
                // over from here.
                FtmSyncState storedState = syncProjects.FindProject(syncManagerState != null ? syncManagerState.TreeId : syncState.TreeId);
                if (storedState != null)
                    syncState = storedState;
                // Set again because the stored record just loaded may hold an older State.
                syncState.State = state;

                if (syncManagerState != null && syncFinished)
                {
                    syncState.SyncEnd = syncManagerState.SyncEnd;
                    syncState.IsSyncing = syncManagerState.IsSyncing;
                }

                syncProjects.UpdateProject(syncState);
            }

        }

        /// <summary>
        /// The error is recorded before the abort call, so it stays on the manager even if
        /// AbortSync throws. Guid.Empty means no server sync was started, so there is nothing to
        /// abort.
        /// </summary>
        protected void AbortProcess(Exception exception, Guid syncId)
        {
            syncManager.Error = exception;
            if (syncId != Guid.Empty)
                syncManager.AbortSync(syncId);
        }

        protected string CreateFile(Guid fileId)
        {
            // The "D" format gives 32 hex digits with hyphens, and it is used for both temporary
            // file kinds.
            return CreateFile(fileId.ToString("D"));
        }

        protected string CreateFile(string fileId)
        {
            return FileUtils.CreateTempFile(string.Format("{0}_{1}", fileId, Enum.GetName(typeof(SyncType), syncState.TaskType)), "xml");
        }

        protected string CreateExtraDataZipFile(Guid fileId)
        {
            return CreateExtraDataZipFile(fileId.ToString("D"));
        }

        protected string CreateExtraDataZipFile(string fileId)
        {
            return FileUtils.CreateTempFile(fileId + "_ftmdata", ".zip");
        }

        /// <summary>
        /// Acts only when the manager's DeleteFiles flag is set. Each path is cleared after its
        /// file is deleted, so a second call skips it. Any exception is swallowed and stops the
        /// remaining deletions.
        /// </summary>
        protected void DeleteFiles()
        {
            try
            {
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

                    if(FileUtils.Exists(syncState.ExtraDataZipFile))
                    {
                        FileUtils.Delete(syncState.ExtraDataZipFile);
                        syncState.ExtraDataZipFile = string.Empty;
                    }
                }
            }
            catch
            {

            }
        }


    }


    internal class ProjectDownload : ProjectBase
    {
        #region Members

        protected FtmSyncProject ftmProject;
        protected DownloadState downloadState;
        protected SchemaType schemaType;
        protected Project projectData;

        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless constructor runs first and sets the schema, task type and starting
        /// stage. Only then are the tree id and name applied.
        /// </summary>
        internal ProjectDownload(long treeId, string treeName)
            : this()
        {
            syncState.TreeId = treeId;
            syncState.TreeName = treeName;
        }

        protected ProjectDownload()
        {
            schemaType = SchemaType.Full;
            syncState.TaskType = SyncType.BulkDownload;
            // Resumes from the stage saved in the state. A fresh FtmSyncState gives the numeric
            // stage 0, which is None.
            downloadState = (DownloadState)syncState.State;
        }


        #endregion

        #region Methods

        protected enum DownloadState
        {
            None = 0,
            Begin = 1,
            Process = 2,
            Download = 3,
            End = 4,
            Transform = 5,
            Complete = 6,
        }

        /// <summary>
        /// The unused object parameter gives the method the single-argument callback shape that
        /// threading APIs take. Listeners are notified even when the download failed.
        /// </summary>
        internal void DoDownload(object data)
        {
            DownloadProject();
            syncManager.OnDownloadComplete(ftmProject);
        }

        /// <summary>
        /// Callers get a result on failure too. The failure shows only through syncManager.Error
        /// and the saved stage. The finally block saves the stage reached, such as Download when
        /// every retry failed, and marks the sync finished only for bulk downloads.
        /// </summary>
        internal FtmSyncProject DownloadProject()
        {
            try
            {
                PrepareDownload();
                BeginDownload();
                DownloadChanges();
                EndDownload();
                TransformData();
            }
            catch (Exception exception)
            {
                SyncLog.AddLogEntry(exception, "ProjectDownload.DownloadProject() exception");
                try
                {
                    AbortProcess(exception, syncState.SyncId);
                }
                catch
                {
                }
            }
            finally
            {
                try
                {
                    UpdateState((int)downloadState, syncState.TaskType == SyncType.BulkDownload);
                }
                catch
                {
                }
            }

            ftmProject = new FtmSyncProject();
            ftmProject.Project = projectData;
            ftmProject.State = syncState;
            return ftmProject;
        }

        /// <summary>
        /// A bulk download record for this tree whose file still exists counts as unfinished. Its
        /// server sync is aborted when it has an id, its file is deleted and the record is removed,
        /// so the new download starts clean.
        /// </summary>
        private void PrepareDownload()
        {
            SyncProjects syncProjects = new SyncProjects(false, false);
            FtmSyncState state = syncProjects.FindProject(syncState.TreeId);

            //deleting unfinished download file if any
            if (state != null && state.TaskType == SyncType.BulkDownload && FileUtils.Exists(state.DownloadFile))
            {
                if (state.SyncId != Guid.Empty)
                {
                    syncManager.AbortSync(state.SyncId);
                }
                FileUtils.Delete(state.DownloadFile);
                syncProjects.RemoveProject(state);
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

            // Server progress is forwarded to the manager while the status is monitored. The
            // handler is detached afterwards, so the monitor keeps no reference to this object.
            ProcessMonitor monitor = new ProcessMonitor();
            monitor.SyncStatusUpdated += processMonitor_SyncStatusUpdated;
            syncState.Status = monitor.MonitorStatus(syncState.SyncId);
            monitor.SyncStatusUpdated -= processMonitor_SyncStatusUpdated;

            syncManager.OnDownloadStarting(syncState);

            downloadState = DownloadState.Download;

            // Both files are named from the new sync id, so DeleteFiles and PrepareDownload can
            // find them later through the state.
            syncState.DownloadFile = CreateFile(syncState.SyncId);
            syncState.ExtraDataZipFile = CreateExtraDataZipFile(syncState.SyncId);

            int downloadTries = 0;
            DownloadException exception = null;

            // Makes at most three attempts: the first starts at once, the second after 10 seconds,
            // the third after 60 seconds. Only a DownloadException is retried; any other exception
            // leaves at once. After three failures the last DownloadException is thrown.
            while (downloadTries < 3)
            {
                try
                {
                    if (downloadTries == 1)
                    {
                        //wait for 10 sec before retry
                        Thread.Sleep(10000);
                    }
                    else if (downloadTries > 1)
                    {
                        //wait for 1 minute before retry
                        Thread.Sleep(60000);
                    }
                    FileDownload fileDownload = new FileDownload();
                    fileDownload.DownloadDataFile(syncState.SyncId, syncState.DownloadFile, syncState.ExtraDataZipFile,syncState.TaskType);
                    // Clears an error from an earlier attempt, so a later success is not reported
                    // as a failure.
                    exception = null;
                }
                catch (DownloadException ex)
                {
                    SyncLog.AddLogEntry(ex, "Error. AMT tree download. Try#: " + (downloadTries + 1));
                    exception = ex;
                    downloadTries++;
                    continue;
                }

                break;
            }

            if (exception != null)
                throw exception;
        }

        private void processMonitor_SyncStatusUpdated(object sender, EventArgs<SyncStatus> e)
        {
            syncManager.OnAmtRequestProcessingChanged(e.Data);
        }

        protected virtual void EndDownload()
        {
            downloadState = DownloadState.End;

            // The server export is closed before the local record is marked Waiting and saved with
            // UTC end and last-sync times.
            syncManager.EndSyncExport(syncState.SyncId);

            SyncProjects syncProjects = new SyncProjects(false, false);
            using (syncProjects)
            {
                syncState.SyncEnd = DateTime.UtcNow;
                syncState.LastSync = DateTime.UtcNow;
                syncState.Status.State = SyncState.Waiting;

                syncProjects.UpdateProject(syncState);
            }
        }

        /// <summary>
        /// A hook for derived classes. The base version does not set the Transform stage, so a
        /// successful plain download saves End as its last stage.
        /// </summary>
        protected virtual void TransformData()
        {
            //do nothing
        }

        #endregion
    }
}
