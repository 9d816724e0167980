/*
 * Uploads a project's pending citation-source changes to the online tree as API3 update-container
 * requests, in a fixed order: instrumental deletes, deletes, adds, then modifications. Upload
 * sorts the project's sources by operation and opens a progress block on SyncManager. It then
 * passes a running synced count from Delete into Add. Every request goes through the same retry
 * loop, which checks the API3ThrottleManager singleton, fires the waiting callback, and aborts
 * with TreeWasModifiedException if the online tree changed; a 429 response makes it send the same
 * request again. Adds are sent as a pair of requests, and the server Gids returned by the first
 * are written into the second.
 */
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using WebServiceProxies;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.SyncService;

namespace FTM.Sync.Manager.Tasks
{
    internal class ProjectUploaderSources
    {
        #region private fields
        /// <summary>
        /// Not readonly because Add passes it by ref to the writer's UpdateProjectSources, which
        /// may replace it; Upload's final loop reads the field after that call.
        /// </summary>
        private Project _project;
        private readonly SyncManager _syncManager;
        private readonly AP3TreesDataWriter _writer;
        /// <summary>
        /// Invoked each time the throttle manager reports an active throttle, just before the
        /// tree-change check.
        /// </summary>
        private Action _onWaitingFenbera429Response;
        /// <summary>
        /// Queried right after the waiting callback; true aborts the whole upload with
        /// TreeWasModifiedException, so later stages don't run.
        /// </summary>
        private Func<bool> _wasOnlineTreeChangedSinceThrottleStart;
        #endregion

        #region public constructors
        public ProjectUploaderSources(Project project, SyncManager syncManager, AP3TreesDataWriter writer, Action onWaitingFenbera429Response, Func<bool> wasOnlineTreeChangedSinceThrottleStart)
        {
            _project = project;
            _syncManager = syncManager;
            _writer = writer;
            _onWaitingFenbera429Response = onWaitingFenbera429Response;
            _wasOnlineTreeChangedSinceThrottleStart = wasOnlineTreeChangedSinceThrottleStart;
        }
        #endregion

        #region public methods
        /// <summary>
        /// numberItemsInRequest sizes only the delete and instrumental-delete batches, while add
        /// and update batches come from the writer. decreaseTaskCount is invoked once for every 429
        /// response, in any stage.
        /// </summary>
        public void Upload(Dictionary<string, string> sourceGidAMT, Dictionary<string, string> repoGidAMT, int numberItemsInRequest, Action decreaseTaskCount)
        {
            var ftmSyncState = _syncManager.GetCurrentState();
            // A private source that has an AmtId is deleted online whatever its operation, and the
            // Modify filter excludes private sources, so a private modified source goes only to
            // this list. Sources without an AmtId have no online counterpart to address and are
            // skipped.
            var deleteSources = _project.Sources.Where(x => (x.Operation == OperationType.Delete || x.IsPrivate) && !string.IsNullOrWhiteSpace(x.AmtId)).ToList();
            var addSources = _project.Sources.Where(x => (x.Operation == OperationType.Add)).ToList();
            var updateSources = _project.Sources.Where(x => (x.Operation == OperationType.Modify) && !x.IsPrivate).ToList();
            var syncedSources = 0;
            // Instrumental deletes are not counted. Example: 3 deletes, 4 adds and 2 modifications
            // give a total of 9, with progress reaching 3 after Delete and 7 after Add.
            var totalSyncSources = deleteSources.Count + addSources.Count + updateSources.Count;

            _syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncSourcesFormatter, syncedSources, totalSyncSources), totalSyncSources);

            // The null-conditional skips this stage when SyncManager has no instrumental delete
            // maps. Delete's returned count feeds Add, but Update's count is discarded because no
            // stage follows it.
            this.InstrumentalDelete(_syncManager.InstumentalDeleteMaps?.SourcesAtmIds, numberItemsInRequest, ftmSyncState.TreeId, decreaseTaskCount);
            syncedSources = this.Delete(deleteSources, numberItemsInRequest, totalSyncSources, syncedSources, ftmSyncState.TreeId, decreaseTaskCount);
            syncedSources = this.Add(addSources, sourceGidAMT, repoGidAMT, syncedSources, totalSyncSources, decreaseTaskCount);
            this.Update(updateSources, repoGidAMT, syncedSources, totalSyncSources, decreaseTaskCount);

            // Runs after Add, whose UpdateProjectSources call may have replaced _project, so newly
            // assigned AmtIds are read here; keys already in the map keep their existing values.
            foreach (Source source in _project.Sources)
            {
                if (!sourceGidAMT.ContainsKey(source.Id))
                {
                    sourceGidAMT.Add(source.Id, source.AmtId);
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Sends delete entries for AMT ids held in SyncManager's instrumental delete maps. It uses
        /// the same batching and retry as Delete but reports no progress. Error responses are
        /// logged and skipped, while non-429 exceptions propagate to the caller.
        /// </summary>
        private void InstrumentalDelete(List<string> instrumentalDeleteIds, int numberItemsInRequest, long treeId, Action decreaseTaskCount)
        {
            if (instrumentalDeleteIds == null || !instrumentalDeleteIds.Any())
            {
                return;
            }

            var updateRequests = new List<API3UpdateContainerRequest>();

            API3UpdateContainerRequest request = new API3UpdateContainerRequest()
            {
                Container = new Container()
                {
                    Sources = new List<CitationSource>(),
                }
            };

            // Batching example: 5 ids with numberItemsInRequest 2 produce requests of 2, 2 and 1.
            // A size of zero or less never equals count after the increment, so all ids then go
            // into one request.
            var count = 0;
            foreach (var amtId in instrumentalDeleteIds)
            {
                var citationSourceToDelete = new CitationSource
                {
                    Us = EntityBase.UsEnum.Delete,
                    Gid = GidHelper.GenerateGID(amtId, "9001", treeId.ToString()),
                };
                request.Container.Sources.Add(citationSourceToDelete);

                count++;
                if (count == numberItemsInRequest)
                {
                    updateRequests.Add(request);
                    count = 0;

                    request = new API3UpdateContainerRequest()
                    {
                        Container = new Container()
                        {
                            Sources = new List<CitationSource>(),
                        }
                    };
                }
            }

            // Adds the trailing partial batch. When the last batch was exactly full, it was
            // already queued and the fresh empty request it left behind is dropped here.
            if (request.Container.Sources.Count > 0)
            {
                updateRequests.Add(request);
            }

            foreach (API3UpdateContainerRequest actualRequest in updateRequests)
            {
                var isInThrottle = false;
                UpdateContainerResponse response = null;
                // The flag is reset on each pass, so only a 429 repeats the send. A new provider
                // is built for every attempt, but the request object stays the same.
                do
                {
                    isInThrottle = false;
                    TimeSpan ts = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref ts))
                    {
                        _onWaitingFenbera429Response.Invoke();
                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                        {
                            throw new TreeWasModifiedException();
                        }
                    }

                    var updateContainerProvider = new UpdateContainerProvider(actualRequest);
                    try
                    {
                        response = updateContainerProvider.SendRequest();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            // Lets the caller react to the 429 before the loop consults the
                            // throttle manager again and resends.
                            decreaseTaskCount.Invoke();

                            isInThrottle = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                while (isInThrottle);

                // Success means a non-null response without errors. Anything else is logged under
                // one Guid, and the loop moves on to the next batch instead of throwing.
                if (response != null && (response.Errors == null || !response.Errors.Any()))
                {
                    continue;
                }
                Log(actualRequest, response, "Error instrumental deleting Source");
            }
        }

        /// <summary>
        /// Deletes the given sources by their AmtId, using the same batching and retry loop as
        /// InstrumentalDelete. Returns syncedSources increased by the size of each batch sent, or
        /// unchanged when the list is empty.
        /// </summary>
        private int Delete(List<Source> deleteSourceList, int numberItemsInRequest, int totalSyncSources, int syncedSources, long treeId, Action decreaseTaskCount)
        {
            if (deleteSourceList == null || !deleteSourceList.Any())
            {
                return syncedSources;
            }

            var updateRequests = new List<API3UpdateContainerRequest>();

            API3UpdateContainerRequest request = new API3UpdateContainerRequest()
            {
                Container = new Container()
                {
                    Sources = new List<CitationSource>(),
                }
            };

            var count = 0;
            foreach (var source in deleteSourceList)
            {
                var citationSourceToDelete = new CitationSource
                {
                    Us = EntityBase.UsEnum.Delete,
                    Gid = GidHelper.GenerateGID(source.AmtId, "9001", treeId.ToString()),
                };
                request.Container.Sources.Add(citationSourceToDelete);

                count++;
                if (count == numberItemsInRequest)
                {
                    updateRequests.Add(request);
                    count = 0;

                    request = new API3UpdateContainerRequest()
                    {
                        Container = new Container()
                        {
                            Sources = new List<CitationSource>(),
                        }
                    };
                }
            }

            if (request.Container.Sources.Count > 0)
            {
                updateRequests.Add(request);
            }

            foreach (API3UpdateContainerRequest actualRequest in updateRequests)
            {
                var isInThrottle = false;
                UpdateContainerResponse response = null;
                do
                {
                    isInThrottle = false;
                    TimeSpan ts = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref ts))
                    {
                        _onWaitingFenbera429Response.Invoke();
                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                        {
                            throw new TreeWasModifiedException();
                        }
                    }

                    var updateContainerProvider = new UpdateContainerProvider(actualRequest);
                    try
                    {
                        response = updateContainerProvider.SendRequest();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount.Invoke();

                            isInThrottle = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                while (isInThrottle);

                if (response == null || (response.Errors != null && response.Errors.Any()))
                {
                    Log(actualRequest, response, "Error delete Source");
                }

                // Progress advances by the batch size whether or not the response had errors, so
                // the count still reaches its share of the total when some deletes failed.
                syncedSources += actualRequest.Container.Sources.Count;
                _syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncSourcesFormatter, syncedSources, totalSyncSources), syncedSources);
            }

            return syncedSources;
        }

        /// <summary>
        /// Creates sources in batches built by the writer. Each batch is a Dummy request, whose
        /// response maps request Gids to server Gids, followed by the Actual request, rewritten to
        /// use those Gids. The mapping is imported into SyncManager per batch and applied to the
        /// project at the end.
        /// </summary>
        private int Add(List<Source> addSourceList, Dictionary<string, string> sourceGidAMT, Dictionary<string, string> repoGidAMT, int syncedSources, int totalSyncSources, Action decreaseTaskCount)
        {
            if (addSourceList == null || !addSourceList.Any())
            {
                return syncedSources;
            }

            var isInThrottle = false;
            // Resets the writer before the first IncrementCreateSources call. Update does the same
            // on the shared writer, so the two stages don't interfere.
            _writer.ClearIndex();
            // Null when settings or the id are missing; the value is handed to the writer as it
            // is.
            var clientId = this._syncManager.GetSettings()?.FTMSyncID;
            // Collects the Gid map of every batch for UpdateProjectSources at the end.
            // Dictionary.Add throws if a key reappears in a later batch, so keys must be unique
            // across the whole add run.
            var responseGidMap = new Dictionary<string, Gid>();

            PairAPI3ContainerRequest actualRequest = _writer.IncrementCreateSources(addSourceList, repoGidAMT, clientId);
            // Each pass asks the writer for the next pair, and the loop ends only when it returns
            // null or a pair whose IsValid is false.
            while (actualRequest != null && actualRequest.IsValid)
            {
                UpdateContainerResponse firstResponse = null;
                AddCitationSourcesResponse response;

                do
                {
                    isInThrottle = false;
                    TimeSpan ts = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref ts))
                    {
                        _onWaitingFenbera429Response.Invoke();
                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                        {
                            throw new TreeWasModifiedException();
                        }
                    }

                    var provider = new UpdateContainerProvider(actualRequest.Dummy);
                    try
                    {
                        firstResponse = provider.SendRequest();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount.Invoke();

                            isInThrottle = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                while (isInThrottle);

                // Stays null when the send produced no response or the response carried no add
                // result; only logging and progress then apply to this batch.
                response = firstResponse?.AddCitationSourcesResponse;

                if (firstResponse == null || (firstResponse.Errors != null && firstResponse.Errors.Any()) || (response != null && response.Errors != null && response.Errors.Any()))
                {
                    Log(actualRequest.Dummy, firstResponse, "Error add Source (Dummy stage)");
                }

                // Without a GidMap the Actual request is never sent, yet the batch still counts
                // toward progress below.
                if (response?.GidMap != null)
                {
                    var amtMap = new Dictionary<string, string>();
                    foreach (var entry in response.GidMap)
                    {
                        responseGidMap.Add(entry.Key, entry.Value);

                        // Keys come from the request Gid string wrapped in a Gid with a null
                        // second argument, and values from the server Gid, both reduced to
                        // identifiers before ImportSourceMapping records them with the current UTC
                        // time.
                        amtMap.Add(GidHelper.GetIdentifier(new Gid(entry.Key, null)), GidHelper.GetIdentifier(entry.Value));
                    }

                    this._syncManager.ImportSourceMapping(amtMap, DateTime.UtcNow, DateTime.UtcNow);

                    List<string> sourceAmtIdsUpdated = new List<string>();
                    // Rewrites Gids in place in the Actual request so the second send targets the
                    // server-assigned entities. The lookup uses the map accumulated across all
                    // batches, and sources whose Gid.V is absent keep their original Gid.
                    foreach (CitationSource source in actualRequest.Actual.Container.Sources)
                    {
                        if (responseGidMap.ContainsKey(source.Gid.V))
                        {
                            source.Gid = responseGidMap[source.Gid.V];
                            var amtId = GidHelper.GetIdentifier(source.Gid);
                            sourceAmtIdsUpdated.Add(amtId);
                        }
                    }

                    UpdateContainerResponse secondResponse = null;
                    do
                    {
                        isInThrottle = false;

                        TimeSpan ts = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref ts))
                        {
                            _onWaitingFenbera429Response.Invoke();
                            if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                            {
                                throw new TreeWasModifiedException();
                            }
                        }

                        var provider = new UpdateContainerProvider(actualRequest.Actual);
                        try
                        {
                            secondResponse = provider.SendRequest();
                        }
                        catch (Exception ex)
                        {
                            if (ex.Is429TooManyRequestsError())
                            {
                                decreaseTaskCount.Invoke();

                                isInThrottle = true;
                            }
                        }
                    }
                    while (isInThrottle);

                    if (secondResponse == null || (secondResponse.Errors != null && secondResponse.Errors.Any()))
                    {
                        Log(actualRequest.Actual, secondResponse, "Error add Source (Actual stage)");
                    }
                    else
                    {
                        // Only a clean Actual response passes these AMT ids to
                        // SetSourceIsTemplateToNull; a failed one leaves them as they were and is
                        // only logged.
                        this._syncManager.SetSourceIsTemplateToNull(sourceAmtIdsUpdated);
                    }
                }

                // Progress counts the Dummy request's sources, the batch as the writer built it.
                syncedSources += actualRequest.Dummy.Container.Sources.Count;
                _syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncSourcesFormatter, syncedSources, totalSyncSources), syncedSources);

                actualRequest = _writer.IncrementCreateSources(addSourceList, repoGidAMT, clientId);
            }

            // Applies the accumulated Gid map to the project and the source map through ref
            // arguments, which is why _project can't be readonly.
            _writer.UpdateProjectSources(responseGidMap, ref _project, ref sourceGidAMT);
            return syncedSources;
        }

        /// <summary>
        /// Sends modified sources in batches from the writer's ModifySources until it returns null.
        /// Every batch is counted toward progress, but only successful ones mark their sources
        /// through SetSourceIsTemplateToNull.
        /// </summary>
        private void Update(List<Source> updateSourceList, Dictionary<string, string> repoGidAMT, int syncedSources, int totalSyncSources, Action decreaseTaskCounts)
        {
            if (updateSourceList == null || !updateSourceList.Any())
            {
                return;
            }

            _writer.ClearIndex();
            var actualRequest = _writer.ModifySources(updateSourceList, repoGidAMT);
            while (actualRequest != null)
            {
                UpdateContainerResponse response = null;

                var isInThrottle = false;
                do
                {
                    isInThrottle = false;
                    TimeSpan ts = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref ts))
                    {
                        _onWaitingFenbera429Response.Invoke();
                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                        {
                            throw new TreeWasModifiedException();
                        }
                    }

                    var provider = new UpdateContainerProvider(actualRequest);
                    try
                    {
                        response = provider.SendRequest();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            decreaseTaskCounts.Invoke();

                            isInThrottle = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                while (isInThrottle);

                if (response == null || (response.Errors != null && response.Errors.Any()))
                {
                    Log(actualRequest, response, "Error update Source");
                }
                else
                {
                    // Container may be null here, and GetAmtIdsUpdated then yields an empty list,
                    // so SetSourceIsTemplateToNull still gets a non-null argument.
                    List<string> sourceAmtIdsUpdated = this.GetAmtIdsUpdated(actualRequest.Container?.Sources); 
                    this._syncManager.SetSourceIsTemplateToNull(sourceAmtIdsUpdated);
                }

                syncedSources += actualRequest.Container.Sources.Count;
                _syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncSourcesFormatter, syncedSources, totalSyncSources), syncedSources);

                // Relies on the writer to advance past the batch just sent; the loop has no other
                // exit than a null result or an exception.
                actualRequest = _writer.ModifySources(updateSourceList, repoGidAMT);
            }
        }

        /// <summary>
        /// Returns the identifiers in the order of the given sources, or an empty list for null, so
        /// callers never receive null.
        /// </summary>
        private List<string> GetAmtIdsUpdated(List<CitationSource> sources)
        {
            List<string> sourceAmtIdsUpdated = new List<string>();

            if (sources != null)
            {
                foreach (CitationSource source in sources)
                {
                    sourceAmtIdsUpdated.Add(GidHelper.GetIdentifier(source.Gid));
                }
            }

            return sourceAmtIdsUpdated;
        }

        private  void Log(UpdateContainerRequest request, UpdateContainerResponse response, string message)
        {
            // One Guid prefixes both entries, so a request line and its response line can be
            // matched in the sync log; a null request or response logs empty text after the
            // message.
            var guidNumber = Guid.NewGuid();
            SyncLog.AddLogEntry($"{guidNumber} {message}: {request?.ToJson() ?? string.Empty}", null);
            SyncLog.AddLogEntry($"{guidNumber} {message}: {response?.ToJson() ?? string.Empty}", null);
        }
        #endregion
    }
}
