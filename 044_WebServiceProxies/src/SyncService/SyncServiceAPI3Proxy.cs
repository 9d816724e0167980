/*
 * Adapts a web tree service to the sync proxy interface. It turns the service's tree, person,
 * citation, source, repository and media responses into MemberTreeAttributes objects and title
 * dictionaries. Lookups convert local ids into Gids through GidHelper, call the API3 provider
 * singletons or per-call providers, and map the results back by identifier, returning empty
 * dictionaries or null when a call fails. Tree lists are read page by page, with the cursor fields
 * carrying the position between calls, so StartGetCommonTreeInfoForTreeList must run before a
 * paging sequence. Per-tree details such as counts, home person and thumbnail are filled in
 * afterwards, in parallel worker tasks for the full-data list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Controls.ImageProcessing;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.UnlinkTreeWPF;
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Citation = Sync.BRATAVO.Model.Citation;
using Gender = Sync.BRATAVO.Model.Gender;
using GetPersonsOptions = Sync.BRATAVO.Model.GetPersonsOptions;
using Person = Sync.BRATAVO.Model.Person;
using Settings = FTM.Shared.Settings;
using SyncOperation = FTM.Services.SyncOperation;
using SyncStatus = FTM.Services.SyncStatus;
using Task = System.Threading.Tasks.Task;
using Tree = Sync.BRATAVO.Model.Tree;

namespace WebServiceProxies.SyncService
{
  /// <summary>
  /// Its state is one attribute cache and the paging cursors; the cursors are plain ints, so all
  /// paging calls on one instance share one position.
  /// </summary>
  public class SyncServiceAPI3Proxy : ISyncServiceProxy, ISupportsTimeout, IDisposable
  {
    /// <summary>
    /// Attributes keyed by tree id, written by GetSyncAttributes and read by
    /// GetTreeAttributesCached; fetching an id not yet cached clears the whole cache first, so
    /// afterwards it holds only that tree.
    /// </summary>
    private readonly ConcurrentDictionary<long, MemberTreeAttributes> _cachedTreeAttribute = new ConcurrentDictionary<long, MemberTreeAttributes>();

    /// <summary>
    /// Returned unchanged by GetUpdateInterval.
    /// </summary>
    private readonly int _timerDefault = 60000; // 1 minute - is used to check if we need to invalidate the tree cache
    /// <summary>
    /// Page size for the tree-list paging methods; StartGetCommonTreeInfoForTreeList replaces it.
    /// </summary>
    private int _countElementsToDownload = 50;
    /// <summary>
    /// Next 1-based page of owned trees to request, advanced after each request and reset to 1 once
    /// a page comes back null or empty.
    /// </summary>
    private int _startPage = 1;

    /// <summary>
    /// The same cursor for the shared-tree list, kept separate so the two lists page independently.
    /// </summary>
    private int _startPageShared = 1;
    /// <summary>
    /// Upper bound on the worker tasks started by GetMemberTreesAttributesFromTreeDetailed.
    /// </summary>
    private int MAX_TASKS = 10;

    /// <summary>
    /// Bit values OR-ed into TreeInvitee.Role; Editor is 7, the union of Read, Contribute and Edit,
    /// and Viewliving is a separate high bit.
    /// </summary>
    [Flags]
    private enum TreeRights : int
    {
      Read = 1,
      Contribute = 2,
      Edit = 4,
      Editor = 7,
      Viewliving = 32768,
    }

    public SyncServiceAPI3Proxy()
    {
    }

    #region ISyncServiceProxy Members

    public AuthorizationType GetUploadAuthorization()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Makes no server call and hands back the caller's id, so the sync keeps the id it began with.
    /// </summary>
    public Guid BeginIncrementalSync(Guid syncId, string projectName)
    {
      return syncId;
    }

    public Guid BeginFullIncrementalSync(Guid syncId, string projectName)
    {
      return syncId;
    }

    public Guid FinalizeSyncImport(string fileId, string fileName, string projectName, string treeName, int treeRights, bool excludeFromSearch)
    {
      throw new NotImplementedException();
    }

    public SyncStatus CheckSyncStatus(Guid syncId)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Reports Finished at once without contacting the service.
    /// </summary>
    public SyncStatus EndIncrementalSync(Guid syncId)
    {
      return new SyncStatus { State = SyncState.Finished };
    }

    public SyncStatus EndSyncImport(Guid syncId)
    {
      throw new NotImplementedException();
    }

    public Guid BeginSyncExport(long treeId, string treeName)
    {
      throw new NotImplementedException();
    }

    public void EndSyncExport(Guid syncId)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Sends one batch request that asks for names only and keys each returned person by the
    /// identifier taken back out of its Gid. A null response or any exception yields an empty
    /// dictionary, and a repeated identifier keeps the last name.
    /// </summary>
    public IDictionary<string, string> GetTreePeopleNames(long treeId, IEnumerable<string> amtIds)
    {
      try
      {
        List<MemberTreePersonGid> personGids = new List<MemberTreePersonGid>();
        string treeIdStr = treeId.ToString();

        foreach (string mAmtId in amtIds)
        {
          // Each id is combined with the tree id string into a Gid, and only its V value is passed
          // on.
          personGids.Add(new MemberTreePersonGid(GidHelper.GenerateGID(mAmtId, "1030", treeIdStr).V));
        }

        GetPersonsOptions options = new GetPersonsOptions { Fields = new List<GetPersonsOptions.FieldsEnum> { GetPersonsOptions.FieldsEnum.Names } };
        var personsInfo = API3.ServiceProvider.GetPersonInfoProvider.GetTreePersonsInfo(personGids, options);

        if (personsInfo != null)
        {
          Dictionary<string, string> objResult = new Dictionary<string, string>();

          foreach (var person in personsInfo)
          {
            // Keys come from the returned Gids rather than from the input, so ids the service does
            // not return are absent from the result.
            string identifier = GidHelper.GetIdentifier(person.Gid);
            objResult[identifier] = AP3TreesDataReader.ReadPersonName(person);
          }

          return objResult;
        }
      }
      catch (Exception e)
      {
      }

      return new Dictionary<string, string>();
    }

    public IDictionary<string, (string title, string trans)> GetCitationsTitles(long treeId, IEnumerable<string> citationsList)
    {
      // Both values are passed straight to the provider: 50, and 50 / 5 = 10.
      int iCountElements = 50;
      int iSteps = iCountElements / 5;

      Dictionary<string, (string title, string trans)> objResult = new Dictionary<string, (string title, string trans)>();
      string treeIDstr = treeId.ToString();
      try
      {
        // Ids become Gids under this tree. Add throws on a repeated identifier, and the catch
        // below then returns the entries added so far.
        var response = API3.ServiceProvider.GetCitationInfoProvider.GetCitationsInfo(
          citationsList.Select(c => GidHelper.GenerateGID(c, "9000", treeIDstr.ToString())).ToList(), iCountElements, iSteps);

        if (response == null)
        {
          return objResult;
        }

        foreach (var item in response)
        {
          objResult.Add(GidHelper.GetIdentifier(item.Gid), (item.Title ?? string.Empty, item.Trans ?? string.Empty));
        }
      }
      catch
      {
      }

      return objResult;
    }

    /// <summary>
    /// Same pattern as GetCitationsTitles with a single title per source; a null Title becomes an
    /// empty string.
    /// </summary>
    public IDictionary<string, string> GetSourcesTitles(long treeId, IEnumerable<string> sourcesList)
    {
      Dictionary<string, string> objResult = new Dictionary<string, string>();
      string treeIDstr = treeId.ToString();
      try
      {
        var response = API3.ServiceProvider.GetSourcesInfoProvider.GetSourcesInfo(
          sourcesList.Select(c => GidHelper.GenerateGID(c, "9001", treeIDstr.ToString())).ToList());

        if (response == null)
        {
          return objResult;
        }

        foreach (var item in response)
        {
          objResult.Add(GidHelper.GetIdentifier(item.Gid), item.Title ?? string.Empty);
        }
      }
      catch
      {
      }

      return objResult;
    }

    /// <summary>
    /// Maps each repository identifier to its Name; a null or empty response returns an empty
    /// dictionary.
    /// </summary>
    public IDictionary<string, string> GetRepositoriesTitles(long treeId, IEnumerable<string> repositoriesList)
    {
      Dictionary<string, string> objResult = new Dictionary<string, string>();
      string treeIDstr = treeId.ToString();
      try
      {
        var response = API3.ServiceProvider.GetRepositoriesInfoProvider.GetRepositoriesInfo(
          repositoriesList.Select(c => GidHelper.GenerateGID(c, "9002", treeIDstr.ToString())).ToList());

        if (response == null || response.Count() == 0)
        {
          return objResult;
        }

        foreach (var item in response)
        {
          objResult.Add(GidHelper.GetIdentifier(item.Gid), item.Name ?? string.Empty);
        }
      }
      catch
      {
      }

      return objResult;
    }

    /// <summary>
    /// Unlike the other title lookups, ids go to the provider as given, with a tree Gid alongside,
    /// and results are keyed by each item's Mid rather than by a Gid identifier.
    /// </summary>
    public IDictionary<string, string> GetMediasTitles(long treeId, IEnumerable<string> artifactList)
    {
      Dictionary<string, string> objResult = new Dictionary<string, string>();
      try
      {
        var response = API3.ServiceProvider.GetArtifactInfoProvider.GetMediasInfo(
          artifactList.ToList(), GidHelper.GenerateTreeGID(treeId));

        if (response == null || response.Count() == 0)
        {
          return objResult;
        }

        foreach (var item in response)
        {
          objResult.Add(item.Mid, item.N ?? string.Empty);
        }
      }
      catch
      {
      }

      return objResult;
    }

    /// <summary>
    /// Always goes through GetSyncAttributes, which refreshes the local cache; forceGet is only
    /// passed on to the tree info provider.
    /// </summary>
    public MemberTreeAttributes GetTreeAttributes(long treeId, bool forceGet = false)
    {
      return GetSyncAttributes(treeId, forceGet);
    }

    /// <summary>
    /// A cache hit returns without any request; a miss fetches with forceGet false and stores the
    /// result for later calls.
    /// </summary>
    public MemberTreeAttributes GetTreeAttributesCached(long treeId)
    {
      MemberTreeAttributes tree = null;
      if (_cachedTreeAttribute.TryGetValue(treeId, out tree))
      {
        return tree;
      }
      else
      {
        return GetSyncAttributes(treeId);
      }
    }

    /// <summary>
    /// Fetches info for one tree and scans the returned trees for the one whose Gid group parses to
    /// treeWithId. It returns those attributes and caches them; it returns an object with TreeId 0
    /// and drops the cached entry when the response is a tree-not-found error; it returns null when
    /// the response is null or lists no matching tree.
    /// </summary>
    public MemberTreeAttributes GetSyncAttributes(long treeWithId, bool forceGet = false)
    {
      API3GetTreesResponse treeListResponse = GetListTreesInfoResponse(treeWithId, forceGet);
      if (treeListResponse != null)
      {
        if (treeListResponse.Container != null && treeListResponse.Container.Trees != null && treeListResponse.Container.Trees.Count > 0)
        {
          foreach (Tree tree in treeListResponse.Container.Trees)
          {
            long treeId = 0;
            string tmpTreeIdStr = GidHelper.GetGroup(tree.Gid);
            if (!string.IsNullOrEmpty(tmpTreeIdStr) && long.TryParse(tmpTreeIdStr, out treeId) && treeWithId == treeId)
            {
              // update cached MemberTreeAttributes
              MemberTreeAttributes syncAttribute = GetMemberTreeAttributesFromTree(tree, true);

              // Clearing on a new id leaves only the latest such tree in the cache; an id already
              // present is overwritten in place.
              if (!_cachedTreeAttribute.ContainsKey(treeWithId))
              {
                _cachedTreeAttribute.Clear();
              }

              if (syncAttribute != null)
              {
                // The update delegate returns the new value, so an existing entry is replaced.
                _cachedTreeAttribute.AddOrUpdate(treeWithId, syncAttribute, (key, oldValue) =>
                {
                  oldValue = syncAttribute;
                  return syncAttribute;
                });
              }

              return syncAttribute;
            }
          }
        }
        else
        {
          // Only the not-found error marks the tree as gone; other empty responses leave the cache
          // untouched and fall through to null.
          if (API3GetTreesResponse.IsTreeNotFoundErrorResponse(treeListResponse))
          {
            _cachedTreeAttribute.TryRemove(treeWithId, out var x);
            return new MemberTreeAttributes { TreeId = 0 };
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Requests pages of 100 trees starting at page 1 until a page is null or empty. Each page is
    /// expanded in parallel with counts and home person, then handed to addTreesPortion (which must
    /// not be null) before being added to the result, so the callback sees each page as soon as it
    /// is ready.
    /// </summary>
    public MemberTreeAttributes[] ListMemberTreesFullData(Action<List<MemberTreeAttributes>> addTreesPortion)
    {
      List<MemberTreeAttributes> res = new List<MemberTreeAttributes>();

      int portion = 1;
      var treesResponse = GetPortionOfListTreeResponse(portion++, 100);

      // The null-conditional chain makes a missing response, container or list end the loop just
      // like an empty page.
      while (treesResponse?.Container?.Trees?.Count > 0)
      {
        var list = GetMemberTreesAttributesFromTreeDetailed(treesResponse.Container.Trees);

        addTreesPortion(list);
        res.AddRange(list);

        treesResponse = GetPortionOfListTreeResponse(portion++, 100);
      }

      return res.ToArray();
    }

    /// <summary>
    /// Forces a fresh list. It returns null when the response or its container is missing, an empty
    /// array when there are no trees, and otherwise those trees whose attributes have a non-empty
    /// name that does not start with the uploading prefix.
    /// </summary>
    public MemberTreeAttributes[] ListMemberTrees()
    {
      API3ListTreeResponse treesResponse = GetListTreeResponse(true);

      List<MemberTreeAttributes> treeList = new List<MemberTreeAttributes>();
      if (treesResponse != null && treesResponse.Container != null)
      {
        if (treesResponse.Container.Trees == null || treesResponse.Container.Trees.Count == 0)
        {
          return new MemberTreeAttributes[] { };
        }

        foreach (var tree in treesResponse.Container.Trees)
        {
          MemberTreeAttributes memberTreeAttributes = GetMemberTreeAttributesFromTree(tree, true);

          if (!string.IsNullOrEmpty(memberTreeAttributes?.Name) && !(memberTreeAttributes.Name.IndexOf(GlobalStrings.UploadingTreePrefix) == 0))
          {
            treeList.Add(memberTreeAttributes);
          }
        }

        return treeList.ToArray();
      }

      return null;
    }

    /// <summary>
    /// Thin wrappers over the shared API3 provider singletons, so every proxy instance uses the
    /// same providers.
    /// </summary>
    private API3ListTreeResponse GetListTreeResponse(bool forceGet = false)
    {
      return WebServiceProxies.API3.ServiceProvider.TreeListServiceProviderInstance.Instance.GetListTreeResponse(forceGet);
    }

    private API3ListTreeResponse GetPortionOfListTreeResponse(int iPage, int iCountElements = 100, bool isOwner = true)
    {
      return WebServiceProxies.API3.ServiceProvider.TreeListServiceProviderInstance.Instance.GetPortionOfListTreeResponse(iPage, iCountElements, isOwner);
    }

    private API3GetTreesResponse GetListTreesInfoResponse(long treeId, bool forceGet = false)
    {
      return WebServiceProxies.API3.ServiceProvider.TreeListServiceInfoProviderInstance.Instance.GetTreeInfoResponse(treeId, forceGet);
    }

    private API3GetTreesResponse GetListTreesInfoResponseDetail(long treeId)
    {
      return WebServiceProxies.API3.ServiceProvider.TreeListServiceInfoProviderInstance.Instance.GetTreeInfoResponseDetail(treeId);
    }

    private GetPersonsResponse GetPersonInTreeInfoDetail(Gid personGid)
    {
      return WebServiceProxies.API3.ServiceProvider.TreeListServiceInfoProviderInstance.Instance.GetPersonInTreeInfoDetail(personGid);
    }

    /// <summary>
    /// A new provider is built for each call.
    /// </summary>
    private IOTreeDownloadCountsResponse GetTreeDownloadCount(long treeId)
    {
      var service = new WebServiceProxies.API3.ServiceProvider.TreeIODownloadCountServiceProvider(treeId);
      return service.SendRequest();
    }

    public string GetDownloadUrl(Guid syncId)
    {
      throw new NotImplementedException();
    }

    public void FinalizeIncrementalSync(string storeId, string fileName, Guid syncId, Guid fileId)
    {
      throw new NotImplementedException();
    }

    public void FinalizeIncrementalValidate(string storeId, Guid syncId)
    {
      throw new NotImplementedException();
    }

    public Guid FinalizeMediaSync(string fileId, string fileName, long treeId)
    {
      throw new NotImplementedException();
    }

    public void EndMediaSync(Guid syncId)
    {
      throw new NotImplementedException();
    }

    public void AbortSync(Guid syncId)
    {
    }

    public void RemoveSync(Guid syncId, long treeId)
    {
    }

    /// <summary>
    /// The delete provider takes an array, so the single tree id is wrapped in a one-element array;
    /// the response is not checked.
    /// </summary>
    public void RemoveTree(long treeId)
    {
      var service = new WebServiceProxies.API3.ServiceProvider.DeleteTreesServiceProvider(new long[] { treeId });
      service.SendRequest();
    }

    public bool UnlinkTrees(string projectName, string treeName, bool deleteOnline)
    {
      return Unlink(projectName, treeName, deleteOnline);
    }

    /// <summary>
    /// Static, so it works without a proxy. Without deleteOnline it shows the unlink window owned
    /// by the first open form, so at least one form must be open, and returns true only when that
    /// window returns true. With deleteOnline it returns true at once when
    /// SyncShowFinalWarningDialogCount is 99; otherwise the final delete dialog must be answered
    /// Yes.
    /// </summary>
    public static bool Unlink(string projectName, string treeName, bool deleteOnline)
    {
      bool bReturn = false;
      if (!deleteOnline)
      {
        UnlinkTreeWindow unlinkTreeWindow = new UnlinkTreeWindow(Application.OpenForms[0].Handle, projectName, treeName);
        if (unlinkTreeWindow.ShowDialog() == true)
        {
          bReturn = true;
        }
      }
      else
      {
        bReturn = true;
        if (bReturn && Settings.Default.SyncShowFinalWarningDialogCount != 99)
        {
          using (SyncFinalDeleteDialog deleteDialog = new SyncFinalDeleteDialog(treeName))
          {
            bReturn = DialogResult.Yes == deleteDialog.ShowDialog();
          }
        }
      }

      return bReturn;
    }

    public int GetUpdateInterval()
    {
      return _timerDefault;
    }

    /// <summary>
    /// Reads IsSyncAvailable, so authorizing also writes its two settings.
    /// </summary>
    public bool AuthorizeSync(SyncOperation operation)
    {
      return IsSyncAvailable;
    }

    /// <summary>
    /// Returns an empty Guid for every tree and date, without any request.
    /// </summary>
    public Guid ResetSync(long treeId, DateTime lastSync)
    {
      return Guid.Empty;
    }

    public void BeginExportIds(Guid syncId, string filename)
    {
      throw new NotImplementedException();
    }
    #endregion

    #region ISupportsTimeout Members
    /// <summary>
    /// A getter with side effects: every read sets the media-download setting to true and clears
    /// the unavailable message, then reports availability as true.
    /// </summary>
    public bool IsSyncAvailable
    {
      get
      {
        Settings.Default.SyncCanDownloadVeldaniaCitationMedia = true;
        Settings.Default.SyncNotAvailableMessage = string.Empty;
        return true;
      }
    }

    public void CancelSync(Guid syncId)
    {
      // do nothing
    }

    /// <summary>
    /// Stored only; nothing in this class reads it.
    /// </summary>
    public int Timeout { get; set; }
    #endregion

    #region IDisposable Members
    public void Dispose()
    {
      
    }
    #endregion

    #region Loading trees metods
    /// <summary>
    /// Call this before a paging sequence: it sets the page size and rewinds both cursors to page
    /// 1.
    /// </summary>
    public void StartGetCommonTreeInfoForTreeList(int countElements)
    {
      _countElementsToDownload = countElements;
      _startPage = 1;
      _startPageShared = 1;
    }

    /// <summary>
    /// Fetches the next owned page and advances the cursor. With three non-empty pages, the fourth
    /// call requests page 4, gets nothing, resets the cursor to 1 and returns an empty list, which
    /// IsLastCommonTreeInfoForTreeList then reports. Trees being uploaded and trees whose Gid does
    /// not parse are left out, so a page can yield fewer items than requested.
    /// </summary>
    public List<MemberTreeAttributes> GetCommonTreeInfoForTreeList()
    {
      List<MemberTreeAttributes> listResult = new List<MemberTreeAttributes>();

      API3ListTreeResponse treesResponse = GetPortionOfListTreeResponse(_startPage++, _countElementsToDownload, true);
      if (treesResponse?.Container?.Trees?.Count > 0)
      {
        foreach (var tree in treesResponse.Container.Trees)
        {
          if (tree.Name?.IndexOf(GlobalStrings.UploadingTreePrefix) == 0)
          {
            continue;
          }

          MemberTreeAttributes treesAttributes = GetMemberTreeAttributesFromTree(tree, true);
          if (treesAttributes != null)
          {
            listResult.Add(treesAttributes);
          }
        }
      }
      else
      {
        _startPage = 1;
      }

      return listResult;
    }

    /// <summary>
    /// Works like the owned list but uses its own cursor and requests and marks trees as not owned;
    /// it never changes what IsLastCommonTreeInfoForTreeList reports.
    /// </summary>
    public List<MemberTreeAttributes> GetCommonTreeInfoForSharedTreeList()
    {
      List<MemberTreeAttributes> listResult = new List<MemberTreeAttributes>();

      API3ListTreeResponse treesResponse = GetPortionOfListTreeResponse(_startPageShared++, _countElementsToDownload, false);
      if (treesResponse?.Container?.Trees?.Count > 0)
      {
        foreach (var tree in treesResponse.Container.Trees)
        {
          if (tree.Name?.IndexOf(GlobalStrings.UploadingTreePrefix) == 0)
          {
            continue;
          }

          MemberTreeAttributes treesAttributes = GetMemberTreeAttributesFromTree(tree, true, false);
          if (treesAttributes != null)
          {
            listResult.Add(treesAttributes);
          }
        }
      }
      else
      {
        _startPageShared = 1;
      }

      return listResult;
    }

    /// <summary>
    /// True after an empty owned page has reset the cursor, and also right after
    /// StartGetCommonTreeInfoForTreeList, before any page is read.
    /// </summary>
    public bool IsLastCommonTreeInfoForTreeList()
    {
      return _startPage == 1;
    }

    /// <summary>
    /// Fills invitees, root Gid and share count into the caller's object through ref, then passes
    /// it to the callback if one is given.
    /// </summary>
    public void UpdateTreeInfoWithInviteesAndRootGid(ref MemberTreeAttributes resultTree, Action<MemberTreeAttributes> updateTreeInfo)
    {
      UpdateTreeInviteesAndRootGid(ref resultTree);

      if (updateTreeInfo != null)
      {
        updateTreeInfo(resultTree);
      }
    }

    /// <summary>
    /// Fills counts and home person details, then passes the object to the callback if one is
    /// given. Home person details are read only when RootGidValue is set, which in this class only
    /// UpdateTreeInviteesAndRootGid does, so that call has to come first to get them.
    /// </summary>
    public void UpdateTreeInfoForTreeListByTreeInfo(ref MemberTreeAttributes resultTree, Action<MemberTreeAttributes> updateTreeInfo)
    {
      UpdateTreeWithAdditionalInfo(ref resultTree);

      if (updateTreeInfo != null)
      {
        updateTreeInfo(resultTree);
      }
    }

    /// <summary>
    /// Skips trees being uploaded and queues the rest for several worker tasks; each worker
    /// dequeues until the queue is empty and adds details only for trees with a TreeId above 0. The
    /// output order follows completion, not input order, and WaitAll blocks until every worker
    /// ends.
    /// </summary>
    private List<MemberTreeAttributes> GetMemberTreesAttributesFromTreeDetailed(List<Tree> treeList)
    {
      ConcurrentQueue<MemberTreeAttributes> treeQueueResult = new ConcurrentQueue<MemberTreeAttributes>();

      ConcurrentQueue<Tree> treeQueue = new ConcurrentQueue<Tree>();
      foreach (var tree in treeList)
      {
        if (tree.Name?.IndexOf(GlobalStrings.UploadingTreePrefix) == 0)
        {
          continue;
        }

        treeQueue.Enqueue(tree);
      }

      bool isCanceled = false;
      System.Action getTreeInfoAction = () =>
      {
        do
        {
          Tree tree = null;
          if (!treeQueue.TryDequeue(out tree))
          {
            break;
          }

          MemberTreeAttributes treesAttributes = GetMemberTreeAttributesFromTree(tree, true);
          // A null result compares as false here, so only attributes with a positive TreeId get
          // the extra requests.
          if ((treesAttributes != null ? (long?)treesAttributes.TreeId : null) > 0)
          {
            UpdateTreeWithAdditionalInfo(ref treesAttributes);
            treeQueueResult.Enqueue(treesAttributes);
          }
        } while (!isCanceled);
      };

      // One worker per three trees plus one, capped at MAX_TASKS: 5 trees give 2 workers, and 100
      // trees give 34, which is capped to 10.
      int taskCount = (treeList.Count / 3) + 1;
      if (taskCount > MAX_TASKS)
      {
        taskCount = MAX_TASKS;
      }

      Task[] taskArray = new Task[taskCount];
      for (int i = 0; i < taskCount; ++i)
      {
        taskArray[i] = new Task(getTreeInfoAction);
        taskArray[i].Start();
      }

      Task.WaitAll(taskArray);

      return treeQueueResult.ToList();
    }

    /// <summary>
    /// Requests detailed info and goes on only when exactly one tree comes back. Unlike
    /// GetMemberTreeAttributesFromTree, every member, owner included, becomes an invitee, so
    /// ShareCount subtracts one: 3 invitees give 2, and 0 or 1 give 0.
    /// </summary>
    void UpdateTreeInviteesAndRootGid(ref MemberTreeAttributes resultTree)
    {
      DateTime Jan1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

      API3GetTreesResponse treeResponse = GetListTreesInfoResponseDetail(resultTree.TreeId);

      if (treeResponse?.Container?.Trees?.Count == 1)
      {
        Tree tree = treeResponse.Container.Trees[0];

        List<TreeInvitee> listInvitees = new List<TreeInvitee>();
        if (tree.Members != null)
        {
          foreach (var member in tree.Members)
          {
            TreeInvitee invitee = new TreeInvitee();
            invitee.Nickname = member.Nick;
            // Every invitee gets the Unix epoch as its request date.
            invitee.RequestDate = Jan1970;

            Guid id = Guid.Empty;
            if (Guid.TryParse(member.Uid, out id))
            {
              invitee.UserId = id;
            }

            // Role is OR-ed from the member's flags: Read plus Csl gives 1 | 32768 = 32769, and Ed
            // set to true yields at least 7.
            invitee.Role = 0;
            if (member.Ed.HasValue)
            {
              if (member.Ed.Value)
              {
                invitee.Role |= (int)TreeRights.Editor;
              }
            }
            if (member.Read.HasValue)
            {
              if (member.Read.Value)
              {
                invitee.Role |= (int)TreeRights.Read;
              }
            }
            if (member.Cont.HasValue)
            {
              if (member.Cont.Value)
              {
                invitee.Role |= (int)TreeRights.Contribute;
              }
            }

            if (member.Csl.HasValue)
            {
              if (member.Csl.Value)
              {
                invitee.Role |= (int)TreeRights.Viewliving;
              }
            }

            listInvitees.Add(invitee);

            // The first member carrying a root person sets RootGidValue; a value already present
            // is kept.
            if (string.IsNullOrEmpty(resultTree.RootGidValue) && member.Root != null)
            {
              resultTree.RootGidValue = member.Root.V;
            }
          }
        }

        resultTree.Invitees = listInvitees.ToArray();
        resultTree.ShareCount = resultTree.Invitees.Count() > 1 ? resultTree.Invitees.Count() - 1 : 0;
      }
    }

    /// <summary>
    /// Sets people and media counts, using 0 when the count request returns null, then, if
    /// RootGidValue is set, loads that person to fill name, sex and thumbnail.
    /// </summary>
    void UpdateTreeWithAdditionalInfo(ref MemberTreeAttributes resultTree)
    {
      IOTreeDownloadCountsResponse treeDownloadCount = GetTreeDownloadCount(resultTree.TreeId);
      resultTree.PeopleCount = treeDownloadCount?.PersonasCount ?? 0;
      resultTree.MediaCount = treeDownloadCount?.ObjectsCount ?? 0;

      if (!string.IsNullOrEmpty(resultTree.RootGidValue))
      {
        Gid PersonGid = new Gid(resultTree.RootGidValue);
        GetPersonsResponse personsResponse = GetPersonInTreeInfoDetail(PersonGid);

        // Only a response with exactly one person is used.
        if (personsResponse?.Container?.Persons?.Count == 1)
        {
          string namePrefix = personsResponse.Container.Persons?.FirstOrDefault()?.Names?.FirstOrDefault()?.G ?? string.Empty;
          string namePostfix = personsResponse.Container.Persons?.FirstOrDefault()?.Names?.FirstOrDefault()?.Sf ?? string.Empty;
          string nameGiven = personsResponse.Container.Persons?.FirstOrDefault()?.Names?.FirstOrDefault()?.S ?? string.Empty;

          // Joins G, S and Sf with single spaces and skips empty parts: G "X", S "Y" and Sf ""
          // give "X Y".
          StringBuilder sb = new StringBuilder();
          if (!string.IsNullOrEmpty(namePrefix))
          {
            sb.Append(namePrefix);
          }

          if (!string.IsNullOrEmpty(nameGiven))
          {
            if (sb.Length > 0)
              sb.Append(" ");
            sb.Append(nameGiven);
          }

          if (!string.IsNullOrEmpty(namePostfix))
          {
            if (sb.Length > 0)
              sb.Append(" ");
            sb.Append(namePostfix);
          }

          resultTree.HomePerson = sb.ToString();

          string home_person_sex = personsResponse.Container.Persons?.FirstOrDefault()?.Genders?.FirstOrDefault()?.G;
          // Only "m" and "f" map to a sex; null or any other value gives U.
          resultTree.HomePersonSex = home_person_sex == "m"
                                       ? SexType.M
                                       : home_person_sex == "f"
                                         ? SexType.F
                                         : SexType.U;
          // Without a coordinate string the thumbnail is fetched as is; with one, the full image
          // is fetched and then cropped.
          if (!string.IsNullOrEmpty(personsResponse.Container.Persons?.FirstOrDefault()?.Ppmp?.Id))
          {
            try
            {
              var person = personsResponse.Container.Persons?.FirstOrDefault();
              string sCoord = person.Ppmp.Coord;
              var imageProvider = string.IsNullOrEmpty(sCoord) ? 
                                  new WebServiceProxies.API3.ServiceProvider.GetImageThumbnailProvider(person.Ppmp.Id, "1093") :
                                  new WebServiceProxies.API3.ServiceProvider.GetImageProvider(person.Ppmp.Id, "1093");


              Uri uri = imageProvider.FetchMedia();
              var newFile = new FileInfo(uri.OriginalString);
              if (!string.IsNullOrEmpty(sCoord) && newFile.Exists)
              {
                // Coord is read as x,y,width,height; fewer than four parts or a non-number throws,
                // and the catch leaves the thumbnail null.
                string[] sCoordArr = sCoord.Split(',');
                int x = Convert.ToInt32(sCoordArr[0]);
                int y = Convert.ToInt32(sCoordArr[1]);
                int w = Convert.ToInt32(sCoordArr[2]);
                int h = Convert.ToInt32(sCoordArr[3]);
                var rect = new System.Drawing.Rectangle(x, y, w, h);
                var image = FTM.Shared.Controls.ImageProcessing.ImageUtils.GetProfileBitmap(newFile.FullName, rect);
                // The cropped image is written next to the download under a random name with the
                // original extension, and the URI then points at that file.
                string saveingImageFilePath = Path.Combine(newFile.DirectoryName, Path.GetRandomFileName());
                saveingImageFilePath = Path.ChangeExtension(saveingImageFilePath, newFile.Extension);
                image.Save(saveingImageFilePath);
                uri = new Uri(saveingImageFilePath);
              }
              resultTree.HomePersonThumbnailUri = uri;
            }
            catch
            {
              resultTree.HomePersonThumbnailUri = null;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns null when the tree or its Gid is null, when the Gid group is not a number, or when
    /// anything inside throws. Missing dates become the Unix epoch and a missing Pub becomes false.
    /// </summary>
    MemberTreeAttributes GetMemberTreeAttributesFromTree(Tree tree, bool checkSync, bool isOwner = true)
    {
      if (tree?.Gid == null)
      {
        return null;
      }

      MemberTreeAttributes objResult = null;
      try
      {
        DateTime Jan1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        long treeId = 0;
        string tmpTreeIdStr = GidHelper.GetGroup(tree.Gid);
        if (!string.IsNullOrEmpty(tmpTreeIdStr) && long.TryParse(tmpTreeIdStr, out treeId))
        {
          objResult = new MemberTreeAttributes();

          objResult.TreeId = treeId;
          objResult.Name = tree.Name;
          objResult.Description = tree.Desc;
          objResult.DateCreated = tree.Cd.HasValue ? tree.Cd.Value : Jan1970;
          objResult.DateModified = tree.Md.HasValue ? tree.Md.Value : Jan1970;
          objResult.IsTreeOwner = isOwner;
          objResult.TreeOwnerId = tree.Own;
          objResult.IsPublic = tree.Pub.GetValueOrDefault(false);

          List<TreeInvitee> listInvitees = new List<TreeInvitee>();
          if (tree.Members != null)
          {
            foreach (var member in tree.Members)
            {
              // Null members and the owner are skipped, so Invitees lists only other users.
              if (member == null)
              {
                continue;
              }

              TreeInvitee invitee = new TreeInvitee();
              invitee.Nickname = member.Nick;
              invitee.RequestDate = Jan1970;

              if (member.Uid == objResult.TreeOwnerId)
              {
                continue;
              }

              Guid id = Guid.Empty;
              if (Guid.TryParse(member.Uid, out id))
              {
                invitee.UserId = id;
              }

              invitee.Role = 0;
              if (member.Ed.HasValue)
              {
                if (member.Ed.Value)
                {
                  invitee.Role |= (int)TreeRights.Editor;
                }
              }
              if (member.Read.HasValue)
              {
                if (member.Read.Value)
                {
                  invitee.Role |= (int)TreeRights.Read;
                }
              }
              if (member.Cont.HasValue)
              {
                if (member.Cont.Value)
                {
                  invitee.Role |= (int)TreeRights.Contribute;
                }
              }

              if (member.Csl.HasValue)
              {
                if (member.Csl.Value)
                {
                  invitee.Role |= (int)TreeRights.Viewliving;
                }
              }

              listInvitees.Add(invitee);

              // When isOwner is false and Members has exactly one entry, that entry's flags become
              // the tree-level rights; with more members these flags stay unset.
              if (
                  !isOwner
                  && tree.Members.Count == 1)
              {
                objResult.IsTreeEditor = member.Ed.GetValueOrDefault(false);
                objResult.IsTreeReader = member.Read.GetValueOrDefault(false);
                objResult.IsTreeContrib = member.Cont.GetValueOrDefault(false);
                objResult.IsCanSeeLiving = member.Csl.GetValueOrDefault(false);
              }
            }
          }

          objResult.Invitees = listInvitees.ToArray();

          // With checkSync, a local project linked to this tree id adds one SyncAttributes entry,
          // but only if its file (FtmFilePath, else ProjectFile) exists on disk.
          if (checkSync)
          {
            FtmSyncState project = new SyncProjects(true, false).FindProject(treeId);
            if (project != null)
            {
              string fsmFilePath = !string.IsNullOrEmpty(project.FtmFilePath) ? project.FtmFilePath : project.ProjectFile;
              if (!string.IsNullOrWhiteSpace(fsmFilePath) && System.IO.File.Exists(fsmFilePath))
              {
                List<SyncAttributes> tmpList = new List<SyncAttributes>();
                SyncAttributes syncAttributes = new SyncAttributes();

                syncAttributes.ClientFilename = fsmFilePath;
                syncAttributes.DateInitialSync = project.SyncStart;
                syncAttributes.DateLastSync = project.LastSync;
                syncAttributes.SyncId = project.SyncId;

                // MachineName comes from the current context, or is empty when there is none.
                if (System.IO.File.Exists(syncAttributes.ClientFilename))
                {
                  syncAttributes.MachineName = MyContext.Current?.MachineName ?? string.Empty;
                }
                else
                {
                  syncAttributes.MachineName = string.Empty;
                }

                tmpList.Add(syncAttributes);
                objResult.Syncs = tmpList.ToArray();
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        objResult = null;
      }

      return objResult;
    }

    #endregion
  }
}
