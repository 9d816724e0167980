/*
 * Downloads the changes made to an online tree since the last sync and turns them into a project
 * change set that later sync stages apply. BeginDownload settles the sync id and opens an
 * incremental sync record. DownloadChanges runs the API3 service-provider request, with progress
 * handlers attached only for that call. It then checks for errors and for changes made to the tree
 * during the download, and reads the response into projectData. Along the way it fills the
 * online-id sets and new-item maps that ProcessDeletedItemsNew and ProcessCropRects read
 * afterwards, so those steps must run after the read. EndDownload writes projectData to an XML
 * file in the shared temp directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using FTM.Services;
using WebServiceProxies.API3.Exception;
using BRATAVO = global::Sync.BRATAVO;

namespace FTM.Sync.Manager
{
  /// <summary>
  /// Incremental variant of ProjectDownload; it overrides BeginDownload, DownloadChanges,
  /// TransformData and EndDownload, and keeps its working state in the fields below between those
  /// calls.
  /// </summary>
  internal class IncrementalDownload : ProjectDownload
  {
    /// <summary>
    /// Tree supplied by the caller; BeginDownload uses it only to look up this machine's sync
    /// record, and a null value skips that lookup.
    /// </summary>
    MemberTreeAttributes _treeInfo;
    /// <summary>
    /// AmtIds of facts in the online response; a local fact whose AmtId is in neither this set nor
    /// _newFacts is emitted as a Delete.
    /// </summary>
    readonly HashSet<string> onlineFacts = new HashSet<string>();
    /// <summary>
    /// AmtIds of relationships in the online response; a local relationship absent from here and
    /// from _newRelations is emitted as a Delete unless its target is a deleted person.
    /// </summary>
    readonly HashSet<string> onlineRelations = new HashSet<string>();
    /// <summary>
    /// AmtIds of citation references in the online response; local references of a changed person's
    /// citations that are missing here become Delete entries.
    /// </summary>
    readonly HashSet<string> onlineCitationReferences = new HashSet<string>();
    /// <summary>
    /// Crop keys in the online response, compared against keys built as person AmtId, underscore,
    /// media AmtId; a locally tagged crop whose key is missing here is queued for deletion.
    /// </summary>
    readonly HashSet<string> onlineCrops = new HashSet<string>();
    /// <summary>
    /// Denominator for the "x of y" progress texts, set by OnChangeMaxStepsCount or
    /// OnPeopleChangesLoaded.
    /// </summary>
    int currentTotalCount;
    /// <summary>
    /// Last running person count reported by OnPersonsDownload, reused as the "already downloaded"
    /// figure when the people total arrives.
    /// </summary>
    int _alreadyDownloadedCount;
    /// <summary>
    /// Facts the reader marked as new, keyed by AmtId; if a local fact already has that AmtId, the
    /// entry's Operation is switched to Modify.
    /// </summary>
    readonly Dictionary<string, Fact> _newFacts = new Dictionary<string, Fact>();
    /// <summary>
    /// Relationships the reader marked as new, keyed by AmtId; handled like _newFacts for
    /// relationships.
    /// </summary>
    readonly Dictionary<string, Relationship> _newRelations = new Dictionary<string, Relationship>();
    /// <summary>
    /// Set once a non-zero people total is known; it switches OnPersonsDownload from the indefinite
    /// text to the "x of y" text.
    /// </summary>
    bool _peopleChangesLoaded = false;
    /// <summary>
    /// Handed to IncrementalRecover when recovery runs after a successful download.
    /// </summary>
    TaldaTor.Shared.Interfaces.IDataService _dataService;

    /// <summary>
    /// Ссылки на медиа в BRATAVO могут быть одинаковые, поэтому вынес список, чтобы их учитывать
    /// </summary>
    List<string> _mediasAmtIds = null;
    /// <summary>
    /// Person AmtIds handed to the provider for a deletion check; a non-empty set makes
    /// DownloadChanges request data even when the tree's modification time has not advanced.
    /// </summary>
    HashSet<string> _personsAmtIdsToCheckForDelete = null;

    /// <summary>
    /// Assigned at the start of DownloadChanges and set to null once its results have been read, so
    /// a cancel arriving after that point has nothing to cancel.
    /// </summary>
    WebServiceProxies.API3.ServiceProvider.DownloadChangesTreeServiceProvider _serviceProviderAPI3;

    /// <summary>
    /// Only stores its arguments and marks the task type; no service call is made until
    /// BeginDownload and DownloadChanges run.
    /// </summary>
    internal IncrementalDownload(MemberTreeAttributes treeInfo, string ftmTreeName = null, TaldaTor.Shared.Interfaces.IDataService dataService = null, List<string> amtIds = null, HashSet<string> amtPersonIds = null)
    {
      _treeInfo = treeInfo;
      ProjectName = ftmTreeName;
      _dataService = dataService;
      syncState.TaskType = SyncType.IncrementalDownload;
      _mediasAmtIds = amtIds;
      _personsAmtIdsToCheckForDelete = amtPersonIds;
    }

    /// <summary>
    /// Prefers the sync id from this machine's record for the tree when it exists and differs from
    /// the current one. Guid.Empty means no record and leaves syncState.SyncId unchanged. It then
    /// opens either a full or a plain incremental sync, depending on the setting, and stores the
    /// returned FileId before raising the started event.
    /// </summary>
    protected override void BeginDownload()
    {
      Guid syncId = syncState.SyncId;
      if (_treeInfo != null)
      {
        var syncAttributes = syncManager.GetSyncRecordForMachine(_treeInfo);
        var onlineId = syncAttributes == null ? Guid.Empty : syncAttributes.SyncId;
        if (onlineId != syncId && onlineId != Guid.Empty)
        {
          syncId = onlineId;
          syncState.SyncId = syncId;
        }
      }

      downloadState = DownloadState.Begin;
      if (Settings.Default.SyncDoFullIncrementalSync)
      {
        syncState.FileId = syncManager.BeginFullIncrementalSync(syncId, ProjectName);
      }
      else
      {
        syncState.FileId = syncManager.BeginIncrementalSync(syncId, ProjectName);
      }

      syncState.SyncStart = DateTime.Now;
      syncManager.OnSyncStarted(syncState);
    }

    /// <summary>
    /// Returns true when either timestamp is missing or not after 1970-01-01, so an unknown state
    /// always forces a download. Otherwise it compares both times cut to whole seconds. For
    /// example, a stored time of 10.7 s against an online time of 10.2 s within the same minute
    /// gives false, while an online time of 11.1 s gives true.
    /// </summary>
    bool TreeHasOnlineChanges(FtmSyncState currentState, MemberTreeAttributes lastTreeAttributes)
    {
      //Проверяем информацию о модификации дерева.

      var trimLine = new DateTime(1970, 1, 1);
      if (currentState == null || currentState.TreeModified <= trimLine ||
          lastTreeAttributes == null || lastTreeAttributes.DateModified <= trimLine)
      {
        return true;
      }

      if (GetTrimSecondsTicks(lastTreeAttributes.DateModified) > GetTrimSecondsTicks(currentState.TreeModified))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Collects the distinct person AmtIds tagged on one media item in the local sync media-tag
    /// table; a null or empty media id yields an empty set without a query.
    /// </summary>
    HashSet<string> GetAssosiatedWithMediaPersons(string amtMediaID)
    {
      HashSet<string> result = new HashSet<string>();
      if (!string.IsNullOrEmpty(amtMediaID))
      {
        foreach (FTM.Data.DF.Sync.DataObjects.MediaTag tag in syncManager.Provider.SyncMediaTagProvider.GetMediaTagsByMediaAmtId(amtMediaID))
        {
          if (!result.Contains(tag.PersonAmtId))
          {
            result.Add(tag.PersonAmtId);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Does nothing unless the tree id is positive and either the online tree changed or persons
    /// must be checked for deletion; in that case projectData is left as it was.
    /// </summary>
    protected override void DownloadChanges()
    {
      bool hasChanges = TreeHasOnlineChanges(this.syncState, this.syncManager.LastTreeAttributes);
      // A null set compares as false here, so a missing list means no deletion check.
      bool hasDeletedPersons = this._personsAmtIdsToCheckForDelete?.Any() == true;

      if (syncState.TreeId > 0 && (hasChanges || hasDeletedPersons))
      {
        // Attributes read before the request are the baseline for detecting a change made during
        // the download; a null result is only logged, and both later comparisons then treat the
        // tree as changed or skip the check.
        MemberTreeAttributes attributesBeforeGetData = syncManager.GetTreeAttributes(syncState.TreeId, true);

        if (attributesBeforeGetData == null)
        {
          SyncLog.AddLogEntry("Can't get Tree Attributes before Update by tree " + syncState.TreeId);
        }

        downloadState = DownloadState.Process;
        syncManager.OnDownloadStarting(syncState);
        // Subscribed only for the duration of the request so that a user cancel reaches the
        // provider; it is removed in the finally block below.
        syncManager.SyncCanceled += this.SyncManager_SyncCanceled;
        this._serviceProviderAPI3 = new WebServiceProxies.API3.ServiceProvider.DownloadChangesTreeServiceProvider(this.syncState.TreeId, this.syncState?.TreeModified);
        // Passes the caller's media and person id lists through so the provider can include them
        // in its request.
        this._serviceProviderAPI3.AmtOfMediasToDownloadInfo = this._mediasAmtIds;
        this._serviceProviderAPI3.AmtOfPersonNeedToCheckForDelete = this._personsAmtIdsToCheckForDelete;
        global::Sync.BRATAVO.JSON.API3DownloadTreeResponse downloadTreeResponsAP3 = null;
        try
        {
          // Handlers are attached just before SendRequest and detached in finally with freshly
          // built delegates; removal works because delegates to the same method and target compare
          // equal.
          this._serviceProviderAPI3.OnWaitingFenberaResponse += new Action(this.OnWaitingFenberaResponse);
          this._serviceProviderAPI3.OnPeopleChangesLoaded += new Action<int>(this.OnPeopleChangesLoaded);
          this._serviceProviderAPI3.OnChangeMaxStepsCount += new Action<int>(this.OnChangeMaxStepsCount);
          this._serviceProviderAPI3.OnPersonsDonwload += new Action<int>(this.OnPersonsDownload);
          this._serviceProviderAPI3.OnCitationsDownload += new Action<int>(this.OnCitationsDownload);
          this._serviceProviderAPI3.OnSourcesDownload += new Action<int>(this.OnSourcesDownload);
          this._serviceProviderAPI3.OnRepositoriesDownload += new Action<int>(this.OnRepositoriesDownload);
          this._serviceProviderAPI3.OnMediaDownload += new Action<int>(this.OnMediaDownload);
          this._serviceProviderAPI3.OnIndefiniteProcessStarted += new Action<string>(this.OnIndefiniteProcessStarted);
          // Lets the provider ask which persons are tagged on a media item, answered from the
          // local sync tables.
          this._serviceProviderAPI3.GetAssosiatedWithMediaPersons = (x) =>
          {
            return GetAssosiatedWithMediaPersons(x);
          };

          // The callback reports whether the online tree changed after the request began. If the
          // attributes could not be read before the request or cannot be read now, the tree counts
          // as changed.
          downloadTreeResponsAP3 = this._serviceProviderAPI3.SendRequest(hasChanges, () =>
          {
            MemberTreeAttributes attributesAfterGetData = this.syncManager.GetTreeAttributes(this.syncState.TreeId, true);

            return attributesBeforeGetData == null || attributesAfterGetData?.DateModified.Ticks != attributesBeforeGetData.DateModified.Ticks;
          });
        }
        finally
        {
          // Runs even when SendRequest throws, so this object's handlers do not stay attached to
          // the provider.
          if (this._serviceProviderAPI3 != null)
          {
            this._serviceProviderAPI3.OnWaitingFenberaResponse -= new Action(this.OnWaitingFenberaResponse);
            this._serviceProviderAPI3.OnPeopleChangesLoaded -= new Action<int>(this.OnPeopleChangesLoaded);
            this._serviceProviderAPI3.OnChangeMaxStepsCount -= new Action<int>(this.OnChangeMaxStepsCount);
            this._serviceProviderAPI3.OnPersonsDonwload -= new Action<int>(this.OnPersonsDownload);
            this._serviceProviderAPI3.OnCitationsDownload -= new Action<int>(this.OnCitationsDownload);
            this._serviceProviderAPI3.OnSourcesDownload -= new Action<int>(this.OnSourcesDownload);
            this._serviceProviderAPI3.OnRepositoriesDownload -= new Action<int>(this.OnRepositoriesDownload);
            this._serviceProviderAPI3.OnMediaDownload -= new Action<int>(this.OnMediaDownload);
            this._serviceProviderAPI3.OnIndefiniteProcessStarted -= new Action<string>(this.OnIndefiniteProcessStarted);
            this._serviceProviderAPI3.GetAssosiatedWithMediaPersons = null;
          }
          syncManager.SyncCanceled -= this.SyncManager_SyncCanceled;
        }

        // With no tree change, the request was made only for the person deletion check; if the
        // response lists no deleted persons, there is nothing to apply.
        if (!hasChanges && !(downloadTreeResponsAP3.DeletedPersonsIDs?.Any() ?? false))
        {
          return;
        }

        // A missing sync manager counts as aborted; the method returns without building
        // projectData.
        if (this.syncManager?.IncrementalSyncHasBeenAbortedOrCancelled ?? true)
        {
          return;
        }

        // A REST failure is rethrown as is, or taken as the first REST exception inside an
        // AggregateException, so callers can tell service failures apart; any other error becomes
        // a generic retry message. A missing provider also counts as an error.
        if (this._serviceProviderAPI3?.HasErrors ?? true)
        {
          var downloadException = this._serviceProviderAPI3?.DownloadException;
          if (downloadException is RestServiceProviderException)
          {
            throw downloadException;
          }

          var aggregateException = downloadException as AggregateException;
          if (aggregateException?.InnerExceptions?.OfType<RestServiceProviderException>().Any() == true)
          {
            throw aggregateException.InnerExceptions.OfType<RestServiceProviderException>().First();
          }

          throw new ApplicationException("Download changes with errors. Please retry again");
        }

        // Per-item link failures reported by the provider are read here, before the provider
        // reference is cleared; their keys drive RemoveFromSyncBase and the reader's failed-item
        // handling.
        Dictionary<BRATAVO.Model.Gid, List<BRATAVO.Model.Gid>> downloadedWithErrorsCitations = this._serviceProviderAPI3.FailedCitationsLinks;
        Dictionary<BRATAVO.Model.Gid, List<Tuple<BRATAVO.Model.Gid, BRATAVO.Model.Gid>>> downloadedWithErrorsSources = this._serviceProviderAPI3.FailedSourcesLinks;
        Dictionary<BRATAVO.Model.Gid, List<BRATAVO.Model.Gid>> downloadedWithErrorsRepo = this._serviceProviderAPI3.FailedRepositoryLinks;

        // The post-download attributes are read once more after a null result; if both reads fail,
        // the comparison below is skipped.
        MemberTreeAttributes memberTreeAttributesAfterDownload = syncManager.GetTreeAttributes(syncState.TreeId, true);

        if (memberTreeAttributesAfterDownload == null)
        {
          SyncLog.AddLogEntry("Can't get Tree Attributes after Update by tree " + syncState.TreeId);
          memberTreeAttributesAfterDownload = syncManager.GetTreeAttributes(syncState.TreeId, true);
        }

        // Differing modification ticks mean someone edited the tree mid-download; the error
        // handler is told to retry without sending a report, and the half-consistent data is
        // discarded by throwing.
        if (attributesBeforeGetData != null && memberTreeAttributesAfterDownload != null)
        {
          if (attributesBeforeGetData.DateModified.Ticks != memberTreeAttributesAfterDownload.DateModified.Ticks) //Tree was modified while updating
          {
            if (this.syncManager.SyncErrorHandler != null)
            {
              this.syncManager.SyncErrorHandler.ShouldSendErrorReport = false;
              this.syncManager.SyncErrorHandler.ShouldRetrySync = true;
            }
            throw new ApplicationException("Tree have been modified while getting info. Please retry again");
          }
        }

        this._serviceProviderAPI3 = null;

        // Recovery works on the raw response; its result is stored on the sync manager as
        // InstumentalDeleteMaps for later stages.
        var downloadIncrementalRecover = new IncrementalRecover(this.syncManager, _dataService);

        this.syncManager.InstumentalDeleteMaps = downloadIncrementalRecover.Recovering(downloadTreeResponsAP3);

        var downloadAP3 = ProvideDataCreator.Create(downloadTreeResponsAP3);

        // These collections are cleared before the read so that data from an earlier run cannot
        // leak into the comparison.
        this.onlineFacts.Clear();
        this.onlineRelations.Clear();
        this.onlineCrops.Clear();
        this._newFacts.Clear();
        this._newRelations.Clear();


        this.downloadState = DownloadState.Download;

        // The reader is given the failed items to handle, the last sync time in ticks, and a
        // lookup that returns the stored width and height of a media item by AmtId, or null when
        // the item is unknown locally.
        var reader = new AP3TreesDataReader(this.syncState.TreeId, SchemaType.API3);
        reader.SetFailedItems(downloadedWithErrorsCitations, downloadedWithErrorsSources, downloadedWithErrorsRepo);
        reader.SetLastUpdateDateTime(this.syncState.TreeModified.Ticks);
        reader.SetGetMediaWidthHeightByAmtID((mediasAmtId) =>
        {
          Artifact mediaArtifact = this.syncManager.GetArtifactByAmtId(mediasAmtId);
          if (mediaArtifact != null)
          {
            return new Tuple<long?, long?>(mediaArtifact.AmtWidth, mediaArtifact.AmtHeight);
          }
          return null;
        });

        // Builds the project change set from the response; FromAmt marks it as coming from the
        // online side.
        this.projectData = reader.ReadProject(downloadAP3);
        this.projectData.FromAmt = true;

        // Picks the first modification date available: after the download, before it, the last
        // known tree attributes, and finally the sync attributes.
        DateTime? tempDateTime = memberTreeAttributesAfterDownload?.DateModified ?? attributesBeforeGetData?.DateModified ?? syncManager.LastTreeAttributes?.DateModified ?? syncManager.GetSyncAttributes(this.syncState.TreeId, true)?.DateModified;


        // Without any modification date, the project cannot be stamped; a retry is requested
        // without an error report, and the exception is wrapped as a REST failure so it is handled
        // like a service outage.
        if (tempDateTime == null)
        {
          SyncLog.AddLogEntry("IncrementalDownload.DownloadChanges : Can't get Last Tree modification Date");

          if (this.syncManager.SyncErrorHandler != null)
          {
            this.syncManager.SyncErrorHandler.ShouldSendErrorReport = false;
            this.syncManager.SyncErrorHandler.ShouldRetrySync = true;
          }

          throw new RestServiceProviderException(new ApplicationException("Tree have been unavailable while getting info. Please retry again"));

        }

        this.projectData.ProjectModificationDate = (DateTime)tempDateTime;
        this.projectData.Statistics = new FTM.Sync.Data.Statistics();
        this.projectData.Statistics.NumPeopleInTree = downloadTreeResponsAP3.TotalPersonsCount;

        // Switches progress to a 0–100 bar for the analysis phase; the total of people set here is
        // set again in ProcessDeletedItemsNew after deleted persons have been added.
        this.syncManager.OnCurrentProgressIsBlock(GlobalStrings.AnalyzingOnlineChanges, 100);
        this._currentChangePercent = 0;
        this._totalChangeAnalizeItems = this.projectData.People.Count;
        this.syncManager.OnCurrentProgressIsMargee(GlobalStrings.AnalyzingOnlineChanges);

        // Copies the reader's id sets and new-item maps into the fields that
        // ProcessDeletedItemsNew compares local sync rows against; they must be filled before the
        // calls below.
        this.onlineCitationReferences.Clear();
        this.onlineCitationReferences.UnionWith(reader.GetonlineCitationReferences());

        this.onlineFacts.Clear();
        this.onlineFacts.UnionWith(reader.GetonlineFacts());

        this._newFacts.Clear();

        // Dictionary.Add requires each key from the reader to be unique, because the map was just
        // emptied.
        reader.Get_newFacts().ToList().ForEach(x => { this._newFacts.Add(x.Key, x.Value); });

        this.onlineRelations.Clear();
        this.onlineRelations.UnionWith(reader.GetonlineRelations());
        this._newRelations.Clear();
        reader.Get_newRelations().ToList().ForEach(x => { this._newRelations.Add(x.Key, x.Value); });

        this.onlineCrops.Clear();
        this.onlineCrops.UnionWith(reader.GetonlineCrops());

        // Order matters: failed items are removed from the sync base first, then the delete
        // entries are built (including crop deletes), and only then are crop operations
        // reconciled, which also marks affected people as modified.
        this.RemoveFromSyncBase(downloadedWithErrorsCitations, downloadedWithErrorsSources, downloadedWithErrorsRepo);
        this.ProcessDeletedItemsNew(downloadTreeResponsAP3);
        this.ProcessCropRects();

        // The new-item maps are only needed during the analysis above and are emptied so they do
        // not hold references afterwards.
        this._newFacts.Clear();
        this._newRelations.Clear();
      }
    }

    /// <summary>
    /// Only the dictionary keys are used. Each key is turned into an identifier, and the matching
    /// local citation, source or repository sync record is deleted. Every deletion has its own
    /// empty catch, so one failure does not stop the rest.
    /// </summary>
    void RemoveFromSyncBase(Dictionary<BRATAVO.Model.Gid, List<BRATAVO.Model.Gid>> failedCitaions,
                            Dictionary<BRATAVO.Model.Gid, List<Tuple<BRATAVO.Model.Gid, BRATAVO.Model.Gid>>> failedSources,
                            Dictionary<BRATAVO.Model.Gid, List<BRATAVO.Model.Gid>> failedRepos)
    {
      foreach (var citation in failedCitaions)
      {
        try
        {
          string citationIdentifier = BRATAVO.GidHelper.GetIdentifier(citation.Key);
          if (!string.IsNullOrEmpty(citationIdentifier))
          {
            syncManager.DeleteCitation(citationIdentifier);
          }

        }
        catch
        {
        }
      }
      foreach (var source in failedSources)
      {
        try
        {
          string sourceIdentifier = BRATAVO.GidHelper.GetIdentifier(source.Key);
          if (!string.IsNullOrEmpty(sourceIdentifier))
          {
            syncManager.DeleteSource(sourceIdentifier);
          }
        }
        catch
        {
        }
      }
      foreach (var repo in failedRepos)
      {
        try
        {
          string repoIdentifier = BRATAVO.GidHelper.GetIdentifier(repo.Key);
          if (!string.IsNullOrEmpty(repoIdentifier))
          {
            syncManager.DeleteRepository(repoIdentifier);
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Raised by the sync manager while the request is running; the null-conditional call covers a
    /// cancel arriving after the provider reference has been cleared.
    /// </summary>
    void SyncManager_SyncCanceled(object sender, EventArgs e)
    {
      this._serviceProviderAPI3?.Cancel();
    }

    /// <summary>
    /// Progress state for the analysis phase: the last percent reported and the number of people
    /// being analysed.
    /// </summary>
    int _currentChangePercent = 0;
    long _totalChangeAnalizeItems = 0;

    /// <summary>
    /// Turns an item index into a whole percent and reports it only when it rises. For example,
    /// with 250 people, item 3 gives 300/250 = 1 and is reported, while item 4 gives 400/250 = 1
    /// and is not. A zero total reports nothing.
    /// </summary>
    void ReportAnalyzeChanges(int currentItem)
    {
      if (this._totalChangeAnalizeItems > 0)
      {
        int current = (int)((currentItem * 100) / this._totalChangeAnalizeItems);
        if (current > _currentChangePercent)
        {
          this._currentChangePercent = current;
          this.syncManager.OnCurrentProgressChanged(GlobalStrings.AnalyzingOnlineChanges, this._currentChangePercent);
        }
      }
    }

    /// <summary>
    /// Total announced by the provider, used in the citation, source and repository progress texts.
    /// </summary>
    void OnChangeMaxStepsCount(int count)
    {
      this.currentTotalCount = count;
    }

    /// <summary>
    /// Blocks the provider's calling thread until the sync manager's 429 notification handler sets
    /// the event; the wait has no timeout, and any exception from the notification is swallowed so
    /// the download goes on.
    /// </summary>
    void OnWaitingFenberaResponse()
    {
      AutoResetEvent ret = new AutoResetEvent(false);
      try
      {
        this.syncManager.OnNotify429Error(GlobalStrings.Fenbera429Error, ret);
        ret.WaitOne();
      }
      catch
      {
      }
    }

    /// <summary>
    /// A zero total is ignored, so the indefinite text stays in use. Otherwise the total is stored
    /// and shown with the count downloaded so far. The word is plural only when the total exceeds
    /// 1, and the progress call gets -1 rather than a count.
    /// </summary>
    void OnPeopleChangesLoaded(int count)
    {
      if (count == 0)
      {
        return;
      }
      this.currentTotalCount = count;
      var itemText = count > 1 ? GlobalStrings.PeopleStringSmall : GlobalStrings.PersonStringSmall;
      string downloadingText = string.Format(GlobalStrings.DownloadPersonsFormatter,
                                             this._alreadyDownloadedCount,
                                             this.currentTotalCount,
                                             itemText);
      this._peopleChangesLoaded = true;
      this.syncManager.OnCurrentProgressChanged(downloadingText, -1);
    }

    /// <summary>
    /// The count is the running number of persons downloaded so far. For example, a count of 1 uses
    /// the singular word and 2 the plural. The "x of y" text is used only after a non-zero people
    /// total has arrived.
    /// </summary>
    void OnPersonsDownload(int count)
    {
      var itemText = count > 1 ? GlobalStrings.PeopleStringSmall : GlobalStrings.PersonStringSmall;
      this._alreadyDownloadedCount = count;
      string downloadingText = this._peopleChangesLoaded ?
                               string.Format(GlobalStrings.DownloadPersonsFormatter, count, this.currentTotalCount, itemText) :
                               string.Format(GlobalStrings.DownloadPeopleIndefiniteAmountFormatter, count, itemText);
      this.syncManager.OnCurrentProgressChanged(downloadingText, this._alreadyDownloadedCount);
    }

    /// <summary>
    /// Shows the citation count against the current total; the sources and repositories handlers
    /// below do the same with their own formats.
    /// </summary>
    void OnCitationsDownload(int count)
    {
      this.syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.DownloadCitationsFormatter, count, this.currentTotalCount), -1);
    }

    void OnSourcesDownload(int count)
    {
      this.syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.DownloadSourcesFormatter, count, this.currentTotalCount), -1);
    }

    void OnRepositoriesDownload(int count)
    {
      this.syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.DownloadRepositoriesFormatter, count, this.currentTotalCount), -1);
    }

    /// <summary>
    /// Media progress has no total, so the indefinite format gets only the count.
    /// </summary>
    void OnMediaDownload(int count)
    {
      this.syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.DownloadMediasIndefiniteFormatter, count), -1);
    }

    /// <summary>
    /// Switches the progress display to the indefinite mode with the provider's text.
    /// </summary>
    void OnIndefiniteProcessStarted(string progressText)
    {
      this.syncManager.OnCurrentProgressIsMargee(progressText);
    }

    /// <summary>
    /// A DateTime tick is 100 ns, so 10,000,000 ticks make one second and the integer division
    /// drops the fraction. For example, 123,456,789 ticks become 120,000,000.
    /// </summary>
    long GetTrimSecondsTicks(DateTime dateTime)
    {
      return (dateTime.Ticks / 10000000) * 10000000;
    }

    /// <summary>
    /// Each lookup is keyed by AmtId, so AmtIds must be unique and non-null within each list, as
    /// ToDictionary requires. Crops that are not deletes are resolved against the stored and
    /// downloaded media. A crop whose media exists only in the project becomes an Add. When the
    /// media exists in both places and is unchanged, the media's operation is cleared, and the crop
    /// becomes a Modify if the person was already tagged locally, otherwise an Add. Any crop left
    /// with an operation marks its person, if present in the project, as modified.
    /// </summary>
    void ProcessCropRects()
    {
      Dictionary<string, Artifact> persistentArtifacts = this.syncManager.GetArtifacts().ToDictionary(art => art.AmtId);
      Dictionary<string, Artifact> projectArtifacts = this.projectData.Artifacts.ToDictionary(art => art.AmtId);
      Dictionary<string, Person> projectPeople = projectData.People.ToDictionary(p => p.AmtId);
      foreach (CropRect crop in this.projectData.CropRects)
      {
        if (crop.Operation != OperationType.Delete)
        {
          Artifact mediaInPersistetnComparer;
          Artifact mediaInProjectComparer = null;

          bool hasMediaInPersistant = persistentArtifacts.TryGetValue(crop.AmtPreferredMediaId, out mediaInPersistetnComparer);
          bool hasMediaInProject = projectArtifacts.TryGetValue(crop.AmtPreferredMediaId, out mediaInProjectComparer);
          if (hasMediaInPersistant)
          {
            // Only a project media item that is not being deleted is compared; a local media item
            // with no live project match leaves the crop's operation as read.
            if (hasMediaInProject && mediaInProjectComparer.Operation != OperationType.Delete)
            {
              bool isTaggedPersonInPersistancy = syncManager.Provider.SyncMediaTagProvider
                                                              .GetMediaTagsByMediaAmtId(crop.AmtPreferredMediaId)
                                                              .Any(mt => mt.PersonAmtId == crop.AmtId);

              if (mediaInPersistetnComparer.EqualsAsMedia(mediaInProjectComparer))
              {
                mediaInProjectComparer.Operation = OperationType.None;
                //media in project must contains the cropRect
                if (isTaggedPersonInPersistancy)
                {
                  //person was have tag & job isn't finished
                  crop.Operation = OperationType.Modify;
                }
                else
                {
                  crop.Operation = OperationType.Add;
                }
              }
            }
          }
          else if (hasMediaInProject)
          {
            crop.Operation = OperationType.Add;
          }
        }
        // Delete crops queued by ProcessDeletedItemsNew also reach here and mark their persons as
        // modified.
        if (crop.Operation != OperationType.None)
        {
          if (projectPeople.ContainsKey(crop.AmtId))
          {
            projectPeople[crop.AmtId].Operation = OperationType.Modify;
          }
        }
      }
    }

    /// <summary>
    /// Builds the delete side of the change set: persons, facts, relationships, citations, citation
    /// references, media links, sources, repositories, media and crops that exist locally but are
    /// gone online. Only items that have a local FTM id or sync row are emitted. The crop keys
    /// deleted along the way are collected in a set, so later passes do not queue them twice.
    /// </summary>
    void ProcessDeletedItemsNew(global::Sync.BRATAVO.JSON.API3DownloadTreeResponse downloadTreeResponsAP3)
    {
      var deletedCrops = new HashSet<String>();
      var deletedPersons = new HashSet<string>();
      this.syncManager.OnCurrentProgressIsMargee(GlobalStrings.AnalyzingOnlineChanges);
      // A deleted person is added as a self-closing Delete only when it maps to a local FTM id;
      // its FTM id is kept so relationships pointing at it are skipped below, and all its crops
      // are queued for deletion.
      if (downloadTreeResponsAP3?.DeletedPersonsIDs?.Count > 0)
      {
        foreach (var deletedPersonGid in downloadTreeResponsAP3.DeletedPersonsIDs)
        {
          string deletedPersonAmtId = BRATAVO.GidHelper.GetIdentifier(deletedPersonGid);
          if (!string.IsNullOrEmpty(deletedPersonAmtId))
          {
            string ftmId = syncManager.GetPersonFtmIdString(deletedPersonAmtId);
            if (!string.IsNullOrEmpty(ftmId))
            {
              var item = new Person();
              item.Operation = OperationType.Delete;
              item.AmtId = deletedPersonAmtId;
              item.IsSelfClosing = true;
              projectData.People.Add(item);
              deletedPersons.Add(ftmId);
              DeleteAllCropsForPerson(projectData, deletedPersonAmtId, deletedCrops);
            }
          }
        }
      }
      // The total is reset here because deleted persons were just appended to People.
      this.syncManager.OnCurrentProgressIsBlock(GlobalStrings.AnalyzingOnlineChanges, 100);
      this._totalChangeAnalizeItems = this.projectData.People.Count;
      this._currentChangePercent = 0;
      int currentProcessed = 0;

      foreach (Person person in projectData.People)
      {
        this.ReportAnalyzeChanges(currentProcessed++);
        // Only modified persons are compared child by child; added and deleted persons carry their
        // full state already.
        if (person.Operation == OperationType.Modify)
        {
          var ftmId = syncManager.GetPersonFtmId(person.AmtId);
          foreach (Fact fact in syncManager.GetFacts(ftmId))
          {
            if (!string.IsNullOrWhiteSpace(fact.AmtId))
            {
              if (!this._newFacts.ContainsKey(fact.AmtId))
              {
                // A template fact is also removed from the sync table right away, besides being
                // sent as a Delete.
                if (!onlineFacts.Contains(fact.AmtId))
                {
                  FTM.Sync.Data.Fact deletedFact = new FTM.Sync.Data.Fact();
                  deletedFact.Operation = OperationType.Delete;
                  deletedFact.AmtId = fact.AmtId;
                  deletedFact.IsSelfClosing = true;
                  person.Facts.Add(deletedFact);
                  if (syncManager.IsTemplateFact(fact.AmtId, ftmId))
                  {
                    syncManager.DeleteFact(fact.AmtId, ftmId, false);
                  }
                }
              }
              else
              {
                Sync.Shared.SyncLog.AddLogEntry("Warning!: AmtId (" + fact.AmtId + ") of fact, marked as 'new', presents in sync table. Changing it to 'changed'.");
                (this._newFacts[fact.AmtId]).Operation = OperationType.Modify;
              }
            }
          }

          foreach (Relationship relationship in syncManager.GetRelationships(ftmId))
          {
            if (!string.IsNullOrWhiteSpace(relationship.AmtId))
            {
              if (!this._newRelations.ContainsKey(relationship.AmtId))
              {
                // A relationship whose target is one of the deleted persons' FTM ids is not
                // emitted as a separate delete.
                if (!onlineRelations.Contains(relationship.AmtId) && !deletedPersons.Contains(relationship.Target))
                {
                  FTM.Sync.Data.Relationship deletedRelationship = new FTM.Sync.Data.Relationship();
                  deletedRelationship.Operation = OperationType.Delete;
                  deletedRelationship.AmtId = relationship.AmtId;
                  deletedRelationship.IsSelfClosing = true;
                  person.Relationships.Add(deletedRelationship);
                }
              }
              else
              {
                Sync.Shared.SyncLog.AddLogEntry("Warning!: AmtId (" + relationship.AmtId + ") of relationship, marked as 'new', presents in sync table. Changing it to 'changed'.");
                (this._newRelations[relationship.AmtId]).Operation = OperationType.Modify;
              }
            }
          }

          // Citation deletes are checked only when the response lists deleted citations and the
          // tree id is positive. Each local citation AmtId is turned into a gid with the literal
          // shown and the tree id, and matched against that list. A citation the person already
          // lists is logged and skipped.
          List<string> citationAmtIds = syncManager.GetCitationAmtIdsByPerson(ftmId);
          if (citationAmtIds != null)
          {
            foreach (string citationAmtId in citationAmtIds)
            {
              if (!string.IsNullOrEmpty(citationAmtId))
              {
                if (downloadTreeResponsAP3?.DeletedCitationsIDs?.Count > 0)
                {
                  if (syncState?.TreeId > 0)
                  {
                    var citationGid = new BRATAVO.Model.UserCitationGid(BRATAVO.GidHelper.GenerateGID(citationAmtId, "9000", syncState.TreeId.ToString())?.V);
                    if (person.Citations.FirstOrDefault(cit => cit.AmtId == citationAmtId) != null)
                    {
                      SyncLog.AddLogEntry("Trying to add already present item to the citation list: AmtId - " + citationAmtId);
                      continue;
                    }

                    if (downloadTreeResponsAP3?.DeletedCitationsIDs?.Contains(citationGid) == true)
                    {
                      FTM.Sync.Data.Citation deletedCitation = new FTM.Sync.Data.Citation();
                      deletedCitation.Operation = OperationType.Delete;
                      deletedCitation.AmtId = citationAmtId;
                      deletedCitation.IsSelfClosing = true;
                      person.Citations.Add(deletedCitation);
                    }
                  }
                }
              }
            }
          }

          // Covers both downloaded citations and the delete entries just added; a citation id of 0
          // means no local citation, so there are no references to compare.
          foreach (var item in person.Citations)
          {
            var cid = syncManager.GetCitationCitationId(item.AmtId);

            if (cid == 0)
            {
              continue;
            }

            var citationReferences = syncManager.GetCitationReferences(cid, ftmId);
            if (citationReferences != null)
            {
              foreach (var citationReference in citationReferences)
              {
                if (!string.IsNullOrEmpty(citationReference.AmtId))
                {
                  if (!onlineCitationReferences.Contains(citationReference.AmtId))
                  {
                    FTM.Sync.Data.CitationReference deletedCitationReference = new FTM.Sync.Data.CitationReference();
                    deletedCitationReference.Operation = OperationType.Delete;
                    deletedCitationReference.AmtId = citationReference.AmtId;
                    deletedCitationReference.IsSelfClosing = true;
                    item.References.Add(deletedCitationReference);
                  }
                }
              }
            }
          }
#region medias

          // Local media references for the person are compared with the downloaded ones. When both
          // sides have the media, only the sub-references missing online are sent as Deletes, in a
          // new ArtifactReference that is added only if it holds any. When the media is missing
          // online, every local sub-reference is sent as a Delete.
          List<ArtifactReference> artifactReferences = syncManager.GetMediaReferences(ftmId);

          foreach (var artRef in artifactReferences)
          {
            if (!string.IsNullOrEmpty(artRef.AmtId))
            {
              var artRefOnline = person.Artifacts.Where(x => x.AmtId == artRef.AmtId)?.FirstOrDefault();

              if (artRefOnline != null)
              {
                if (artRefOnline.AmtId.Equals(artRef.AmtId))
                {//to delete are subitems of item(Fact/Citation/Person)
                  ArtifactReference articat = new ArtifactReference();
                  articat.AmtId = artRef.AmtId;
                  articat.ClientId = artRef.ClientId;
                  // All three sub-reference loops in this branch run only when the local
                  // CitationReferences list is non-null.
                  if (artRef.CitationReferences != null)
                  {
                    foreach (CitationReference artCirRef in artRef.CitationReferences)
                    {
                      string artCitRefId = artRefOnline.CitationReferences?.Where(x => x.AmtId == artCirRef.AmtId)?.FirstOrDefault()?.AmtId;

                      if (!string.IsNullOrEmpty(artCitRefId))
                      {
                        continue;
                      }

                      CitationReference citationReference = new CitationReference();
                      citationReference.AmtId = artCirRef.AmtId;
                      citationReference.Operation = OperationType.Delete;
                      citationReference.ClientId = artRef.ClientId;
                      citationReference.FactId = artCirRef.FactId;
                      citationReference.CitationId = artCirRef.CitationId;
                      citationReference.PersonId = artCirRef.PersonId;
                      citationReference.Id = artCirRef.Id;
                      citationReference.IsSelfClosing = true;
                      articat.AddCitationReference(citationReference);
                    }

                    foreach (FactReference artCirRef in artRef.FactReferences)
                    {
                      string factRefId = artRefOnline.FactReferences?.Where(x => x.AmtId == artCirRef.AmtId)?.FirstOrDefault()?.AmtId;

                      if (!string.IsNullOrEmpty(factRefId))
                      {
                        continue;
                      }

                      FactReference factReference = new FactReference();
                      factReference.AmtId = artCirRef.AmtId;
                      factReference.Operation = OperationType.Delete;
                      factReference.ClientId = artRef.ClientId;
                      factReference.FactId = artCirRef.FactId;
                      factReference.PersonId = artCirRef.PersonId;
                      factReference.Id = artCirRef.Id;
                      factReference.IsSelfClosing = true;
                      articat.AddFactReference(factReference);
                    }

                    foreach (PersonReference artPerRef in artRef.PersonReferences)
                    {
                      string perRefId = artRefOnline.PersonReferences?.Where(x => x.AmtId == artPerRef.AmtId)?.FirstOrDefault()?.AmtId;

                      if (!string.IsNullOrEmpty(perRefId))
                      {
                        continue;
                      }

                      PersonReference personReference = new PersonReference();
                      personReference.AmtId = artPerRef.AmtId;
                      personReference.Operation = OperationType.Delete;
                      personReference.ClientId = artPerRef.ClientId;
                      personReference.Id = artPerRef.Id;
                      personReference.IsSelfClosing = true;
                      articat.AddPersonReference(personReference);
                    }
                  }

                  if (articat.AllReferences.Count > 0)
                  {
                    if (person.Artifacts == null)
                    {
                      person.Artifacts = new List<ArtifactReference>();
                    }

                    person.Artifacts.Add(articat);
                  }
                }
              }
              else
              {
                // The person no longer links this media online, so a reference with all local
                // fact, citation and person sub-references marked Delete is added.
                ArtifactReference articat = new ArtifactReference();

                articat.AmtId = artRef.AmtId;
                articat.ClientId = artRef.ClientId;

                foreach (FactReference artCirRef in artRef.FactReferences)
                {
                  FactReference factReference = new FactReference();
                  factReference.AmtId = artCirRef.AmtId;
                  factReference.Operation = OperationType.Delete;
                  factReference.ClientId = artRef.ClientId;
                  factReference.FactId = artCirRef.FactId;
                  factReference.PersonId = artCirRef.PersonId;
                  factReference.Id = artCirRef.Id;
                  factReference.IsSelfClosing = true;
                  articat.AddFactReference(factReference);
                }

                foreach (CitationReference artCirRef in artRef.CitationReferences)
                {
                  CitationReference citationReference = new CitationReference();
                  citationReference.AmtId = artCirRef.AmtId;
                  citationReference.Operation = OperationType.Delete;
                  citationReference.ClientId = artRef.ClientId;
                  citationReference.FactId = artCirRef.FactId;
                  citationReference.CitationId = artCirRef.CitationId;
                  citationReference.PersonId = artCirRef.PersonId;
                  citationReference.Id = artCirRef.Id;
                  citationReference.IsSelfClosing = true;
                  articat.AddCitationReference(citationReference);
                }

                foreach (PersonReference artPerRef in artRef.PersonReferences)
                {
                  PersonReference personReference = new PersonReference();
                  personReference.AmtId = artPerRef.AmtId;
                  personReference.Operation = OperationType.Delete;
                  personReference.ClientId = artPerRef.ClientId;
                  personReference.Id = artPerRef.Id;
                  personReference.IsSelfClosing = true;
                  articat.AddPersonReference(personReference);
                }

                if (person.Artifacts == null)
                {
                  person.Artifacts = new List<ArtifactReference>();
                }

                person.Artifacts.Add(articat);
              }
            }
          }

          // Media the person links online but not locally: the reference becomes a Modify, and the
          // person's own sub-reference becomes an Add with mapping skipped; First throws
          // InvalidOperationException when no such sub-reference exists, and that case is ignored.
          IEnumerable<ArtifactReference> forDelete = person.Artifacts.Where(_ao => !artifactReferences.Any(_al => _al.AmtId == _ao.AmtId));

          if (forDelete.Count() > 0)
          {
            foreach (ArtifactReference artifactReference in forDelete)
            {
              try
              {
                artifactReference.Operation = OperationType.Modify;
                artifactReference.PersonReferences.First(pr => pr.AmtId == person.AmtId).Operation = OperationType.Add;
                artifactReference.PersonReferences.First(pr => pr.AmtId == person.AmtId).SkipMapping = true;
              }
              catch (InvalidOperationException)
              {
              }
            }
          }

#endregion
        }
      }

      this.syncManager.OnCurrentProgressIsMargee(GlobalStrings.AnalyzingOnlineChanges);

      // Deleted sources and repositories are emitted only when the local sync base maps their
      // identifier to an FTM id; unknown ones are ignored.
      if (downloadTreeResponsAP3?.DeletedSourcesIDs?.Count > 0)
      {
        foreach (var sourceGid in downloadTreeResponsAP3.DeletedSourcesIDs)
        {
          string sourceIdentifier = BRATAVO.GidHelper.GetIdentifier(sourceGid);
          if (!string.IsNullOrEmpty(sourceIdentifier))
          {
            if (!string.IsNullOrEmpty(syncManager.GetSourceFtmId(sourceIdentifier)))
            {
              FTM.Sync.Data.Source deletedSource = new FTM.Sync.Data.Source();
              deletedSource.Operation = OperationType.Delete;
              deletedSource.AmtId = sourceIdentifier;
              deletedSource.IsSelfClosing = true;
              projectData.Sources.Add(deletedSource);
            }
          }
        }
      }

      if (downloadTreeResponsAP3?.DeletedRepoIDs?.Count > 0)
      {
        foreach (var repoGid in downloadTreeResponsAP3.DeletedRepoIDs)
        {
          string repoIdentifier = BRATAVO.GidHelper.GetIdentifier(repoGid);
          if (!string.IsNullOrEmpty(repoIdentifier))
          {
            if (!string.IsNullOrEmpty(syncManager.GetRepositoryFtmId(repoIdentifier)))
            {
              FTM.Sync.Data.Repository deletedRepository = new FTM.Sync.Data.Repository();
              deletedRepository.Operation = OperationType.Delete;
              deletedRepository.AmtId = repoIdentifier;
              deletedRepository.IsSelfClosing = true;
              projectData.Repositories.Add(deletedRepository);
            }
          }
        }
      }

      // A deleted media item known locally is emitted as a Delete, and every crop tagged on it is
      // queued for deletion.
      if (downloadTreeResponsAP3?.DeletedMediasIDs?.Count > 0)
      {
        foreach (string mediaIdentifier in downloadTreeResponsAP3.DeletedMediasIDs)
        {
          if (!string.IsNullOrEmpty(mediaIdentifier))
          {
            if (syncManager.GetArtifactFtmIdByAmtId(mediaIdentifier) != null)
            {
              FTM.Sync.Data.Artifact deletedMedia = new FTM.Sync.Data.Artifact();
              deletedMedia.Operation = OperationType.Delete;
              deletedMedia.AmtId = mediaIdentifier;
              deletedMedia.IsSelfClosing = true;
              projectData.Artifacts.Add(deletedMedia);
              DeleteAllCropsForMedia(projectData, mediaIdentifier, deletedCrops);
            }
          }
        }
      }

      // For each project media item, crops tagged locally whose key is neither online nor already
      // deleted get a Delete CropRect, unless a crop for that person already exists; the key is
      // recorded either way. A media item equal to the stored one has its operation cleared.
      if ((projectData.Artifacts?.Count ?? 0) > 0)
      {
        foreach (Artifact projectArtifact in projectData.Artifacts)
        {
          if (!string.IsNullOrEmpty(projectArtifact.AmtId))
          {
            var mediaTaggedPeopleInSyncBase = this.syncManager.Provider.SyncMediaTagProvider.GetMediaTagsByMediaAmtId(projectArtifact.AmtId);
            foreach (var crop in mediaTaggedPeopleInSyncBase)
            {
              string key = crop.PersonAmtId + "_" + crop.MediaAmtId;
              if (!onlineCrops.Contains(key) && !deletedCrops.Contains(key))
              {
                if (projectData.CropRects == null)
                {
                  projectData.CropRects = new List<CropRect>();
                }
                if (!projectData.CropRects.Any(x => x.AmtId == crop.PersonAmtId))
                  projectData.CropRects.Add(new CropRect() { AmtId = crop.PersonAmtId, AmtPreferredMediaId = crop.MediaAmtId, Operation = OperationType.Delete });
                deletedCrops.Add(key);
              }
            }
            Artifact artifactFromDatabase = syncManager.GetArtifactByAmtId(projectArtifact.AmtId);//-------get it from db
            if (artifactFromDatabase != null)
            {
              if (artifactFromDatabase.EqualsAsMedia(projectArtifact))
              {
                projectArtifact.Operation = OperationType.None;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Queues Delete crops for every local media tag of the person.
    /// </summary>
    void DeleteAllCropsForPerson(FTM.Sync.Data.Project projectData, string personAmtID, HashSet<string> deletedCrops)
    {
      var cropsForDelete = syncManager.Provider.SyncMediaTagProvider.GetMediaTagsByPersonAmtId(personAmtID);
      DeleteCropItemsImpl(projectData, deletedCrops, cropsForDelete);
    }

    /// <summary>
    /// Queues Delete crops for every local media tag on the media item.
    /// </summary>
    void DeleteAllCropsForMedia(FTM.Sync.Data.Project prtojectData, string mediaAmtID, HashSet<string> deletedCrops)
    {
      var cropsForDelete = syncManager.Provider.SyncMediaTagProvider.GetMediaTagsByMediaAmtId(mediaAmtID);
      DeleteCropItemsImpl(projectData, deletedCrops, cropsForDelete);
    }

    /// <summary>
    /// Crop keys are person AmtId, underscore, media AmtId; a key already in deletedCrops is
    /// skipped, so duplicate tags from several sources produce one Delete, and the list is created
    /// on first use.
    /// </summary>
    void DeleteCropItemsImpl(FTM.Sync.Data.Project projectData, HashSet<string> deletedCrops, List<FTM.Data.DF.Sync.DataObjects.MediaTag> cropsForDelete)
    {
      foreach (var crop in cropsForDelete)
      {
        string key = crop.PersonAmtId + "_" + crop.MediaAmtId;
        if (!deletedCrops.Contains(key))
        {
          if (projectData.CropRects == null)
          {
            projectData.CropRects = new List<CropRect>();
          }
          projectData.CropRects.Add(new CropRect() { AmtId = crop.PersonAmtId, AmtPreferredMediaId = crop.MediaAmtId, Operation = OperationType.Delete });
          deletedCrops.Add(key);
        }
      }
    }

    /// <summary>
    /// Serializes projectData with the API3 writer to a file named after the FTM project id, then
    /// hands that path to the log archive under a name built from the current time and
    /// "_DownloadPrepare".
    /// </summary>
    protected override void EndDownload()
    {
      string path = $@"{FTM.Shared.FileUtils.SharedTempDirectory}\{syncManager.FtmProjectId}_IncrementalDownload.xml";
      var incrementalDataWriter = DataWriterCreator.Create(SchemaType.API3);
      var incrementalProvider = ProvideDataCreator.Create(this.projectData, path);
      incrementalDataWriter.WriteData(incrementalProvider);
      SyncLog.SaveToZip(path, DateTime.Now.ToString("HHmmss") + "_DownloadPrepare");
    }

    /// <summary>
    /// Only advances the state; no data is changed in this step.
    /// </summary>
    protected override void TransformData()
    {
      downloadState = DownloadState.Transform;
    }
  }
}
