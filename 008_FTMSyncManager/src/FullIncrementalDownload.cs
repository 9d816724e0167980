/*
 * Runs a full incremental sync download. The constructor tags the shared sync state as
 * Incremental. BeginDownload starts the sync through the sync manager, stamps the start time and
 * raises the sync-started notification. TransformData reads the downloaded file into project data.
 */
namespace FTM.Sync.Manager
{
	using Microsoft.Practices.CompositeUI.EventBroker;
    using System;
    using System.IO.Compression;

    using FTM.Shared;
    using FTM.Services;
    using FTM.Sync.Data;
    using FTM.Sync.Mapping;
    using FTM.Sync.Shared;

    internal class FullIncrementalDownload : ProjectDownload
    {
        #region Constructors

        internal FullIncrementalDownload()
        {
            syncState.TaskType = SyncType.Incremental;
        }
        #endregion

        #region Abstract Implementation

        /// <summary>
        /// Begins the download for the respective type.
        /// </summary>
        protected override void BeginDownload()
        {
            downloadState = DownloadState.Begin;
            // Unlike the export-ids download, this keeps the file id that the sync manager returns
            // on the sync state.
            syncState.FileId = syncManager.BeginFullIncrementalSync(syncState.SyncId, ProjectName);
            syncState.SyncStart = DateTime.Now;
            syncManager.OnSyncStarted(syncState);
        }

        protected override void EndDownload()
        {
        }

        /// <summary>
        /// Reads the downloaded data into a project so imports can be performed.
        /// </summary>
        protected override void TransformData()
        {
            downloadState = DownloadState.Transform;
            projectData = syncManager.ReadProject(schemaType, syncState.DownloadFile);
        }

        #endregion
    }
}
