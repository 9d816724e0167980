/*
 * Declares synchronous operations for sending tree projects to and from an online store and for
 * reading tree data. Begin, finalize and reset calls return a Guid, and status, end, abort, cancel
 * and remove calls take a Guid sync id; tree lookups take a long tree id. It also inherits
 * ISupportsTimeout and IDisposable.
 */
using System;
using System.Collections.Generic;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SyncService
{
	 public interface ISyncServiceProxy : ISupportsTimeout, IDisposable
	 {
	   AuthorizationType GetUploadAuthorization();

	   Guid BeginIncrementalSync(Guid syncId, string projectName);

	   /// <summary>
	   /// Starts the process of an incremental .ftc file sync. In other words an FTM project is sent to the cloud.
	   /// </summary>
	   /// <param name="syncId"></param>
	   /// <param name="projectName"></param>
	   Guid BeginFullIncrementalSync(Guid syncId, string projectName);
	   
	   Guid FinalizeSyncImport(string fileId, string fileName, string projectName, string treeName, int treeRights, bool excludeFromSearch);
	   SyncStatus CheckSyncStatus(Guid syncId);
	   SyncStatus EndIncrementalSync(Guid syncId);
	   
	   SyncStatus EndSyncImport(Guid syncId);
	   Guid BeginSyncExport(long treeId, string treeName);
	   void EndSyncExport(Guid syncId);

	   /// <summary>
	   /// forceGet defaults to false here and on GetSyncAttributes; the cached variant takes no
	   /// flag.
	   /// </summary>
	   MemberTreeAttributes GetTreeAttributes(long treeId, bool forceGet = false);
	   MemberTreeAttributes GetTreeAttributesCached(long treeId);
	   IDictionary<string, string> GetTreePeopleNames(long treeId, IEnumerable<string> amtIds);
	   /// <summary>
	   /// Each key maps to a named pair of title and trans strings, unlike the plain string titles
	   /// of the other lookups.
	   /// </summary>
	   IDictionary<string, (string title, string trans)> GetCitationsTitles(long treeId, IEnumerable<string> citationsList);
	   IDictionary<string, string> GetSourcesTitles(long treeId, IEnumerable<string> sourcesList);
	   IDictionary<string, string> GetRepositoriesTitles(long treeId, IEnumerable<string> repositoriesList);
	   IDictionary<string, string> GetMediasTitles(long treeId, IEnumerable<string> artifactList);

	   MemberTreeAttributes GetSyncAttributes(long treeId, bool forceGet = false);	   
	   MemberTreeAttributes[] ListMemberTrees();
        /// <summary>
        /// Trees are handed to addTreesPortion as List portions, and the method still returns an
        /// array.
        /// </summary>
        MemberTreeAttributes[] ListMemberTreesFullData(Action<List<MemberTreeAttributes>> addTreesPortion);

	   string GetDownloadUrl(Guid syncId);
	   void FinalizeIncrementalSync(string storeId, string fileName, Guid syncId, Guid fileId);
	   void FinalizeIncrementalValidate(string storeId, Guid syncId);
	   Guid FinalizeMediaSync(string fileId, string fileName, long treeId);
	   void EndMediaSync(Guid syncId);

	   void AbortSync(Guid syncId);

	   void RemoveSync(Guid syncId, long treeId);
	   void RemoveTree(long treeId);
	   bool UnlinkTrees(string projectName, string treeName, bool deleteOnline);
	   int GetUpdateInterval();
	   bool AuthorizeSync(SyncOperation operation);
	   Guid ResetSync(long treeId, DateTime lastSync);
	   void BeginExportIds(Guid syncId, string filename);

	   bool IsSyncAvailable { get; }
	   void CancelSync(Guid syncId);

	   /// <summary>
	   /// GetCommonTreeInfoForTreeList and IsLastCommonTreeInfoForTreeList take no arguments, so
	   /// any state between start, get and last-check must live in the implementing object.
	   /// </summary>
	   void StartGetCommonTreeInfoForTreeList(int countElements);
	   List<MemberTreeAttributes> GetCommonTreeInfoForTreeList();
	   List<MemberTreeAttributes> GetCommonTreeInfoForSharedTreeList();
	   /// <summary>
	   /// resultTree is passed by ref, so the implementation can replace the caller's reference as
	   /// well as call updateTreeInfo.
	   /// </summary>
	   void UpdateTreeInfoForTreeListByTreeInfo(ref MemberTreeAttributes resultTree, Action<MemberTreeAttributes> updateTreeInfo);
	   void UpdateTreeInfoWithInviteesAndRootGid(ref MemberTreeAttributes resultTree, Action<MemberTreeAttributes> updateTreeInfo);
	   bool IsLastCommonTreeInfoForTreeList();
	 }
}
