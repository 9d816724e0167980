/*
 * Uploads a project's repository changes to the online tree through API3 update-container
 * requests, in a fixed order: a separate ID-only delete list, then deletions, additions and
 * modifications. Each request is sent inside a retry loop that honors the shared
 * API3ThrottleManager. A 429 response causes a resend of the same batch. If the online tree
 * changed while throttled, the loop throws TreeWasModifiedException. Additions are sent in two
 * stages: the Dummy request's GidMap supplies server Gids that are written into the Actual
 * request. Progress is reported to the SyncManager after each batch, and the caller's repoGidAMT
 * dictionary is filled with local-id to AmtId pairs.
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
using WebServiceProxies.SyncService;

namespace FTM.Sync.Manager.Tasks
{
    public class ProjectUploaderRepositories
    {
        /// <summary>
        /// Not readonly because Add passes it by ref to UpdateProjectRepositories, which a readonly
        /// field would not allow outside the constructor.
        /// </summary>
        private Data.Project _project;
        private readonly SyncManager _syncManager;
        private readonly AP3TreesDataWriter _writer;
        /// <summary>
        /// Invoked whenever the throttle manager reports an active throttle, before each send
        /// attempt.
        /// </summary>
        private Action _onWaitingFenbera429Response;
        /// <summary>
        /// Checked right after the throttle callback; a true result aborts the whole upload with
        /// TreeWasModifiedException.
        /// </summary>
        private Func<bool> _wasOnlineTreeChangedSinceThrottleStart;

        public ProjectUploaderRepositories(Data.Project project,
                                           SyncManager syncManager,
                                           AP3TreesDataWriter writer,
                                           Action onWaitingFenbera429Response,
                                           Func<bool> wasOnlineTreeChangedSinceThrottleStart)
        {
            _project = project;
            _syncManager = syncManager;
            _writer = writer;
            _onWaitingFenbera429Response = onWaitingFenbera429Response;
            _wasOnlineTreeChangedSinceThrottleStart = wasOnlineTreeChangedSinceThrottleStart;
        }

        /// <summary>
        /// Runs the four stages in sequence, threading the running count syncedRepos through
        /// Delete, Add and Update so progress is cumulative. repoGidAMT is both read and extended:
        /// Add may update it by ref, and the final loop fills any missing ids. decreaseTaskCount is
        /// invoked once per 429 response.
        /// </summary>
        public void Upload(Dictionary<string, string> repoGidAMT, int numberItemsInRequest, Action decreaseTaskCount)
        {
            FtmSyncState currentState = _syncManager.GetCurrentState();

            // A repository is deleted online when it is marked Delete or is private, but only if
            // it already has an AmtId; unsent repositories have nothing to delete.
            List<Data.Repository> delRepoList = _project.Repositories.Where(x => (x.Operation == OperationType.Delete || x.IsPrivate) && !string.IsNullOrWhiteSpace(x.AmtId)).ToList();
            List<Data.Repository> addRepoList = _project.Repositories.Where(x => x.Operation == OperationType.Add).ToList();
            // Private modified repositories are left out here because the delete list already
            // covers them.
            List<Data.Repository> uptRepoList = _project.Repositories.Where(x => x.Operation ==  OperationType.Modify && !x.IsPrivate).ToList();

            // The InstumentalDeleteMaps ids are not part of this total, so they do not move the
            // progress bar.
            int totalSyncRepos = delRepoList.Count + addRepoList.Count + uptRepoList.Count;
            int syncedRepos = 0;

            _syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncRepositoriesFormatter, syncedRepos, totalSyncRepos), totalSyncRepos);

            InstrumentalDelete(_syncManager.InstumentalDeleteMaps?.RepositoriesAtmIds, numberItemsInRequest, currentState.TreeId, decreaseTaskCount);
            syncedRepos = Delete(delRepoList, numberItemsInRequest, totalSyncRepos, syncedRepos, currentState.TreeId, decreaseTaskCount);
            syncedRepos = Add(addRepoList, repoGidAMT, totalSyncRepos, syncedRepos, decreaseTaskCount);
            Update(uptRepoList, totalSyncRepos, syncedRepos, decreaseTaskCount);

            // Runs after Add so that entries Add placed in repoGidAMT are kept; only ids still
            // absent get the repository's current AmtId.
            foreach (var r in _project.Repositories)
            {
                if (!repoGidAMT.ContainsKey(r.Id))
                    repoGidAMT.Add(r.Id, r.AmtId);
            }
            _syncManager.OnCurrentProgressIsMargee(GlobalStrings.UploadingDataToFenbera);
        }

        /// <summary>
        /// Deletes repositories known only by their ATM ids. The ids are split into batches of
        /// numberItemsInRequest; for example, 7 ids with a size of 3 give batches of 3, 3 and 1.
        /// With a size of 0 or less, count is at least 1 when compared and never matches, so every
        /// id ends up in one request. Errors in a response are only logged, and progress is not
        /// reported.
        /// </summary>
        private void InstrumentalDelete(List<string> instrumentalDeleteIds, int numberItemsInRequest, long treeId, Action decreaseTaskCount)
        {
            if (instrumentalDeleteIds == null || !instrumentalDeleteIds.Any()) return;
            List<API3UpdateContainerRequest> apiRequests = new List<API3UpdateContainerRequest>();
            var apiRequest = API3RequestDataFactory.CreateRepositoryRequestObject();
            int count = 0;
            foreach (string repoAtmId in instrumentalDeleteIds)
            {
                CitationRepository citationRepository = API3RequestDataFactory.TransformRepositoryObjectForDelete(repoAtmId, treeId);
                apiRequest.Container.Repositories.Add(citationRepository);
                count++;
                if (count == numberItemsInRequest)
                {
                    apiRequests.Add(apiRequest);
                    count = 0;
                    apiRequest = API3RequestDataFactory.CreateRepositoryRequestObject();
                }
            }
            // Adds the last, partly filled batch; if the count divided evenly, this request is
            // empty and is dropped.
            if (apiRequest.Container.Repositories.Count > 0)
                apiRequests.Add(apiRequest);
            foreach (API3UpdateContainerRequest request in apiRequests)
            {
                UpdateContainerResponse response = null;
                bool isTooManyRequestsError = false;
                // Retry loop: continue inside a do-while jumps to the while test, which is true
                // after a 429, so the same request is sent again. Any other exception ends the
                // upload.
                do
                {
                    // Reset on each pass so a successful send after a 429 leaves the loop.
                    isTooManyRequestsError = false;
                    TimeSpan remainingThrottleTime = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref remainingThrottleTime))
                    {
                        _onWaitingFenbera429Response.Invoke();

                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                            throw new TreeWasModifiedException();
                    }

                    var provider = new WebServiceProxies.API3.ServiceProvider.UpdateContainerProvider(request);
                    try
                    {
                        response = provider.SendRequest();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount?.Invoke();
                            isTooManyRequestsError = true;
                            continue;
                        }
                        else throw;
                    }
                } while (isTooManyRequestsError);
                // A null response, from a send that returned nothing, is neither logged nor
                // treated as a failure.
                if (response != null && response.Errors?.Any() == true) Log(request, response, "Error instrumental deleting Repo");
            }
        }

        /// <summary>
        /// Same batching and retry scheme as InstrumentalDelete, but it works on Data.Repository
        /// objects and reports progress. It returns syncedRepos plus the number of repositories
        /// sent. Repositories in a batch whose response had errors are still counted as synced.
        /// </summary>
        private int Delete(List<Data.Repository> deleteRepoList, int numberItemsInRequest, int totalSyncRepos, int syncedRepos, long treeId ,Action decreaseTaskCount)
        {
            if (deleteRepoList == null || !deleteRepoList.Any()) return syncedRepos;
            List<API3UpdateContainerRequest> apiRequests = new List<API3UpdateContainerRequest>();
            var apiRequest = API3RequestDataFactory.CreateRepositoryRequestObject();
            int count = 0;
            foreach (Data.Repository repository in deleteRepoList)
            {
                CitationRepository citationRepository = API3RequestDataFactory.TransformRepositoryObjectForDelete(repository.AmtId,treeId);
                apiRequest.Container.Repositories.Add(citationRepository);
                count++;
                if (count == numberItemsInRequest)
                {
                    apiRequests.Add(apiRequest);
                    count = 0;
                    apiRequest = API3RequestDataFactory.CreateRepositoryRequestObject();
                }
            }
            if (apiRequest.Container.Repositories.Count > 0)
                apiRequests.Add(apiRequest);
            foreach (API3UpdateContainerRequest request in apiRequests)
            {
                UpdateContainerResponse response = null;
                bool isTooManyRequestsError = false;
                do
                {
                    isTooManyRequestsError = false;
                    TimeSpan remainingThrottleTime = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref remainingThrottleTime))
                    {
                        _onWaitingFenbera429Response.Invoke();

                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                            throw new TreeWasModifiedException();
                    }

                    var provider = new WebServiceProxies.API3.ServiceProvider.UpdateContainerProvider(request);
                    try
                    {
                        response = provider.SendRequest();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount?.Invoke();
                            isTooManyRequestsError = true;
                            continue;
                        }
                        else throw;
                    }
                } while (isTooManyRequestsError);
                if (response != null && response.Errors?.Any() == true) Log(request, response, "Error delete Repo");
                // Counts the repositories in the request rather than in the response, so progress
                // advances even when the server rejected some of them.
                syncedRepos += request.Container.Repositories.Count;
                _syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncRepositoriesFormatter, syncedRepos, totalSyncRepos), syncedRepos);
            }
            return syncedRepos;
        }

        /// <summary>
        /// The writer hands out paired requests, Dummy and Actual, one batch at a time until it
        /// returns null or an invalid request. The Dummy request is sent first, and its GidMap maps
        /// each request Gid value to the Gid assigned by the server. The map is recorded, the
        /// Actual request's Gids are rewritten, and the Actual request is then sent. All mappings
        /// gathered across batches are applied to the project at the end.
        /// </summary>
        private int Add(List<Data.Repository> addRepoList, Dictionary<string, string> repoGidAMT, int totalSyncRepos, int syncedRepos, Action decreaseTaskCount)
        {
            if (addRepoList == null || !addRepoList.Any()) return syncedRepos;

            string ftmSyncId = _syncManager.GetSettings()?.FTMSyncID;
            // Resets the writer's state before the batching calls begin.
            _writer.ClearIndex();

            Dictionary<string, Gid> repoGidGID = new Dictionary<string, Gid>();

            var apiRequest = _writer.IncrementCreateRepositories(addRepoList, ftmSyncId);
            // Declared outside the for loop because both retry loops in each batch reuse it and
            // reset it at the start of every attempt.
            bool isTooManyRequestsError = false;
            for (; apiRequest != null && apiRequest.IsValid; apiRequest = _writer.IncrementCreateRepositories(addRepoList, ftmSyncId))
            {
                UpdateContainerResponse response = null;

                do
                {
                    isTooManyRequestsError = false;
                    TimeSpan remainingThrottleTime = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref remainingThrottleTime))
                    {
                        _onWaitingFenbera429Response.Invoke();

                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                            throw new TreeWasModifiedException();
                    }

                    var provider = new WebServiceProxies.API3.ServiceProvider.UpdateContainerProvider(apiRequest.Dummy);
                    try
                    {
                        response = provider.SendRequest();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount.Invoke();
                            isTooManyRequestsError = true;
                            continue;
                        }
                        else throw;
                    }
                } while (isTooManyRequestsError);

                // Progress is counted after the Dummy stage, whatever the outcome of the later
                // Actual stage.
                syncedRepos += apiRequest.Dummy.Container.Repositories.Count;
                _syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncRepositoriesFormatter, syncedRepos, totalSyncRepos), syncedRepos);

                if (response != null)
                {
                    var apiRepoResponse = response.AddCitationRepositoriesResponse;
                    // Logs if either the container response or the nested repositories response
                    // reports errors.
                    if (response != null && (response.Errors?.Any() == true || apiRepoResponse?.Errors?.Any() == true))
                        Log(apiRequest.Dummy, response, "Error add Repo (Dummy stage)");

                    if (apiRepoResponse?.GidMap != null)
                    {
                        Dictionary<string, string> repoMap = new Dictionary<string, string>();
                        foreach (var pair in apiRepoResponse.GidMap)
                        {
                            // Dictionary.Add throws if a key comes back twice, whether within one
                            // GidMap or across batches.
                            repoGidGID.Add(pair.Key, pair.Value);
                            // The mapping handed to the SyncManager holds identifier strings. The
                            // key is built from the map key wrapped in a Gid with a null second
                            // part.
                            repoMap.Add(GidHelper.GetIdentifier(new Gid(pair.Key, null)), GidHelper.GetIdentifier(pair.Value));
                        }

                        _syncManager.ImportRepositoryMapping(repoMap, DateTime.UtcNow, DateTime.UtcNow);

                        List<string> amtIdsTemplateUpdated = new List<string>();
                        // Only repositories whose Gid value appears in the map are rewritten;
                        // their new identifiers are collected so the template flag can be cleared
                        // after the Actual send succeeds.
                        foreach (var cr in apiRequest.Actual.Container.Repositories)
                        {
                            if (repoGidGID.ContainsKey(cr.Gid.V))
                            {
                                cr.Gid = repoGidGID[cr.Gid.V];
                                string amtIdTemplatedUpdated = GidHelper.GetIdentifier(cr.Gid);
                                amtIdsTemplateUpdated.Add(amtIdTemplatedUpdated);
                            }
                        }

                        UpdateContainerResponse updateContainerResponse = null;
                        do
                        {
                            isTooManyRequestsError = false;
                            TimeSpan remainingThrottleTime = TimeSpan.Zero;
                            if (API3ThrottleManager.Instance.IsInThrottle(ref remainingThrottleTime))
                            {
                                _onWaitingFenbera429Response.Invoke();

                                if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                                    throw new TreeWasModifiedException();
                            }

                            var containerProvider = new WebServiceProxies.API3.ServiceProvider.UpdateContainerProvider(apiRequest.Actual);
                            try
                            {
                                updateContainerResponse = containerProvider.SendRequest();
                            }
                            catch (Exception ex)
                            {
                                if (ex.Is429TooManyRequestsError())
                                {
                                    decreaseTaskCount.Invoke();
                                    isTooManyRequestsError = true;
                                    continue;
                                }
                                else throw;
                            }
                        } while (isTooManyRequestsError);

                        // Here a null response counts as failure, unlike the Dummy stage. continue
                        // moves the for loop to its next batch and skips clearing the template
                        // flags for this one.
                        if (updateContainerResponse == null || updateContainerResponse.Errors?.Any() == true)
                        {
                            Log(apiRequest.Actual, updateContainerResponse, "Error add Repo (Update stage)");
                            continue;
                        }
                        _syncManager.SetRepositoryIsTemplateToNull(amtIdsTemplateUpdated);
                    }
                }
            }
            // Runs once after all batches, with every mapping collected; both _project and
            // repoGidAMT are passed by ref and may be replaced.
            _writer.UpdateProjectRepositories(repoGidGID, ref _project, ref repoGidAMT);
            return syncedRepos;
        }

        /// <summary>
        /// Pulls successive modify requests from the writer until it returns null, sending each
        /// with the same throttle and 429 retry loop. Template flags are cleared only for batches
        /// without reported errors. Every batch adds to progress. Nothing is returned, because this
        /// is the last stage.
        /// </summary>
        private void Update(List<Data.Repository> updateRepoList, int totalSyncRepos, int syncedRepos, Action decreaseTaskCount)
        {
            if (updateRepoList == null || !updateRepoList.Any()) return;
            _writer.ClearIndex();

            bool isTooManyRequestsError = false;

            var apiRequest = _writer.ModifyRepositories(updateRepoList);
            while (apiRequest != null)
            {
                UpdateContainerResponse response = null;

                do
                {
                    isTooManyRequestsError = false;
                    TimeSpan remainingThrottleTime = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref remainingThrottleTime))
                    {
                        _onWaitingFenbera429Response.Invoke();

                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                            throw new TreeWasModifiedException();
                    }

                    var provider = new WebServiceProxies.API3.ServiceProvider.UpdateContainerProvider(apiRequest);
                    try
                    {
                        response = provider.SendRequest();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount?.Invoke();
                            isTooManyRequestsError = true;
                            continue;
                        }
                        else throw;
                    }
                } while (isTooManyRequestsError);

                

                // A null response falls into the else branch, so its repositories have their
                // template flag cleared as if the send had succeeded.
                if (response != null && (response.Errors?.Any() == true))
                {
                    Log(apiRequest, response, "Error update Repo");
                }
                else
                {
                    List<string> amtIdsTemplateUpdated = GetAmtIdsUpdated(apiRequest.Container?.Repositories);
                    _syncManager.SetRepositoryIsTemplateToNull(amtIdsTemplateUpdated);
                }

                // Unlike the line above, this reads Container without a null check.
                syncedRepos += apiRequest.Container.Repositories.Count;
                _syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncRepositoriesFormatter, syncedRepos, totalSyncRepos), syncedRepos);
                // Fetches the next batch; the writer tracks its own position in updateRepoList, so
                // passing the same list again moves on.
                apiRequest = _writer.ModifyRepositories(updateRepoList);
            }
        }

        /// <summary>
        /// Turns each repository Gid into its identifier string; a null list gives an empty result
        /// rather than null.
        /// </summary>
        private List<string> GetAmtIdsUpdated(List<CitationRepository> repositories)
        {
            List<string> amtIdsTemplateUpdated = new List<string>();
            if (repositories != null)
            {
                foreach (CitationRepository cr in repositories)
                {
                    string amtIdTemplatedUpdated = GidHelper.GetIdentifier(cr.Gid);
                    amtIdsTemplateUpdated.Add(amtIdTemplatedUpdated);
                }
            }
            return amtIdsTemplateUpdated;
        }

        /// <summary>
        /// Writes two log entries, the request JSON and then the response JSON, both prefixed with
        /// the same new GUID so the pair can be matched in the sync log. A null request or response
        /// is logged as an empty string.
        /// </summary>
        private void Log(UpdateContainerRequest request, UpdateContainerResponse response, string message)
        {
            var guid = Guid.NewGuid();
            SyncLog.AddLogEntry($"{guid} {message}: {request?.ToJson() ?? string.Empty}");
            SyncLog.AddLogEntry($"{guid} {message}: {response?.ToJson() ?? string.Empty}");
        }
    }
}
