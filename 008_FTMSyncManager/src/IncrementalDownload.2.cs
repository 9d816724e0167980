/*
 * Downloads the changes made to an online tree since the last sync and turns them into local
 * project data. BeginDownload settles which sync record to use and opens the incremental sync.
 * DownloadChanges runs the change-download service provider, reporting progress through its event
 * handlers. It rejects the result if the tree's modification date moved during the download, then
 * reads the response into projectData. ProcessDeletedItemsNew adds delete operations for local
 * items missing online, using sets the reader fills. EndDownload writes the result to an XML file
 * and stores it in the sync log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Services;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceResponse;
using static WebServiceProxies.ResponseTemplates.ServiceResponse;

namespace FTM.Sync.Manager
{
  /// <summary>
  /// Fields below carry state for one run: the online-ID sets and new-item maps are filled from the
  /// reader in DownloadChanges and consumed by ProcessDeletedItemsNew, and the counters feed the
  /// progress text handlers.
  /// </summary>
  internal class IncrementalDownload : ProjectDownload
  {
    #region Private Fields
    /// <summary>
    /// Tree attributes from the constructor; when not null, BeginDownload looks up this machine's
    /// sync record for them to confirm the sync id.
    /// </summary>
    private FTM.Services.MemberTreeAttributes _treeInfo;
    /// <summary>
    /// Denominator shown in the people, citation, source and repository progress texts, set by
    /// OnChangeMaxStepsCount or OnPeopleChangesLoaded.
    /// </summary>
    private int currentTotalCount;
    /// <summary>
    /// Latest people count from OnPersonsDownload, reused when OnPeopleChangesLoaded builds its "x
    /// of total" text.
    /// </summary>
    private int _alreadyDownloadedCount;
    /// <summary>
    /// AmtIds of facts present in the downloaded data; a local fact whose AmtId is not here gets a
    /// delete operation.
    /// </summary>
    private readonly HashSet<string> onlineFacts = new HashSet<string>();
    /// <summary>
    /// AmtIds of relationships present online; local relationships not listed here are deleted
    /// unless their target person is itself being deleted.
    /// </summary>
    private readonly HashSet<string> onlineRelations = new HashSet<string>();
    /// <summary>
    /// AmtIds of citation references present online; local references of a person's citations that
    /// are absent here become delete operations.
    /// </summary>
    private readonly HashSet<string> onlineCitationReferences = new HashSet<string>();

    /// <summary>
    /// Facts the reader marked as new, keyed by AmtId; if a local fact already has one of these
    /// AmtIds, its operation is switched to Change.
    /// </summary>
    private readonly Dictionary<string, Fact> _newFacts = new Dictionary<string, Fact>();
    /// <summary>
    /// Same role as _newFacts, for relationships.
    /// </summary>
    private readonly Dictionary<string, Relationship> _newRelations = new Dictionary<string, Relationship>();

    /// <summary>
    /// Once a non-zero people total has arrived, people progress switches from the indefinite
    /// format to the "x of total" format.
    /// </summary>
    private bool _peopleChangesLoaded = false;
    /// <summary>
    /// Kept in a field so SyncManager_SyncCanceled can cancel the running request; set to null
    /// after the date check.
    /// </summary>
    private DownloadChangesTreeServiceProvider _serviceProviderAPI3;
    /// <summary>
    /// Last percentage sent to the progress bar; ReportAnalyzeChanges only reports values above it.
    /// </summary>
    private int _currentChangePercent;
    #endregion

    #region Private Members
    /// <summary>
    /// Number of people being analyzed, the divisor for the analysis percentage; recounted after
    /// deleted people are appended.
    /// </summary>
    private long _totalChangeAnalizeItems;
    #endregion

    #region Constructors
    /// <summary>
    /// treeInfo may be null, in which case BeginDownload keeps the sync id already in syncState.
    /// </summary>
    internal IncrementalDownload(MemberTreeAttributes treeInfo, string ftmTreeName = null)
    {
      _treeInfo = treeInfo;
      
      ProjectName = ftmTreeName;
			syncState.TaskType = SyncType.IncrementalSync;
    }
		#endregion

		#region Protected methods
		/// <summary>
		/// The sync id can be replaced by the one confirmed for this machine; the chosen setting
		/// then decides between a full or a normal incremental sync, and the returned file id is
		/// stored before the start time is recorded and OnSyncStarted is raised.
		/// </summary>
		protected override void BeginDownload()
    {
      var syncId = syncState.SyncId;
      if (_treeInfo != null) //If we come from incremental sync, we have a sync with a given tree
      {
        var syncTreeInfo = syncManager.GetSyncRecordForMachine(_treeInfo, false, false);
        var confirmedSyncID = syncTreeInfo != null ? syncTreeInfo.SyncId : Guid.Empty;

        // Example: if syncState holds A and the machine record holds B, B replaces A; a missing
        // record yields Guid.Empty and A is kept.
        if (confirmedSyncID != syncId && confirmedSyncID != Guid.Empty)
        {
          syncId = confirmedSyncID;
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
    /// Answers true whenever the comparison cannot be trusted: no state, no attributes, or a date
    /// at or before 1970-01-01. Otherwise it compares both dates truncated to whole seconds and
    /// answers false only when the online date is not later. Example: online 10:00:05.900 and local
    /// 10:00:05.100 both trim to 10:00:05, so no changes are reported.
    /// </summary>
    private bool TreeHasOnlineChanges(FtmSyncState currentState, MemberTreeAttributes lastTreeAttributes)
    {
      var ticks1970 = new DateTime(1970,1,1);
      if (currentState == null || currentState.TreeModified <= ticks1970 || lastTreeAttributes == null ||
          lastTreeAttributes.DateModified <= ticks1970)
      {
        return true;
      }

      if (GetTrimSecondsTicks(lastTreeAttributes.DateModified) <= GetTrimSecondsTicks(currentState.TreeModified)) 
        return false;

      return true;
    }
    
    /// <summary>
    /// Does nothing unless the tree id is positive and TreeHasOnlineChanges is true; on success
    /// projectData holds the downloaded changes plus the delete operations found by
    /// ProcessDeletedItemsNew.
    /// </summary>
    protected override void DownloadChanges()
    {
      var mystate = syncState;
      var treeHasOnlineChanges = TreeHasOnlineChanges(mystate, syncManager.LastTreeAttributes);
      if (mystate.TreeId > 0 & treeHasOnlineChanges)
      {
        // First snapshot of the tree attributes, compared with a second one after the download to
        // detect edits made meanwhile; if it is null the failure is only logged and that
        // comparison is skipped.
        var currentTreeInfo1 = syncManager.GetTreeAttributes(mystate.TreeId, true);
        if (currentTreeInfo1 == null)
        {
          SyncLog.AddLogEntry("Can't get Tree Attributes before Update by tree " + mystate.TreeId);
        }


				downloadState = DownloadState.Process;
				syncManager.OnDownloadStarting(syncState);
				// Lets a user cancel stop the running request; the subscription is removed in the
				// finally block.
				syncManager.SyncCanceled += SyncManager_SyncCanceled;

				// Downloading the project
				_serviceProviderAPI3 = new DownloadChangesTreeServiceProvider(mystate.TreeId, mystate?.TreeModified);
				API3DownloadTreeResponse responsImporter = null;
				// The finally block detaches every handler and the cancel subscription even when
				// SendRequest throws, so the provider and manager stop calling into this object.
				try
				{
					_serviceProviderAPI3.OnPeopleChangesLoaded += OnPeopleChangesLoaded;
					_serviceProviderAPI3.OnChangeMaxStepsCount += OnChangeMaxStepsCount;

					_serviceProviderAPI3.OnPersonsDonwload += OnPersonsDownload;
					_serviceProviderAPI3.OnCitationsDownload += OnCitationsDownload;
					_serviceProviderAPI3.OnSourcesDownload += OnSourcesDownload;
					_serviceProviderAPI3.OnRepositoriesDownload += OnRepositoriesDownload;
					_serviceProviderAPI3.OnMediaDownload += OnMediaDownload;
					_serviceProviderAPI3.OnIndefiniteProcessStarted += OnIndefiniteProcessStarted;

					responsImporter = _serviceProviderAPI3.SendRequest();
				}
				finally
				{
					_serviceProviderAPI3.OnPeopleChangesLoaded -= OnPeopleChangesLoaded;
					_serviceProviderAPI3.OnChangeMaxStepsCount -= OnChangeMaxStepsCount;

					_serviceProviderAPI3.OnPersonsDonwload -= OnPersonsDownload;
					_serviceProviderAPI3.OnCitationsDownload -= OnCitationsDownload;
					_serviceProviderAPI3.OnSourcesDownload -= OnSourcesDownload;
					_serviceProviderAPI3.OnRepositoriesDownload -= OnRepositoriesDownload;
					_serviceProviderAPI3.OnMediaDownload -= OnMediaDownload;
					_serviceProviderAPI3.OnIndefiniteProcessStarted -= OnIndefiniteProcessStarted;
					syncManager.SyncCanceled -= SyncManager_SyncCanceled;
				}
				// An aborted or cancelled sync, or a missing manager, ends the download here
				// without touching projectData.
				if (syncManager?.IncrementalSyncHasBeenAbortedOrCancelled ?? true) { return; }

				// A REST exception is rethrown unchanged, or the first REST exception found inside
				// an AggregateException; any other error becomes a generic ApplicationException. A
				// null provider counts as an error.
				if (_serviceProviderAPI3?.HasErrors ?? true)
				{
					if (_serviceProviderAPI3?.DownloadException is RestServiceProviderException)
					{
						throw _serviceProviderAPI3.DownloadException;
					}
					if (_serviceProviderAPI3?.DownloadException is AggregateException aggregateException)
					{
						if (aggregateException.InnerExceptions?.OfType<RestServiceProviderException>()?.Any() ?? false)
						{
							throw aggregateException.InnerExceptions.OfType<RestServiceProviderException>().First();
						}
					}
					throw new ApplicationException("Download changes with errors. Please retry again");
				}

				// Read the failed link lists before the provider is released; they go both to the
				// reader and to RemoveFromSyncBase.
				var failedCitaions = _serviceProviderAPI3.FailedCitationsLinks;
				var failedSources = _serviceProviderAPI3.FailedSourcesLinks;
				var failedRepos = _serviceProviderAPI3.FailedRepositoryLinks;

				// Second snapshot, taken after the download; a null result is logged and requested
				// once more.
				var currentTreeInfo2 = syncManager.GetTreeAttributes(mystate.TreeId, true); //Current tree Date modified
				if (currentTreeInfo2 == null)
        {
          SyncLog.AddLogEntry("Can't get Tree Attributes after Update by tree " + mystate.TreeId);
          currentTreeInfo2 = syncManager.GetTreeAttributes(mystate.TreeId, true); //We try to get Tree Attributes once AGAIN
        }

        // Differing ticks mean the tree changed during the download, so the error handler is told
        // to retry without sending a report and the download is abandoned.
        if (currentTreeInfo1 != null && currentTreeInfo2 != null)
				{
					if (currentTreeInfo1.DateModified.Ticks != currentTreeInfo2.DateModified.Ticks)
					{
						if (syncManager.SyncErrorHandler != null)
						{
							syncManager.SyncErrorHandler.ShouldSendErrorReport = false;
							syncManager.SyncErrorHandler.ShouldRetrySync = true;
						}
						throw new ApplicationException("Tree have been modified while getting info. Please retry again");
					}
				}

				// Releases the provider; its failed-link lists and response have already been
				// taken.
				_serviceProviderAPI3 = null;

				var providedData = ProvideDataCreator.Create(responsImporter);

				onlineFacts.Clear();
				onlineRelations.Clear();
				_newFacts.Clear();
				_newRelations.Clear();

				downloadState = DownloadState.Download;
				// The reader is given the failed items and the last update ticks before
				// ReadProject parses the response.
				var reader = new AP3TreesDataReader(mystate.TreeId, SchemaType.AnalysisMadisonApiV3NoOriginalFileNames);
        reader.SetFailedItems(failedCitaions, failedSources, failedRepos);
        reader.SetLastUpdateDateTime(mystate.TreeModified.Ticks);

				projectData = reader.ReadProject(providedData);
				projectData.FromAmt = true;

				// First non-null date wins: after-download snapshot, before-download snapshot, the
				// manager's last tree attributes, then the sync attributes. If none exists the run
				// is flagged for retry without a report and a REST exception is thrown.
				var lastTreeModificationDate = currentTreeInfo2?.DateModified ??
                                       currentTreeInfo1?.DateModified ??
                                       syncManager.LastTreeAttributes?.DateModified ??
                                       syncManager.GetSyncAttributes(mystate.TreeId, true)?.DateModified;
				if (!lastTreeModificationDate.HasValue)
				{
					SyncLog.AddLogEntry("IncrementalDownload.DownloadChanges : Can't get Last Tree modification Date");
					if (syncManager.SyncErrorHandler != null)
					{
						syncManager.SyncErrorHandler.ShouldSendErrorReport = false;
						syncManager.SyncErrorHandler.ShouldRetrySync = true;
					}
					throw new RestServiceProviderException(new ApplicationException("Tree have been unavailable while getting info. Please retry again"));
				}

				projectData.ProjectModificationDate = lastTreeModificationDate ?? new DateTime(1970, 1, 1);
				// The people count comes from the response total, not from the number of changed
				// people.
				projectData.Statistics = new Statistics
				{
					NumPeopleInTree = responsImporter.TotalPersonsCount
				};

				// This should be an endless bar meanwhile we actually collect the data.
				syncManager.OnCurrentProgressIsBlock(GlobalStrings.AnalyzingOnlineChanges, 100);
				// Resets the analysis progress before any percentages are reported.
				_currentChangePercent = 0;
				_totalChangeAnalizeItems = projectData.People.Count();
				syncManager.OnCurrentProgressIsMargee(GlobalStrings.AnalyzingOnlineChanges);

        // Copies the reader's online-ID sets and new-item maps into fields, because
        // ProcessDeletedItemsNew reads them there.
        onlineCitationReferences.Clear();
        onlineCitationReferences.UnionWith(reader.GetonlineCitationReferences());

        onlineFacts.Clear();
        onlineFacts.UnionWith(reader.GetonlineFacts());

        _newFacts.Clear();
        // Dictionary.Add throws if the reader yields the same key twice.
        reader.Get_newFacts().ToList().ForEach(x => _newFacts.Add(x.Key, x.Value));

        onlineRelations.Clear();
        onlineRelations.UnionWith(reader.GetonlineRelations());
        _newRelations.Clear();
        reader.Get_newRelations().ToList().ForEach(x => _newRelations.Add(x.Key, x.Value));

				// Failed citations, sources and repositories are removed from the local sync
				// records before the deletion analysis runs.
				RemoveFromSyncBase(failedCitaions, failedSources, failedRepos);
				ProcessDeletedItemsNew(responsImporter);
				
				// The new-item maps are only needed during ProcessDeletedItemsNew and are emptied
				// once it returns.
				_newFacts.Clear();
				_newRelations.Clear();
			}
		}

    /// <summary>
    /// Only the dictionary keys are used: each is turned into an identifier and the matching local
    /// record is deleted. Exceptions are swallowed per item, so one failure does not stop the
    /// others, and empty identifiers are skipped.
    /// </summary>
    private void RemoveFromSyncBase(Dictionary<Gid, List<Gid>> failedCitaions, Dictionary<Gid, List<Tuple<Gid, Gid>>> failedSources,
      Dictionary<Gid, List<Gid>> failedRepos)
    {
      foreach (var citationG in failedCitaions)
      {
        try
        {
          var amt = GidHelper.GetIdentifier(citationG.Key);
          if (!string.IsNullOrEmpty(amt)) syncManager.DeleteCitation(amt);
        }
        catch { }
      }

      foreach (var sourceG in failedSources)
      {
        try
        {
          var amt = GidHelper.GetIdentifier(sourceG.Key);
          if (!string.IsNullOrEmpty(amt)) syncManager.DeleteSource(amt);
        }
        catch { }
      }

      foreach (var repoG in failedRepos)
      {
        try
        {
          var amt = GidHelper.GetIdentifier(repoG.Key);
          if (!string.IsNullOrEmpty(amt)) syncManager.DeleteRepository(amt);
        }
        catch { }
      }
    }

    /// <summary>
    /// Raised by the manager while SendRequest runs; the null check covers a provider already
    /// released.
    /// </summary>
    private void SyncManager_SyncCanceled(object sender, EventArgs e)
    {
			_serviceProviderAPI3?.Cancel();
		}

    /// <summary>
    /// Example: 200 people and item 3 gives 1 percent, reported since it exceeds 0; items 0 and 1
    /// give 0 and are not reported. Only growing percentages are sent, and nothing is sent when the
    /// total is zero.
    /// </summary>
    private void ReportAnalyzeChanges(int currentItem)
    {
      if (_totalChangeAnalizeItems > 0)
      {
        var percent = (int)((((double)currentItem) * 100) / _totalChangeAnalizeItems);
        if (percent > _currentChangePercent)
        {
          _currentChangePercent = percent;
          syncManager.OnCurrentProgressChanged(GlobalStrings.AnalyzingOnlineChanges, _currentChangePercent);
        }
      }
    }

    /// <summary>
    /// Overwrites the total used by later progress texts.
    /// </summary>
    private void OnChangeMaxStepsCount(int count)
    {
      currentTotalCount = count;
    }

    /// <summary>
    /// A zero count is ignored, leaving the flag false so people progress stays in the indefinite
    /// format; otherwise the total is stored and a text-only update is sent with -1 as the value.
    /// </summary>
    private void OnPeopleChangesLoaded(int count)
    {
      if (count == 0) return;
      currentTotalCount = count;
      var currentSubject = count > 1 ? GlobalStrings.PeopleStringSmall : GlobalStrings.PersonStringSmall;
      var progressText = string.Format(GlobalStrings.DownloadPersonsFormatter, _alreadyDownloadedCount, currentTotalCount, currentSubject);
      _peopleChangesLoaded = true;
      syncManager.OnCurrentProgressChanged(progressText, -1);
    }

    /// <summary>
    /// Uses the plural word when count is above 1 and passes the count itself as the progress
    /// value, unlike the other handlers, which pass -1.
    /// </summary>
    private void OnPersonsDownload(int count)
    {
      var currentSubject = count > 1 ? GlobalStrings.PeopleStringSmall : GlobalStrings.PersonStringSmall;
      _alreadyDownloadedCount = count;
      var currentText = _peopleChangesLoaded
        ? string.Format(GlobalStrings.DownloadPersonsFormatter, count, currentTotalCount, currentSubject)
        : string.Format(GlobalStrings.DownloadPeopleIndefiniteAmountFormatter, count, currentSubject);

      syncManager.OnCurrentProgressChanged(currentText, _alreadyDownloadedCount);
    }

    /// <summary>
    /// Shows the citation count against currentTotalCount, whichever handler set it last.
    /// </summary>
    private void OnCitationsDownload(int count)
    {
      var currentText = string.Format(GlobalStrings.DownloadCitationsFormatter, count, currentTotalCount);
      syncManager.OnCurrentProgressChanged(currentText, -1);
    }

    /// <summary>
    /// Same pattern as OnCitationsDownload, for sources.
    /// </summary>
    private void OnSourcesDownload(int count)
    {
      var currentText = string.Format(GlobalStrings.DownloadSourcesFormatter, count, currentTotalCount);
      syncManager.OnCurrentProgressChanged(currentText, -1);
    }

    /// <summary>
    /// Same pattern as OnCitationsDownload, for repositories.
    /// </summary>
    private void OnRepositoriesDownload(int count)
    {
      var currentText = string.Format(GlobalStrings.DownloadRepositoriesFormatter, count, currentTotalCount);
      syncManager.OnCurrentProgressChanged(currentText, -1);
    }

    /// <summary>
    /// Media progress has no total, so an indefinite format with the count alone is used.
    /// </summary>
    private void OnMediaDownload(int count)
    {
      var currentText = string.Format(GlobalStrings.DownloadMediasIndefiniteFormatter, count);
      syncManager.OnCurrentProgressChanged(currentText, -1);
    }

    /// <summary>
    /// Switches the progress bar to marquee mode with the provider's text.
    /// </summary>
    private void OnIndefiniteProcessStarted(string progressText)
    {
      syncManager.OnCurrentProgressIsMargee(progressText);
    }

    /// <summary>
    /// One second is 10,000,000 ticks, so the integer division drops the fraction of a second:
    /// 12,345,678 ticks become 10,000,000.
    /// </summary>
    private long GetTrimSecondsTicks(DateTime dateTime)
    {
      return dateTime.Ticks / 10000000 * 10000000;
    }

    /// <summary>
    /// Adds delete operations to projectData for items that exist locally but were deleted online
    /// or are no longer part of a changed person, and reclassifies "new" facts and relationships
    /// already known locally. It needs the field sets filled by DownloadChanges.
    /// </summary>
    private void ProcessDeletedItemsNew(API3DownloadTreeResponse downloadTreeResponsAP3)
    {
      var deletedPersons = new HashSet<string>();
      syncManager.OnCurrentProgressIsMargee(GlobalStrings.AnalyzingOnlineChanges);

      #region Deleted People
      // Only deleted people known locally get a delete entry; their FTM ids are collected so
      // relationships pointing at them are not deleted separately.
      if (downloadTreeResponsAP3?.DeletedPersonsIDs?.Count > 0)
      {
        foreach (var dId in downloadTreeResponsAP3.DeletedPersonsIDs)
        {
					var g = GidHelper.GetIdentifier(dId);
					if (!string.IsNullOrEmpty(g))
					{
						var ftmId = syncManager.GetPersonFtmIdString(g);
						if (!string.IsNullOrEmpty(ftmId))
						{
							var delPer = new Person
							{
								Operation = OperationType.Delete,
								AmtId = g,
								IsSelfClosing = true
							};
							projectData.People.Add(delPer);
							deletedPersons.Add(ftmId);
						}
					}
				}
      }

      #endregion
      
      // Start of analysis changes
      syncManager.OnCurrentProgressIsBlock(GlobalStrings.AnalyzingOnlineChanges, 100);
      // Recounted because deleted people were just appended to the list.
      _totalChangeAnalizeItems = projectData.People.Count(); // Number of people changed
      _currentChangePercent = 0;

      int progress = 0;
      foreach (var person in projectData.People)
      {
        ReportAnalyzeChanges(progress++);
        // Only changed people are analyzed; added and deleted people are skipped, though they
        // still count toward progress.
        if (person.Operation == OperationType.Change)
        {
          var ftmId = syncManager.GetPersonFtmId(person.AmtId);

          //Searching local facts that was not download as online changes
          var localFacts = syncManager.GetFacts(ftmId);
          foreach (var fact in localFacts)
          {
            if (!string.IsNullOrWhiteSpace(fact.AmtId))
            {
							if (_newFacts.ContainsKey(fact.AmtId))
							{
								SyncLog.AddLogEntry($"Warning!: AmtId ({fact.AmtId}) of fact, marked as 'new', presents in sync table. Changing it to 'changed'.");
								_newFacts[fact.AmtId].Operation = OperationType.Change;
							}
							else
							{
								if (!onlineFacts.Contains(fact.AmtId))
								{
									var delFact = new Fact
									{
										Operation = OperationType.Delete,
										AmtId = fact.AmtId,
										IsSelfClosing = true
									};
									person.Facts.Add(delFact);
								}
							}
						}
          }

          //Searching local relationss that was not download as online changes
          var localRelationships = syncManager.GetRelationships(ftmId);
          foreach (var relationship in localRelationships)
          {
            if (!string.IsNullOrWhiteSpace(relationship.AmtId))
            {
							if (_newRelations.ContainsKey(relationship.AmtId))
							{
								SyncLog.AddLogEntry($"Warning!: AmtId ({relationship.AmtId}) of relationship, marked as 'new', presents in sync table. Changing it to 'changed'.");
								_newRelations[relationship.AmtId].Operation = OperationType.Change;
							}
							else
							{
								if (!onlineRelations.Contains(relationship.AmtId) && !deletedPersons.Contains(relationship.Target))
								{
									var delRelationship = new Relationship
									{
										Operation = OperationType.Delete,
										AmtId = relationship.AmtId,
										IsSelfClosing = true
									};
									person.Relationships.Add(delRelationship);
								}
							}
						}
          }

          // Local citations of the person are checked against the deleted citation ids by
          // rebuilding each citation's gid from its AmtId, "9000" and the tree id; a citation
          // already listed for the person is only logged.
          var citations = syncManager.GetCitationAmtIdsByPerson(ftmId);
          if (citations != null)
          {
            foreach (var citationAmtId in citations)
            {
              if (!string.IsNullOrEmpty(citationAmtId))
              {
                if (downloadTreeResponsAP3?.DeletedCitationsIDs?.Count > 0)
                {
                  if (syncState?.TreeId > 0)
                  {
                    var delGid = new UserCitationGid(GidHelper.GenerateGID(citationAmtId, "9000", syncState.TreeId.ToString())?.V);
                    var pres = person.Citations.FirstOrDefault(cit => cit.AmtId == citationAmtId);
                    if (pres != null)
                    {
                      SyncLog.AddLogEntry("Trying to add already present item to the citation list: AmtId - " + citationAmtId);
                    }
                    else if (downloadTreeResponsAP3?.DeletedCitationsIDs?.Contains(delGid) ?? false)
                    {
                      var delCitation = new Citation
                      {
                        Operation = OperationType.Delete,
                        AmtId = citationAmtId,
                        IsSelfClosing = true
                      };
                      person.Citations.Add(delCitation);
                    }
                  }
                }
              }
            }
          }

          // Covers downloaded citations and the deletes just added; a zero local id means the
          // citation is unknown locally and is skipped.
          foreach (var citation in person.Citations)
          {
            var citationLocalId = syncManager.GetCitationCitationId(citation.AmtId);

            if (citationLocalId != 0)
            {
              var citationRefs = syncManager.GetCitationReferences(citationLocalId, ftmId);
              if (citationRefs != null)
              {
                foreach (var citRef in citationRefs)
                {
                  if (!string.IsNullOrEmpty(citRef.AmtId) && !onlineCitationReferences.Contains(citRef.AmtId))
                  {
                    var delCitRef = new CitationReference
                    {
                      Operation = OperationType.Delete,
                      AmtId = citRef.AmtId,
                      IsSelfClosing = true
                    };
                    citation.References.Add(delCitRef);
                  }
                }
              }
            }
          }

          // For each local media reference with an AmtId, delete operations are built for its
          // sub-references missing from the downloaded data.
          var artifacts = syncManager.GetMediaReferences(ftmId);
          foreach (var artRef in artifacts)
          {
            if (!string.IsNullOrEmpty(artRef.AmtId))
            {
              var presArtRef = person.Artifacts.Where(x => x.AmtId == artRef.AmtId).FirstOrDefault();
              // The person's downloaded artifact has this AmtId, so only sub-references absent
              // from it are marked for deletion.
              if (presArtRef != null && presArtRef.AmtId.Equals(artRef.AmtId))
              {
                //Have to mix references
                var newArtRef = new ArtifactReference();
                newArtRef.AmtId = artRef.AmtId;
                newArtRef.ClientId = artRef.ClientId;
                if (artRef.CitationReferences != null)
                {
                  foreach (var artCirRef in artRef.CitationReferences)
                  {
                    if (presArtRef.CitationReferences != null)
                    {
                      var presCirRefAmt = presArtRef.CitationReferences.Where(x => x.AmtId == artCirRef.AmtId).
                        FirstOrDefault()?.AmtId;
                      if (!String.IsNullOrEmpty(presCirRefAmt))
                        continue;
                    }

                    // Copies the local reference's ids so the delete can be matched; ClientId
                    // comes from the artifact reference.
                    var cirRef = new CitationReference();
                    cirRef.AmtId = artCirRef.AmtId;
                    cirRef.Operation = OperationType.Delete;
                    cirRef.ClientId = artRef.ClientId;
                    cirRef.FactId = artCirRef.FactId;
                    cirRef.CitationId = artCirRef.CitationId;
                    cirRef.PersonId = artCirRef.PersonId;
                    cirRef.Id = artCirRef.Id;
                    cirRef.IsSelfClosing = true;
                    newArtRef.AddCitationReference(cirRef);
                  }

                  foreach (var artCirRef in artRef.FactReferences)
                  {
                    if (presArtRef.FactReferences != null)
                    {
                      var presCirRefAmt = presArtRef.FactReferences.Where(x => x.AmtId == artCirRef.AmtId).
                        FirstOrDefault()?.AmtId;
                      if (!String.IsNullOrEmpty(presCirRefAmt))
                        continue;
                    }
                    var cirRef = new FactReference();
                    cirRef.AmtId = artCirRef.AmtId;
                    cirRef.Operation = OperationType.Delete;
                    cirRef.ClientId = artRef.ClientId;
                    cirRef.FactId = artCirRef.FactId;
                    cirRef.PersonId = artCirRef.PersonId;
                    cirRef.Id = artCirRef.Id;
                    cirRef.IsSelfClosing = true;
                    newArtRef.AddFactReference(cirRef);
                  }

                  foreach (var artPerRef in artRef.PersonReferences)
                  {
                    if (presArtRef.PersonReferences != null)
                    {
                      var presCirRefAmt = presArtRef.PersonReferences.Where(x => x.AmtId == artPerRef.AmtId).
                        FirstOrDefault()?.AmtId;
                      if (!String.IsNullOrEmpty(presCirRefAmt))
                        continue;
                    }
                    var perRef = new PersonReference();
                    perRef.AmtId = artPerRef.AmtId;
                    perRef.Operation = OperationType.Delete;
                    perRef.ClientId = artPerRef.ClientId;
                    perRef.Id = artPerRef.Id;
                    perRef.IsSelfClosing = true;
                    newArtRef.AddPersonReference(perRef);
                  }
                }

                // The merged reference is added only when it carries at least one delete, and the
                // Artifacts list is created if missing.
                if (newArtRef.AllReferences.Count > 0)
                {
                  if (person.Artifacts == null)
                    person.Artifacts = new List<ArtifactReference>();
                  person.Artifacts.Add(newArtRef);
                }
              }
              else
              {
                // No downloaded artifact matches, so every local fact, citation and person
                // reference gets a delete and the reference is added even when it holds none.
                var newArtRef = new ArtifactReference();
                newArtRef.AmtId = artRef.AmtId;
                newArtRef.ClientId = artRef.ClientId;
                foreach (var artCirRef in artRef.FactReferences)
                {
                  var cirRef = new FactReference();
                  cirRef.AmtId = artCirRef.AmtId;
                  cirRef.Operation = OperationType.Delete;
                  cirRef.ClientId = artRef.ClientId;
                  cirRef.FactId = artCirRef.FactId;
                  cirRef.PersonId = artCirRef.PersonId;
                  cirRef.Id = artCirRef.Id;
                  cirRef.IsSelfClosing = true;
                  newArtRef.AddFactReference(cirRef);
                }
                foreach (var artCirRef in artRef.CitationReferences)
                {
                  var cirRef = new CitationReference();
                  cirRef.AmtId = artCirRef.AmtId;
                  cirRef.Operation = OperationType.Delete;
                  cirRef.ClientId = artRef.ClientId;
                  cirRef.FactId = artCirRef.FactId;
                  cirRef.CitationId = artCirRef.CitationId;
                  cirRef.PersonId = artCirRef.PersonId;
                  cirRef.Id = artCirRef.Id;
                  cirRef.IsSelfClosing = true;
                  newArtRef.AddCitationReference(cirRef);
                }
                foreach (var artCirRef in artRef.PersonReferences)
                {
                  var cirRef = new PersonReference();
                  cirRef.AmtId = artCirRef.AmtId;
                  cirRef.Operation = OperationType.Delete;
                  cirRef.ClientId = artCirRef.ClientId;
                  cirRef.Id = artCirRef.Id;
                  cirRef.IsSelfClosing = true;
                  newArtRef.AddPersonReference(cirRef);
                }
                if (person.Artifacts == null)
                  person.Artifacts = new List<ArtifactReference>();
                person.Artifacts.Add(newArtRef);
              }
            }
          }
        }
      }

      // Sources, repositories and media deleted online get a delete entry only when a local
      // counterpart exists.
      syncManager.OnCurrentProgressIsMargee(GlobalStrings.AnalyzingOnlineChanges);
      if (downloadTreeResponsAP3?.DeletedSourcesIDs?.Count > 0)
      {
        foreach (var dId in downloadTreeResponsAP3.DeletedSourcesIDs)
        {
					var g = GidHelper.GetIdentifier(dId);
					if (!string.IsNullOrEmpty(g) && !string.IsNullOrEmpty(syncManager.GetSourceFtmId(g)))
					{
						var delSource = new Source
						{
							Operation = OperationType.Delete,
							AmtId = g,
							IsSelfClosing = true
						};
						projectData.Sources.Add(delSource);
					}
				}
      }

      if (downloadTreeResponsAP3?.DeletedRepoIDs?.Count > 0)
      {
        foreach (var dId in downloadTreeResponsAP3.DeletedRepoIDs)
        {
					var g = GidHelper.GetIdentifier(dId);
					if (!string.IsNullOrEmpty(g) && !string.IsNullOrEmpty(syncManager.GetRepositoryFtmId(g)))
					{
						var delSource = new Repository
						{
							Operation = OperationType.Delete,
							AmtId = g,
							IsSelfClosing = true
						};
						projectData.Repositories.Add(delSource);
					}
				}
      }

      if (downloadTreeResponsAP3?.DeletedMediasIDs?.Count > 0)
      {
        foreach (var dId in downloadTreeResponsAP3.DeletedMediasIDs)
        {
					// Media ids are used directly as AmtIds, without the GidHelper conversion
					// applied to people, sources and repositories.
					if (!string.IsNullOrEmpty(dId))
					{
						if (syncManager.GetArtifactFtmIdByAmtId(dId) != null)
						{
							var delArtifact = new Artifact
							{
								Operation = OperationType.Delete,
								AmtId = dId,
								IsSelfClosing = true
							};
							projectData.Artifacts.Add(delArtifact);
						}
					}
				}
      }
    }
    
    protected override void EndDownload()
    {
      // The file name is built from the project id in the shared temp directory; the zip entry
      // name adds the current time as HHmmss.
      var filename = $"{FileUtils.SharedTempDirectory}\\{syncManager.FtmProjectId}_IncrementalDownload.xml";
			var writer = DataWriterCreator.Create(SchemaType.AnalysisMadisonApiV3NoOriginalFileNames);

			var wData = ProvideDataCreator.Create(projectData, filename);
      writer.WriteData(wData);
      SyncLog.SaveToZip(filename, $"{DateTime.Now:HHmmss}_DownloadPrepare");
		}

    protected override void TransformData()
    {
      // Transforming only records the state; no data is changed here.
      downloadState = DownloadState.Transform;
    }
    #endregion
  }
}
