/*
 * Client-side proxy for tree synchronization. Most public methods pass a SyncAction and boxed
 * arguments to MakeServiceCall, which writes a log entry, calls FTMSecurity.EstablishCredentials,
 * and returns null without calling anything when no user is logged in. Otherwise it rebuilds the
 * WCF channel if it has faulted and dispatches to the matching IMultiSyncService method, and the
 * wrapper unboxes the result. The constructor opens the channel and Dispose closes or aborts it.
 * UnlinkTrees and the tree list and title lookups bypass that channel and use
 * SyncServiceAPI3Proxy. IsSyncAvailable reads a per-version XML switch file over HTTP and copies
 * its flags into shared settings.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.Text;
using Microsoft.WindowsAzure.Storage.Table;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

using FTM.Services;
using FTM.Sync.Shared;
using FTM.Services.Wcf;

namespace WebServiceProxies.SyncService
{
	/// <summary>
	/// Summary description for SyncService.
	/// </summary>
	public class SyncServiceProxy : ClientService, ISyncServiceProxy, Microsoft.Practices.SmartClient.Library.Commands.ISupportsTimeout, IDisposable
  {
    /// <summary>
		/// The class constructor.
		/// </summary>
		public SyncServiceProxy()
		{
      // Opens the channel at once, using whatever Timeout holds at that moment; a channel rebuilt
      // after a fault reads Timeout again.
      this.InitializeService();
		}

		///
		/// Dispose of the service object.
		///
		public void Dispose()
		{
      // Leaves syncService null, so a second Dispose does nothing. After Dispose the proxy must
      // not make service calls, because PrepareServiceCall reads syncService.State without a null
      // check.
      this.UninitializeService();
    }

    public bool UnlinkTrees(string projectName, string treeName, bool deleteOnline)
    {
      // Uses the static Unlink of the tree web API proxy rather than the WCF channel, so this call
      // gets neither MakeServiceCall's logging nor its login check.
      return SyncServiceAPI3Proxy.Unlink(projectName, treeName, deleteOnline);
    }

    public virtual AuthorizationType GetUploadAuthorization()
    {
      // Each wrapper unboxes MakeServiceCall's object result to its own return type.
      // MakeServiceCall reads the boxed arguments back by position, so their order and types must
      // match the case for that action.
      return (AuthorizationType)this.MakeServiceCall(SyncAction.GetUploadAuthorization);
    }

    public virtual Guid FinalizeSyncImport(string fileId, string fileName, string projectName, string treeName, int treeRights, bool excludeFromSearch)
    {
      return (Guid)this.MakeServiceCall(SyncAction.FinalizeSyncImport, fileId, fileName, projectName, treeName, treeRights, excludeFromSearch);
    }

    public virtual SyncStatus CheckSyncStatus(Guid syncId)
    {
      return (SyncStatus)this.MakeServiceCall(SyncAction.CheckSyncStatus, syncId);
    }

    public virtual SyncStatus EndIncrementalSync(Guid syncId)
    {
      return (SyncStatus)this.MakeServiceCall(SyncAction.EndIncrementalSync, syncId);
    }

    public virtual SyncStatus EndSyncImport(Guid syncId)
    {
      return (SyncStatus)this.MakeServiceCall(SyncAction.EndSyncImport, syncId);
    }

    public virtual MemberTreeAttributes GetTreeAttributes(long treeId, bool forceGet = false)
    {
      // forceGet is not passed on; only treeId reaches the service, boxed as long, which the
      // GetTreeAttributes case unboxes.
      return (MemberTreeAttributes)this.MakeServiceCall(SyncAction.GetTreeAttributes, treeId);
    }

    public virtual MemberTreeAttributes GetTreeAttributesCached(long treeId)
    {
      // Sends the GetSyncAttributes action, so this returns the same result as
      // GetSyncAttributes(treeId).
      return (MemberTreeAttributes)this.MakeServiceCall(SyncAction.GetSyncAttributes, treeId);
    }

    public virtual MemberTreeAttributes GetSyncAttributes(long treeId, bool forceGet = false)
    {
      // forceGet is not passed on here either. Like CheckSyncStatus, this action is left out of
      // the pre-call log entry.
      return (MemberTreeAttributes)this.MakeServiceCall(SyncAction.GetSyncAttributes, treeId);
    }

    public virtual Guid BeginIncrementalSync(Guid syncId, string projectName)
    {
      return (Guid)this.MakeServiceCall(SyncAction.BeginIncrementalSync, syncId, projectName);
    }

    public virtual Guid BeginFullIncrementalSync(Guid syncId, string projectName)
    {
      return (Guid)this.MakeServiceCall(SyncAction.BeginFullIncrementalSync, syncId, projectName);
    }

    public virtual string GetDownloadUrl(Guid syncId)
    {
      return (string)this.MakeServiceCall(SyncAction.GetDownloadUrl, syncId);
    }

    public virtual void FinalizeIncrementalValidate(string docStoreFileId, Guid syncId)
    {
      this.MakeServiceCall(SyncAction.FinalizeIncrementalValidate, docStoreFileId, syncId);
    }

    public virtual void FinalizeIncrementalSync(string docStoreFileId, string uploadedFilename, Guid syncId, Guid syncFileId)
    {
      this.MakeServiceCall(SyncAction.FinalizeIncrementalSync, docStoreFileId, uploadedFilename, syncId, syncFileId);
    }

    public virtual Guid FinalizeMediaSync(string fileId, string fileName, long treeId)
    {
      return (Guid)this.MakeServiceCall(SyncAction.FinalizeMediaSync, fileId, fileName, treeId);
    }

    public virtual void EndMediaSync(Guid syncId)
    {
      this.MakeServiceCall(SyncAction.EndMediaSync, syncId);
    }

    public virtual Guid BeginSyncExport(long treeId, string treeName)
    {
      return (Guid)this.MakeServiceCall(SyncAction.BeginSyncExport, treeId, treeName);
    }

    public virtual void EndSyncExport(Guid syncId)
    {
      this.MakeServiceCall(SyncAction.EndSyncExport, syncId);
    }

    public virtual void AbortSync(Guid syncId)
    {
      this.MakeServiceCall(SyncAction.AbortSync, syncId);
    }

    public virtual void RemoveSync(Guid syncId, long treeId)
    {
      // Guid.Empty is rejected before any logging or login check, so no service call is made for
      // it.
      if (syncId == Guid.Empty)
      {
        throw new ArgumentException(FTM.Shared.GlobalStrings.SyncIDGuidIsInvalid);
      }
      this.MakeServiceCall(SyncAction.RemoveSync, syncId, treeId);
    }

    public virtual Guid ResetSync(long treeId, DateTime lastSync)
    {
      return (Guid)this.MakeServiceCall(SyncAction.ResetSync, treeId, lastSync);
    }

    public virtual void RemoveTree(long treeId)
    {
      this.MakeServiceCall(SyncAction.RemoveTree, treeId);
    }

    public virtual void BeginExportIds(Guid syncId, string filename)
    {
      this.MakeServiceCall(SyncAction.BeginExportIds, syncId, filename);
    }

    public virtual MemberTreeAttributes[] ListMemberTrees()
    {
      return (MemberTreeAttributes[])this.MakeServiceCall(SyncAction.ListMemberTrees);
    }

    [System.Diagnostics.DebuggerStepThrough]
    public virtual int GetUpdateInterval()
    {
      try
      {
        return (int)this.MakeServiceCall(SyncAction.UpdateInterval);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    public bool AuthorizeSync(SyncOperation operation)
    {
      // The service result is not used. This returns true whenever no exception came back,
      // including when MakeServiceCall skipped the call because no user was logged in.
      this.MakeServiceCall(SyncAction.AuthorizeSync, operation);
      return true;
    }

    /// <summary>
    /// Initialize the service object.
    /// </summary>
    /// 
    private void InitializeService()
    {
      // Releases any existing channel first, so calling this again never leaves an earlier channel
      // open.
      this.UninitializeService();

      this.syncService = ServiceFactory.CreateSyncService(Timeout);
    }

    /// <summary>
    /// Uninitialize the service object.
    /// </summary>
    /// 
    private void UninitializeService()
    {
      if (this.syncService != null)
      {
        // Close throws on a faulted WCF channel, so a faulted channel is aborted instead.
        if (this.syncService.State == CommunicationState.Faulted)
        {
          this.syncService.Abort();
        }
        else
        {
          this.syncService.Close();
        }
        // Clearing the field makes a repeated call a no-op.
        this.syncService = null;
      }
    }

    /// <summary>
    /// Prepare the service object for a service call.  This
    ///            will start by aborting the object if it is in the wrong state.
    /// </summary>
    /// 
    private void PrepareServiceCall()
    {
      // Only a faulted channel is replaced. InitializeService calls UninitializeService again,
      // which then finds null and does nothing.
      if (this.syncService.State == CommunicationState.Faulted)
      {
        this.UninitializeService();
        this.InitializeService();
      }
    }

    /// <summary>
    /// Make the service call and handle the exceptions.
    /// </summary>
    /// 
    /// <param name="action">The action to perform.</param>
    /// <param name="arguments">The arguments for the action.</param>
    /// 
    /// <returns>The result if there is any.</returns>
    /// 
    private object MakeServiceCall(SyncAction action, params object[] arguments)
    {
      // Every action except GetSyncAttributes and CheckSyncStatus is logged before it is sent,
      // with a null exception; those two write entries only when they fail.
      if (action != SyncAction.GetSyncAttributes && action != SyncAction.CheckSyncStatus)
      {
        LogServiceCallException(null, action, arguments);
      }
      object result = null;

      try
      {
        // Credentials are set up on every call, before the login check.
        FTMSecurity.EstablishCredentials(false, false);

        if (!FTMSecurity.IsLoggedIn)
        {
          // Without a login nothing is sent and the result is null, whatever the action.
          return null;
        }

        // This runs inside the try, so an exception while rebuilding the channel is also logged
        // and rethrown.
        this.PrepareServiceCall();

        // Each case unboxes arguments[i] to the exact type the wrapper passed. For example,
        // RemoveSync(id, 7) boxes 7 as long, and a boxed int in that slot would throw
        // InvalidCastException. Void service calls leave result null. Every SyncAction member has
        // a case, so no action falls through to a null result.
        switch (action)
        {
          case SyncAction.GetUploadAuthorization:
            result = this.syncService.GetUploadAuthorization();
            break;

          case SyncAction.FinalizeSyncImport:
            result = this.syncService.FinalizeSyncImport((string)arguments[0], (string)arguments[1],
                                                         (string)arguments[2], (string)arguments[3],
                                                         (int)arguments[4], (bool)arguments[5]);
            break;

          case SyncAction.CheckSyncStatus:
            result = this.syncService.CheckSyncStatus((Guid)arguments[0]);
            break;

          case SyncAction.BeginIncrementalSync:
            result = this.syncService.BeginIncrementalSync((Guid)arguments[0], (string)arguments[1]);
            break;

          case SyncAction.BeginFullIncrementalSync:
            result = this.syncService.BeginFullIncrementalSync((Guid)arguments[0], (string)arguments[1]);
            break;

          case SyncAction.EndIncrementalSync:
            result = this.syncService.EndIncrementalSync((Guid)arguments[0]);
            break;

          case SyncAction.EndSyncImport:
            result = this.syncService.EndSyncImport((Guid)arguments[0]);
            break;

          case SyncAction.FinalizeIncrementalValidate:
            this.syncService.FinalizeIncrementalValidate((string)arguments[0], (Guid)arguments[1]);
            break;

          case SyncAction.FinalizeIncrementalSync:
            this.syncService.FinalizeIncrementalSync((string)arguments[0], (string)arguments[1], (Guid)arguments[2], (Guid)arguments[3]);
            break;

          case SyncAction.GetDownloadUrl:
            result = this.syncService.GetDownloadUrl((Guid)arguments[0]);
            break;

          case SyncAction.GetTreeAttributes:
            result = this.syncService.GetTreeAttributes((long)arguments[0]);
            break;

          case SyncAction.GetSyncAttributes:
            result = this.syncService.GetSyncAttributes((long)arguments[0]);
            break;

          case SyncAction.AbortSync:
            this.syncService.AbortSync((Guid)arguments[0]);
            break;

          case SyncAction.ListMemberTrees:
            result = this.syncService.ListMemberTrees();
            break;

          case SyncAction.BeginSyncExport:
            result = this.syncService.BeginSyncExport((long)arguments[0], (string)arguments[1]);
            break;

          case SyncAction.EndSyncExport:
            this.syncService.EndSyncExport((Guid)arguments[0]);
            break;

          case SyncAction.RemoveSync:
            this.syncService.RemoveSync((Guid)arguments[0], (long)arguments[1]);
            break;

          case SyncAction.RemoveTree:
            this.syncService.RemoveTree((long)arguments[0]);
            break;

          case SyncAction.FinalizeMediaSync:
            // The FinalizeMediaSync action maps to the service's FinalizeMediaSyncUpload.
            result = this.syncService.FinalizeMediaSyncUpload((string)arguments[0], (string)arguments[1], (long)arguments[2]);
            break;

          case SyncAction.EndMediaSync:
            this.syncService.EndMediaSync((Guid)arguments[0]);
            break;

          case SyncAction.UpdateInterval:
            result = this.syncService.UpdateInterval();
            break;

          case SyncAction.AuthorizeSync:
            this.syncService.AuthorizeSync((SyncOperation)arguments[0]);
            break;

          case SyncAction.ResetSync:
            result = this.syncService.ResetSync((long)arguments[0], (DateTime)arguments[1]);
            break;

          case SyncAction.BeginExportIds:
            this.syncService.BeginExportIds((Guid)arguments[0], (string)arguments[1]);
            break;

          case SyncAction.CancelSync:
            this.syncService.CancelSync((Guid)arguments[0]);
            break;
        }
      }
      catch (Exception ex)
      {
        LogServiceCallException(ex, action, arguments);
        // throw; keeps the original stack trace after the failure has been logged with its action
        // and arguments.
        throw;
      }

      return result;
    }

    private void LogServiceCallException(Exception ex, SyncAction action, object[] arguments)
    {
      try
      {
        // Arguments are joined with ", " and each null is shown as <null>. For example,
        // RemoveSync(id, 7) logs "Arguments: " followed by the Guid text, ", " and 7.
        StringBuilder buffer = new StringBuilder();

        if (arguments != null)
        {
          for (int i = 0; i < arguments.Length; ++i)
          {
            if (i > 0)
            {
              buffer.Append(", ");
            }
            if (arguments[i] != null)
            {
              buffer.Append(arguments[i].ToString());
            }
            else
            {
              buffer.Append("<null>");
            }
          }
        }

        // Enum.GetName yields the member name, such as RemoveSync. ex is null for the pre-call
        // entries.
        string functionSignature = string.Format("SyncService.MakeServiceCall(). SyncAction: {0}; Arguments: {1}", Enum.GetName(typeof(SyncAction), action), buffer.ToString());
        SyncLog.AddLogEntry(ex, functionSignature);
      }
      catch (Exception)
      {
        // Reached if building or writing the entry throws, for example from an argument's
        // ToString. The entry is then written again with ??? in place of the arguments.
        string functionSignature = string.Format("SyncService.MakeServiceCall(). SyncAction: {0}; Arguments: ???", Enum.GetName(typeof(SyncAction), action));
        SyncLog.AddLogEntry(ex, functionSignature);
      }
    }

    /// <summary>
    /// For Big Red Switch
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private static bool DoesSyncInfoFileExist(Uri uri)
    {
      // Any failure, including a timeout or an HTTP error status that makes GetResponse throw,
      // leaves this false.
      bool exists = false;

      // Only the URL for the current version of the product is checked.
      try
      {
        using (WebResponse response = CreateTreeSyncBigRedSwitchRequest(uri, WebRequestMethods.Http.Head).GetResponse())
        {
          // ContentLength is -1 when the server sends no length, so an empty file or one of
          // unknown size counts as missing.
          exists = response.ContentLength > 0;
        }
      }
      catch
      { }

      return exists;
    }

    private static HttpWebRequest CreateTreeSyncBigRedSwitchRequest(Uri uri, string method)
    {
      // HttpWebRequest treats Timeout as milliseconds. The request uses the system proxy, and the
      // result of the header extensions is what gets returned.
      HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
      request.Method = method;
      request.Timeout = Properties.Settings.Default.RemoteFileExistsTimeout;
      request.Proxy = WebRequest.GetSystemWebProxy();
      return request.AddAcceptLanguageHeader().AddUserAgentHeader();
    }

    public bool IsSyncAvailable
    {
      get
      {
        try
        {
          var ver = new Version(System.Windows.Forms.Application.ProductVersion);
          Uri uri = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current.GetFamilyTreeMakerSyncInfoURL(ver.Major.ToString(), ver.Minor.ToString());

          // These defaults apply when the file is missing or a value can't be read: download and
          // sync are allowed and the message is empty.
          var intCanDownload = true;
          var intCanSync = true;
          var noAvalibleMessage = string.Empty;
          // A HEAD request comes first, and the GET runs only if that reported content. Both
          // requests share the same timeout, proxy and headers.
          if (DoesSyncInfoFileExist(uri))
          {
            // GET
            using (HttpWebResponse response = (HttpWebResponse)CreateTreeSyncBigRedSwitchRequest(uri, WebRequestMethods.Http.Get).GetResponse())
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
              // Read
              string xmlContent = sr.ReadToEnd();
              XmlDocument xmlDoc = new XmlDocument();
              xmlDoc.LoadXml(xmlContent);

              // Citation media download
              try
              {
                // Each element is read in its own try. A missing attribute makes Attributes[...]
                // return null, and the exception from .Value keeps that block's default without
                // affecting the other block.
                XmlNodeList xmlNode = xmlDoc.GetElementsByTagName("SyncCanDownloadVeldaniaCitationMedia");
                if (0 < xmlNode.Count)
                {
                  if (0 < xmlNode[0].Attributes.Count)
                  {
                    // bool.TryParse writes false when parsing fails, so a value such as "yes"
                    // turns download off. Only "true" or "false", in any letter case, parse.
                    bool.TryParse(xmlNode[0].Attributes["canDownload"].Value, out intCanDownload);
                  }
                }
              }
              catch (Exception)
              {
              }

              // Syncronizton avalible
              try
              {
                XmlNodeList xmlNode = xmlDoc.GetElementsByTagName("SyncAvailable");
                if (0 < xmlNode.Count)
                {
                  if (0 < xmlNode[0].Attributes.Count)
                  {
                    // If canSync is absent while another attribute exists, the exception skips the
                    // message and it stays empty. For example, <SyncAvailable
                    // canSync="false">Down</SyncAvailable> returns false with the message "Down".
                    bool.TryParse(xmlNode[0].Attributes["canSync"].Value, out intCanSync);
                    noAvalibleMessage = xmlNode[0].InnerText;
                  }
                }
              }
              catch (Exception)
              {
              }
            }
          }

          // These shared settings are written on every run that gets this far, including when the
          // file was not found, so they overwrite earlier values.
          FTM.Shared.Settings.Default.SyncCanDownloadVeldaniaCitationMedia = intCanDownload;
          FTM.Shared.Settings.Default.SyncNotAvailableMessage = noAvalibleMessage;

          return intCanSync;
        }
        catch
        {
          // Any other failure, such as an unparsable product version, a failed GET or malformed
          // XML, reports sync as available and leaves the settings unchanged.
          return true;
        }
      }
    }


    /// <summary>
    /// The service actions.
    /// </summary>
    /// 
    private enum SyncAction
    {
      /// <summary>
      /// The enum is private, so its values are used only in this class's switch; its names appear
      /// in log entries through Enum.GetName.
      /// </summary>
      FinalizeSyncImport,
      CheckSyncStatus,
      EndIncrementalSync,
      EndSyncImport,
      GetTreeAttributes,
      BeginIncrementalSync,
      BeginFullIncrementalSync,
      GetDownloadUrl,
      GetUploadAuthorization,
      FinalizeIncrementalSync,
      AbortSync,
      ListMemberTrees,
      BeginSyncExport,
      EndSyncExport,
      RemoveSync,
      RemoveTree,
      FinalizeMediaSync,
      EndMediaSync,
      UpdateInterval,
      AuthorizeSync,
      GetSyncAttributes,
      FinalizeIncrementalValidate,
      ResetSync,
      BeginExportIds,
      CancelSync
    }

    /// <summary>
    /// The private member variables.
    /// </summary>
    /// 
    private IMultiSyncService syncService;

    public virtual void CancelSync(Guid syncId)
    {
      // Goes through the same logged, login-gated channel as the other WCF actions.
      this.MakeServiceCall(SyncAction.CancelSync, syncId);
    }

    /// <summary>
    /// The WCF service has no calls for the tree list pages and the titles of a tree's people,
    /// citations, sources, repositories and media: like UnlinkTrees, they go through the tree web
    /// API's proxy, which keeps the list's paging state.
    /// </summary>
    private readonly SyncServiceAPI3Proxy api3Proxy = new SyncServiceAPI3Proxy();

    public IDictionary<string, string> GetTreePeopleNames(long treeId, IEnumerable<string> amtIds)
    {
      // These calls use the api3Proxy instance instead of the WCF channel, so MakeServiceCall's
      // logging, login check and fault recovery don't apply to them.
      return this.api3Proxy.GetTreePeopleNames(treeId, amtIds);
    }

    public IDictionary<string, (string title, string trans)> GetCitationsTitles(long treeId, IEnumerable<string> citationsList)
    {
      return this.api3Proxy.GetCitationsTitles(treeId, citationsList);
    }

    public IDictionary<string, string> GetSourcesTitles(long treeId, IEnumerable<string> sourcesList)
    {
      return this.api3Proxy.GetSourcesTitles(treeId, sourcesList);
    }

    public IDictionary<string, string> GetRepositoriesTitles(long treeId, IEnumerable<string> repositoriesList)
    {
      return this.api3Proxy.GetRepositoriesTitles(treeId, repositoriesList);
    }

    public IDictionary<string, string> GetMediasTitles(long treeId, IEnumerable<string> artifactList)
    {
      return this.api3Proxy.GetMediasTitles(treeId, artifactList);
    }

    public MemberTreeAttributes[] ListMemberTreesFullData(Action<List<MemberTreeAttributes>> addTreesPortion)
    {
      return this.api3Proxy.ListMemberTreesFullData(addTreesPortion);
    }

    public void StartGetCommonTreeInfoForTreeList(int countElements)
    {
      // StartGetCommonTreeInfoForTreeList, the GetCommonTreeInfo calls and
      // IsLastCommonTreeInfoForTreeList all reach the one api3Proxy owned by this object, so state
      // kept between them lasts as long as this proxy.
      this.api3Proxy.StartGetCommonTreeInfoForTreeList(countElements);
    }

    public List<MemberTreeAttributes> GetCommonTreeInfoForTreeList()
    {
      return this.api3Proxy.GetCommonTreeInfoForTreeList();
    }

    public List<MemberTreeAttributes> GetCommonTreeInfoForSharedTreeList()
    {
      return this.api3Proxy.GetCommonTreeInfoForSharedTreeList();
    }

    public bool IsLastCommonTreeInfoForTreeList()
    {
      return this.api3Proxy.IsLastCommonTreeInfoForTreeList();
    }

    public void UpdateTreeInfoForTreeListByTreeInfo(ref MemberTreeAttributes resultTree, Action<MemberTreeAttributes> updateTreeInfo)
    {
      // resultTree is passed by ref, so api3Proxy can replace the caller's variable as well as
      // call updateTreeInfo.
      this.api3Proxy.UpdateTreeInfoForTreeListByTreeInfo(ref resultTree, updateTreeInfo);
    }

    public void UpdateTreeInfoWithInviteesAndRootGid(ref MemberTreeAttributes resultTree, Action<MemberTreeAttributes> updateTreeInfo)
    {
      this.api3Proxy.UpdateTreeInfoWithInviteesAndRootGid(ref resultTree, updateTreeInfo);
    }
  }
}
