/*
 * Service that syncs a local tree file with its online tree. It opens and closes a sync database
 * for each project, starts bulk or incremental uploads and downloads, and unlinks trees. It also
 * reads sync states, settings and tree attributes, identifies conflicts between the two sides'
 * changes, and maps ids between them. It can be disposed.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Services;
using FTM.Sync.Data;

namespace FTM.Shared.Services
{
    public interface ISyncService : IDisposable
    {
        /// <summary>
        /// The edit lock state is read for one online tree id, a long, but set from a
        /// SyncEditLockState value alone.
        /// </summary>
        SyncEditLockState GetEditLockState(long amtTreeId);
        void SetEditLockState(SyncEditLockState lockState);

        /// <summary>
        /// Has a public setter, so code outside the service can change it.
        /// </summary>
        bool SyncIsInProgress { get; set; }
        /// <summary>
        /// Both OpenDatabase overloads default createIfNotExists to true.
        /// </summary>
        void OpenDatabase(ISyncManager syncManager, Guid projectId, bool createIfNotExists = true);
        /// <summary>
        /// Opens the sync database of the tree file the connection string names.
        /// </summary>
        void OpenDatabase(string connectionString, Guid projectId, bool createIfNotExists = true);
        void SetDatabaseIsReadOnly(bool isReadOnly);
        void CloseDatabase();
        void DeleteDatabase(string ftmFilePath, FtmSyncState syncStateToDelete);
        bool AuthorizeSync(SyncOperation operation);
        /// <summary>
        /// Bulk upload takes Project data, an extra data file path and import options; bulk
        /// download takes only a tree name and id.
        /// </summary>
        void InitiateBulkUpload(Project projectData, string extraDataFile, SyncImportOptions importOptions);
        void InitiateBulkDownload(string treeName, long treeId);
        /// <summary>
        /// Offered as one call, alongside a separate PrepareIncrementalUpload and
        /// StartIncrementalUpload pair.
        /// </summary>
        void InitiateIncrementalUpload(Project projectData, string extraDataFile);
        /// <summary>
        /// Only treeInfo is required; the other five parameters default to null.
        /// </summary>
        void InitiateIncrementalDownload(MemberTreeAttributes treeInfo, string ftmTreeName = null, ISyncErrorHandler syncErrorHandler = null, IDataService dataService = null, List<string> amtIds = null, HashSet<string> amtPersonIds = null);
        void FreeResourcesAfterIncrementalDownload();
        void InitiateExportIds(MemberTreeAttributes treeInfo, string ftmTreeName);
        void InitiateFullIncrementalDownload();
        void EndIncrementalSync();
        void BeginExportIds(Guid syncId, string filename);
        void PrepareIncrementalUpload(Project projectData, string extraDataFile);
        void StartIncrementalUpload();
        /// <summary>
        /// Unlinks by sync state and project name; deleteOnline defaults to false here and in
        /// UnlinkTree.
        /// </summary>
        bool UnlinkTrees(FtmSyncState syncState, string projectName, bool deleteOnline = false);
        /// <summary>
        /// All four flags after the tree attributes default to false.
        /// </summary>
        bool UnlinkTree(MemberTreeAttributes treeAttributes, bool deleteOnline=false, bool forceMatchBlankMachineName=false, bool forceMatchAnyMachine=false, bool skipUnlinkVerification=false);

        /// <summary>
        /// This method sets the SyncState to the RestoreState for an in-progress restore process.
        /// </summary>
        bool SetStateToRestoreState();
        // *** Special Methods
        Guid ResetSync(long treeId, DateTime lastSync);

        FtmSyncState GetCurrentState();
        /// <summary>
        /// The second overload adds a getRestoreState flag.
        /// </summary>
        FtmSyncState GetCurrentState(bool getRestoreState);
        FtmSyncState GetOnlineState();
        FtmSyncSetting GetSettings();
        void SetSetting(FtmSyncSetting settings);
        IEnumerable<MemberTreeAttributes> ListMemberTrees();
        /// <summary>
        /// Both attribute lookups take forceGet, which defaults to false.
        /// </summary>
        MemberTreeAttributes GetTreeAttributes(long treeId, bool forceGet = false);
        MemberTreeAttributes GetSyncAttributes(long treeId, bool forceGet = false);
        /// <summary>
        /// The two machine-matching flags default to false, with the same names as in UnlinkTree.
        /// </summary>
        SyncAttributes GetSyncRecordForMachine(MemberTreeAttributes treeInfo, bool forceMatchBlankMachineName = false, bool forceMatchAnyMachine = false);

        /// <summary>
        /// Takes both sides' changes as FTM.Sync.Data.Project objects plus a set of strings, and
        /// returns a ConflictCollection.
        /// </summary>
        FTM.Sync.Data.ConflictCollection IdentifyConflicts(FTM.Sync.Data.Project ftmChanges,
            FTM.Sync.Data.Project amtChanges, HashSet<string> ignoreUnchangedUnionFacts);
        bool IsRelationshipChanged(Relationship relationship);
        int GetRelationshipOwner(Relationship relationship);

        /// <summary>
        /// Returns the last error as an Exception value instead of throwing it.
        /// </summary>
        Exception GetLastError();

        /// <summary>
        /// Id mapping works both ways: from FTM id to online id for artifacts and, asynchronously,
        /// for persons; and from online id back to an FTM person id as a long.
        /// </summary>
        string GetArtifactAmtIdByFtmId(string ftmId);
        string GetConnectionString();
        /// <summary>
        /// Read-only here, unlike SyncIsInProgress; UpdateOnlineVersionHasChanges is the declared
        /// member beside it.
        /// </summary>
        bool OnlineVersionHasChanges { get; }
        void UpdateOnlineVersionHasChanges();
        /// <summary>
        /// Takes one argument of type object.
        /// </summary>
        void ValidateSyncState(object blah);
        bool IsSyncAvailable { get; }

        System.Threading.Tasks.Task<string> GetPersonAmtIdAsync(long personId);
        long GetPersonFtmId(string amtId);
    }
}
