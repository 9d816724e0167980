/*
 * Downloads a tree's ids for export. The constructor keeps the tree attributes, uses the given
 * tree name as the project name and tags the shared sync state as an export-ids task.
 * BeginDownload asks the sync manager to start the export under the current sync id and project
 * name, then reports that the sync has started. TransformData parses the downloaded file into
 * project data using the current schema type.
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

    internal class ExportIdsDownload : ProjectDownload
    {
        private MemberTreeAttributes _treeInfo;

        internal ExportIdsDownload(MemberTreeAttributes treeInfo, string ftmTreeName)
        {
            _treeInfo = treeInfo;
            ProjectName = ftmTreeName;

            syncState.TaskType = SyncType.ExportIds;
        }
        
        #region Abstract Implementation

        /// <summary>
        /// Begins the download for the respective type.
        /// </summary>
        protected override void BeginDownload()
        {
            downloadState = DownloadState.Begin;
            syncManager.BeginExportIds(syncState.SyncId, ProjectName);
            // The start time is set after BeginExportIds returns and before OnSyncStarted, so
            // listeners already see SyncStart on the state they get.
            syncState.SyncStart = DateTime.Now;
            syncManager.OnSyncStarted(syncState);
        }

        protected override void DownloadChanges()
        {
            base.DownloadChanges();
        }

        protected override void EndDownload()
        {
        }

        /// <summary>
        /// Reads the downloaded data into a project so imports can be performed.
        /// </summary>
        protected override void TransformData()
        {
            // The state moves to Transform before ReadProject runs, so if reading throws,
            // downloadState still shows the transform step.
            downloadState = DownloadState.Transform;
            projectData = syncManager.ReadProject(schemaType, syncState.DownloadFile);
        }

        #endregion
    }
}
