/*
 * Pushes a project's citation changes to the online tree through the API3 update-container
 * service. Upload counts the pending deletes, adds and modifies to size a progress block, then
 * runs four phases in a fixed order: instrumental deletes, deletes, two-stage adds and
 * modifications. Every phase sends its batches through the same loop, which first checks the
 * shared throttle manager, aborts if the online tree changed during throttling, and resends the
 * same batch after a 429. Add imports server-assigned identifiers into the sync manager's citation
 * mapping before Update runs, and both draw their batches from the shared writer after clearing
 * its index. Error responses are logged and the phase moves on to the next batch.
 */
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using FTM.Sync.Shared.API3;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.SyncService;
using Citation = Sync.BRATAVO.Model.Citation;
using DataCitation = FTM.Sync.Data.Citation;

namespace FTM.Sync.Manager.Tasks
{
    /// <summary>
    /// Holds the project, sync manager, writer and throttle callbacks that all upload phases share,
    /// so one instance serves one Upload run over one project.
    /// </summary>
    public class ProjectUploaderCitations
    {
        /// <summary>
        /// Not readonly because Add passes it by ref to the writer's
        /// IncrementUpdateProjectCitations, which C# forbids for a readonly field outside the
        /// constructor.
        /// </summary>
        private Project _project;
        private readonly SyncManager _syncManager;
        private readonly AP3TreesDataWriter _writer;
        /// <summary>
        /// Invoked before a send whenever API3ThrottleManager reports that a throttle is active.
        /// </summary>
        private Action _onWaitingFenbera429Response;
        /// <summary>
        /// Returning true makes any phase throw TreeWasModifiedException instead of sending, which
        /// ends the whole upload.
        /// </summary>
        private Func<bool> _wasOnlineTreeChangedSinceThrottleStart;

        /// <summary>
        /// Stores the arguments without checks; a null callback only fails when a throttle is
        /// active and .Invoke is reached.
        /// </summary>
        public ProjectUploaderCitations(Project project, SyncManager syncManager, AP3TreesDataWriter writer, Action onWaitingFenbera429Response, Func<bool> wasOnlineTreeChangedSinceThrottleStart)
        {
            _project = project;
            _syncManager = syncManager;
            _writer = writer;
            _onWaitingFenbera429Response = onWaitingFenbera429Response;
            _wasOnlineTreeChangedSinceThrottleStart = wasOnlineTreeChangedSinceThrottleStart;
        }

        /// <summary>
        /// Upload counts work across all people before sending anything, so the progress total is
        /// fixed up front. Only Delete, Add and Update advance the progress count; instrumental
        /// deletes do not. Example: a person with an AmtId and three citations (one Add, one
        /// Modify, one Delete that has an AmtId) with no artifact reference changes gives 1 + 1 + 1
        /// = 3. If that person has a changed artifact reference, all three citations count as
        /// modified, for 1 + 1 + 3 = 5.
        /// </summary>
        public void Upload(Dictionary<string, string> sourceGidAMT, Dictionary<string, string> repoGidAMT, int numberItemsInRequest, Action decreaseTaskCount)
        {
            var state = _syncManager.GetCurrentState();

            var deletedCitationsList = new List<DataCitation>();
            var totalAddedCitations = 0;
            var totalCitationsModifiedPerson = 0;

            // ToList takes a snapshot of the matching people before any counting starts.
            foreach (var person in _project.People.Where(x => x.Citations != null && x.Citations.Count > 0).ToList())
            {
                // Private citations are sent as deletes too, but only if they already have an
                // AmtId; citations never uploaded have nothing online to remove.
                var tempDeletedCitationsList = person.Citations.Where(x => (x.Operation == OperationType.Delete || x.IsPrivate) && !string.IsNullOrWhiteSpace(x.AmtId)).ToList();

                if (!string.IsNullOrEmpty(person.AmtId))
                {
                    // True when any artifact holds a citation reference whose operation is neither
                    // None nor Identify.
                    var hasChangesInArtifactReferences = person.Artifacts.Count(
                        a => a.CitationReferences.FirstOrDefault(
                            cr => cr.Operation != OperationType.None && cr.Operation != OperationType.Identify)
                        != null
                        ) > 0;

                    // When artifact references changed, every citation of the person is counted as
                    // modified, not just those marked Modify, so one citation can be counted both
                    // here and as added.
                    totalCitationsModifiedPerson += person.Citations.Count(x => x.Operation == OperationType.Modify || hasChangesInArtifactReferences);
                }

                // Added citations are counted even for people without an AmtId, whereas
                // modifications are only counted for people that have one.
                totalAddedCitations += person.Citations.Count(c => c.Operation == OperationType.Add);
                if (tempDeletedCitationsList != null && tempDeletedCitationsList.Count > 0)
                {
                    deletedCitationsList.AddRange(tempDeletedCitationsList);
                }
            }

            var totalSyncCitationsFinal = deletedCitationsList.Count + totalAddedCitations + totalCitationsModifiedPerson;
            var totalSyncCitations = totalSyncCitationsFinal;
            var syncedCitations = 0;

            // Opens the progress block at 0 of the computed total; the later phases report against
            // this same total.
            _syncManager.OnCurrentProgressIsBlock(string.Format(GlobalStrings.SyncCitationsFormatter, syncedCitations, totalSyncCitations), totalSyncCitations);

            // The null-conditional passes null when the sync manager has no delete maps;
            // InstrumentalDelete then returns at once.
            InstrumentalDelete(_syncManager.InstumentalDeleteMaps?.CitationsAtmIds, numberItemsInRequest, state.TreeId, decreaseTaskCount);
            // Each phase receives the running count and returns it, so progress accumulates across
            // Delete and Add.
            syncedCitations = Delete(deletedCitationsList, numberItemsInRequest, totalSyncCitations, syncedCitations, state, decreaseTaskCount);

            syncedCitations = Add(sourceGidAMT, totalSyncCitations, syncedCitations, decreaseTaskCount);
            // Update runs after Add, so citations just created have their mapping imported before
            // modifications are built.
            Update(sourceGidAMT, totalSyncCitations, syncedCitations, decreaseTaskCount);
        }

        /// <summary>
        /// Deletes the citations whose ids the sync manager listed as instrumental deletes, in
        /// batches of numberItemsInRequest. It does not report progress. A failed batch is logged
        /// and the next batch is still sent.
        /// </summary>
        private void InstrumentalDelete(List<string> instrumentalDeleteIds, int numberItemsInRequest, long treeId, Action decreaseTaskCount)
        {
            // Null or empty input sends no request.
            if (instrumentalDeleteIds == null || !instrumentalDeleteIds.Any())
            {
                return;
            }

            List<API3UpdateContainerRequest> updateRequestsDelete = new List<API3UpdateContainerRequest>();

            API3UpdateContainerRequest updateContainerRequest = new API3UpdateContainerRequest { Container = new Container { Citations = new List<Citation>() } };
            int cont = 0;
            foreach (string amtId in instrumentalDeleteIds)
            {
                var citation = new Citation()
                {
                    Us = Citation.UsEnum.Delete,
                    Gid =  GidHelper.GenerateGID(amtId, "9000", treeId.ToString())
                };
                updateContainerRequest.Container.Citations.Add(citation);

                cont++;
                // Batch closes when it reaches numberItemsInRequest: five ids with a size of 2
                // give batches of 2, 2 and 1. With a size of 0 or less cont never equals it, so
                // all ids land in one batch.
                if (cont == numberItemsInRequest)
                {
                    updateRequestsDelete.Add(updateContainerRequest);
                    cont = 0;
                    updateContainerRequest = new API3UpdateContainerRequest { Container = new Container { Citations = new List<Citation>() } };
                }
            }

            // Flushes the last, partly filled batch; without this the remainder would never be
            // sent.
            if (updateContainerRequest.Container.Citations.Count > 0)
            {
                updateRequestsDelete.Add(updateContainerRequest);
            }

            foreach (API3UpdateContainerRequest updateContainerRequestDelete in updateRequestsDelete)
            {
                UpdateContainerResponse response = null;
                bool tooManyRequestsError;
                do
                {
                    tooManyRequestsError = false;
                    TimeSpan throttleTimeRemaining = TimeSpan.Zero;
                    // Checked before every attempt, including resends after a 429, so each retry
                    // waits for the callback and rechecks for online changes.
                    if (API3ThrottleManager.Instance.IsInThrottle(ref throttleTimeRemaining))
                    {
                        _onWaitingFenbera429Response.Invoke();

                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                        {
                            throw new TreeWasModifiedException();
                        }
                    }

                    UpdateContainerProvider updateContainerProvider = new UpdateContainerProvider(updateContainerRequestDelete);
                    try
                    {
                        response = updateContainerProvider.SendRequest();
                    }
                    catch (Exception webException)
                    {
                        // A 429 calls decreaseTaskCount and loops to resend the same batch; any
                        // other exception ends the method and the whole upload.
                        if (webException.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount();
                            tooManyRequestsError = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                while (tooManyRequestsError);

                // A null response or one carrying errors is logged only, not thrown.
                if (response == null || (response.Errors != null && response.Errors.Any()))
                {
                    Log(updateContainerRequestDelete, response, "Error instrumental deleting Citation");
                }
            }
        }

        /// <summary>
        /// Sends delete requests for the citations gathered by Upload, batched and throttled
        /// exactly like InstrumentalDelete, and returns syncedCitations increased by each sent
        /// batch's size.
        /// </summary>
        private int Delete(List<DataCitation> deletedCitationsList, int numberItemsInRequest, int totalSyncCitations, int syncedCitations, FtmSyncState state, Action decreaseTaskCount)
        {
            List<API3UpdateContainerRequest> updateRequestsDelete = new List<API3UpdateContainerRequest>();

            API3UpdateContainerRequest updateContainerRequest = new API3UpdateContainerRequest { Container = new Container { Citations = new List<Citation>() } };
            int cont = 0;
            foreach (DataCitation deleteCitation in deletedCitationsList)
            {
                var citation = new Citation()
                {
                    Us = Citation.UsEnum.Delete,
                    Gid = GidHelper.GenerateGID(deleteCitation.AmtId, "9000", state.TreeId.ToString())
                };
                updateContainerRequest.Container.Citations.Add(citation);

                cont++;
                if (cont == numberItemsInRequest)
                {
                    updateRequestsDelete.Add(updateContainerRequest);
                    cont = 0;
                    updateContainerRequest = new API3UpdateContainerRequest { Container = new Container { Citations = new List<Citation>() } };
                }
            }

            if (updateContainerRequest.Container.Citations.Count > 0)
            {
                updateRequestsDelete.Add(updateContainerRequest);
            }

            foreach (API3UpdateContainerRequest updateContainerRequestDelete in updateRequestsDelete)
            {
                UpdateContainerResponse response = null;
                bool tooManyRequestsError;
                do
                {
                    tooManyRequestsError = false;
                    TimeSpan throttleTimeRemaining = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref throttleTimeRemaining))
                    {
                        _onWaitingFenbera429Response.Invoke();

                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                        {
                            throw new TreeWasModifiedException();
                        }
                    }

                    UpdateContainerProvider updateContainerProvider = new UpdateContainerProvider(updateContainerRequestDelete);
                    try
                    {
                        response = updateContainerProvider.SendRequest();
                    }
                    catch (Exception webException)
                    {
                        if (webException.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount();
                            tooManyRequestsError = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                while (tooManyRequestsError);

                if (response == null || (response.Errors != null && response.Errors.Any()))
                {
                    Log(updateContainerRequestDelete, response, "Error delete Citation");
                }

                // Progress advances by the batch size even when the batch was logged as an error.
                syncedCitations += updateContainerRequestDelete.Container.Citations.Count;
                _syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncCitationsFormatter, syncedCitations, totalSyncCitations), syncedCitations);
            }
            return syncedCitations;
        }

        /// <summary>
        /// Adds new citations in two stages per pair that the writer builds: the Dummy request
        /// creates them and returns a map from temporary GID values to real GIDs, then the Actual
        /// request is rewritten with the real GIDs and sent. The mapping found along the way is
        /// imported into the sync manager and finally handed back to the writer.
        /// </summary>
        private int Add(Dictionary<string, string> sourceGidAMT, int totalSyncCitations, int syncedCitations, Action decreaseTaskCount)
        {
            // Filled by the writer: keys are temporary identifiers and values are the local ids
            // they stand for.
            var _amtIdsWithTempId = new Dictionary<string, string>();
            // Filled by the writer with the local-to-online mapping entries that Stage #1 pairs
            // are added to when imported.
            var _mappingsToImport = new Dictionary<string, string>();
            // Accumulates across all pairs; each ImportCitationsMapping call receives everything
            // collected so far.
            var _idPairImportList = new Dictionary<string, string>();
            bool tooManyRequestsError = false;

            // Cleared before the IncrementCreatePersonCitations loop; Update clears it again
            // before its own loop.
            _writer.ClearIndex();
            // projectId is null when the sync manager returns no settings.
            var projectId = _syncManager.GetSettings()?.FTMSyncID;
            List<PairAPI3ContainerRequest> updateContainerRequestsDummyAndFinal = new List<PairAPI3ContainerRequest>();
            PairAPI3ContainerRequest pairRequest = _writer.IncrementCreatePersonCitations(
                _project.People,
                sourceGidAMT,
                _amtIdsWithTempId,
                _mappingsToImport,
                projectId);

            // Builds every pair before sending any; the loop stops at the first null or invalid
            // pair.
            while (pairRequest != null && pairRequest.IsValid)
            {
                updateContainerRequestsDummyAndFinal.Add(pairRequest);
                pairRequest = _writer.IncrementCreatePersonCitations(
                    _project.People,
                    sourceGidAMT,
                    _amtIdsWithTempId,
                    _mappingsToImport,
                    projectId);
            }

            foreach (var pair in updateContainerRequestsDummyAndFinal)
            {
                UpdateContainerResponse responseDummy = null;
                do
                {
                    tooManyRequestsError = false;
                    TimeSpan throttleTimeRemaining = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref throttleTimeRemaining))
                    {
                        _onWaitingFenbera429Response.Invoke();

                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                        {
                            throw new TreeWasModifiedException();
                        }
                    }

                    // Stage #1: sends the Dummy request with the same throttle and 429 handling as
                    // Delete.
                    UpdateContainerProvider updateContainerProvider1 = new UpdateContainerProvider(pair.Dummy);
                    try
                    {
                        responseDummy = updateContainerProvider1.SendRequest();
                    }
                    catch (Exception webException)
                    {
                        if (webException.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount();
                            tooManyRequestsError = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                while (tooManyRequestsError);

                if (responseDummy == null || (responseDummy.Errors != null && responseDummy.Errors.Any()))
                {
                    Log(pair.Dummy, responseDummy, "Error add Citation (Stage #1)");
                }

                // Progress counts the Dummy batch size, so each added citation is counted once
                // even though it is sent twice.
                syncedCitations += pair.Dummy.Container.Citations.Count;
                _syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncCitationsFormatter, syncedCitations, totalSyncCitations), syncedCitations);
                var gidMapFromResponse = responseDummy?.AddCitationsResponse?.GidMap;

                // Without a GID map the Actual request of this pair is never sent.
                if (gidMapFromResponse != null)
                {
                    foreach (var item in gidMapFromResponse)
                    {
                        // Extracts the identifier from the temporary GID so it can be matched to
                        // the writer's temporary ids.
                        string keyAmtIdNull = GidHelper.GetIdentifier(new Gid(item.Key)); //gid.v with temp_id
                        if (_amtIdsWithTempId.ContainsKey(keyAmtIdNull))
                        {
                            // Maps the local id to the server-assigned identifier. Dictionary.Add
                            // throws if the same local id arrives twice.
                            _idPairImportList.Add(_amtIdsWithTempId[keyAmtIdNull], GidHelper.GetIdentifier(item.Value));
                        }
                    }

                    _syncManager.ImportCitationsMapping(_mappingsToImport, _idPairImportList, DateTime.UtcNow, DateTime.UtcNow);

                    var idsUpdated = new List<string>();
                    foreach (var item in pair.Actual.Container.Citations)
                    {
                        // Swaps each temporary GID in the Actual request for the real one returned
                        // by Stage #1, so Stage #2 updates the created citations.
                        if (gidMapFromResponse.ContainsKey(item.Gid.V))// set amt id
                        {
                            item.Gid = gidMapFromResponse[item.Gid.V];
                            string amtId = GidHelper.GetIdentifier(item.Gid);
                            idsUpdated.Add(amtId); //to set null is_template
                        }
                    }

                    UpdateContainerResponse responseFinal = null;

                    do
                    {
                        tooManyRequestsError = false;
                        TimeSpan throttleTimeRemaining = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref throttleTimeRemaining))
                        {
                            _onWaitingFenbera429Response.Invoke();

                            if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                            {
                                throw new TreeWasModifiedException();
                            }
                        }

                        // Stage #2 uses the same throttle and 429 handling as Stage #1.
                        UpdateContainerProvider updateContainerProvider2 = new UpdateContainerProvider(pair.Actual);

                        try
                        {
                            responseFinal = updateContainerProvider2.SendRequest();
                        }
                        catch (Exception webException)
                        {
                            if (webException.Is429TooManyRequestsError())
                            {
                                decreaseTaskCount();
                                tooManyRequestsError = true;
                            }
                            else if (webException.IsWebExceptionStatus(WebExceptionStatus.ProtocolError))
                            {
                                // On an HTTP protocol error the batch is resent one citation at a
                                // time; any failure there throws out of this method, and on return
                                // responseFinal is still null.
                                TryUploadCitationsUpdatesContainerOneByOne(pair.Actual);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    while (tooManyRequestsError);

                    // IsTemplate is only reset to null for citations whose Stage #2 response came
                    // back without errors.
                    if (responseFinal == null || (responseFinal.Errors != null && responseFinal.Errors.Any()))
                    {
                        Log(pair.Actual, responseFinal, "Error add Citation (Stage #2)");
                    }
                    else
                    {
                        _syncManager.SetCitationsIsTemplateToNull(idsUpdated);
                    }
                }
            }

            var addedCitations = new Dictionary<string, List<Tuple<string, string, int>>>();
            var addedCitationsPrivate = new Dictionary<string, List<string>>();
            // After all pairs, the writer receives the project by ref together with the collected
            // id pairs and fills the two dictionaries, which are then stored on the writer.
            _writer.IncrementUpdateProjectCitations(ref _project, ref addedCitations, ref addedCitationsPrivate, _idPairImportList);
            _writer.FactToCitations = addedCitations;
            _writer.FactToCitationsDeleted = addedCitationsPrivate;
            _writer.RemoveFromEmptyNames(_mappingsToImport);
            return syncedCitations;
        }

        /// <summary>
        /// Sends each citation of updateRequest in its own request, stopping at the first one that
        /// fails.
        /// </summary>
        public static void TryUploadCitationsUpdatesContainerOneByOne(API3UpdateContainerRequest updateRequest)
        {
            foreach (var item in updateRequest.Container.Citations)
            {
                API3UpdateContainerRequest updateRequestItem = null;
                UpdateContainerResponse updateResponseItem = null;
                try
                {
                    // Each single-item request is marked as retryable and its provider is set to
                    // download information.
                    updateRequestItem = new API3UpdateContainerRequest { UpdateContainerCanBeRetry = true };
                    updateRequestItem.Container = new Container { Citations = new List<Citation>() };
                    updateRequestItem.Container.Citations.Add(item);
                    var updateProvider = new UpdateContainerProvider(updateRequestItem) { IsDownloadInformation = true };
                    updateResponseItem = updateProvider.SendRequest();
                    if (updateResponseItem == null || (updateResponseItem.Errors != null && updateResponseItem.Errors.Any()))
                    {
                        Guid guid = Guid.NewGuid();
                        SyncLog.AddLogEntry($"{guid} Error updating citations one by one request #2 : {updateRequestItem?.ToJson() ?? string.Empty}");
                        SyncLog.AddLogEntry($"{guid} Error updating citations one by one response #2 : {updateResponseItem?.ToJson() ?? string.Empty}");
                        // Thrown inside the try, so the general catch below logs again under a new
                        // GUID and throws a fresh API3ResponseException.
                        throw new WebServiceProxies.API3.Exception.API3ResponseException(updateResponseItem);
                    }
                }
                catch (Exception ex) when (ex.Is429TooManyRequestsError())
                {
                    // 429 errors are rethrown unchanged so callers can recognise them; the general
                    // catch would otherwise wrap them.
                    throw;
                }
                catch (Exception ex)
                {
                    Guid guid = Guid.NewGuid();
                    SyncLog.AddLogEntry($"{guid} Error updating citations one by one  item request #2 : {updateRequestItem?.ToJson() ?? string.Empty}");
                    SyncLog.AddLogEntry(ex, $"{guid} Error updating citations one by one  response #2 : {updateResponseItem?.ToJson() ?? string.Empty}");
                    // The wrapped response is null when SendRequest itself threw.
                    throw new WebServiceProxies.API3.Exception.API3ResponseException(updateResponseItem);
                }
            }
        }

        /// <summary>
        /// Sends modification batches from the writer until ModifyPersonCitations returns null,
        /// with the same throttle, 429 and protocol-error handling as Add's Stage #2. Progress
        /// advances by each batch's size whatever the outcome.
        /// </summary>
        private void Update(Dictionary<string, string> sourceGidAMT, int totalSyncCitations, int syncedCitations, Action decreaseTaskCount)
        {
            _writer.ClearIndex();
            API3UpdateContainerRequest updateRequest = _writer.ModifyPersonCitations(_project.People, sourceGidAMT);
            // Each loop asks the writer for the next batch, so termination depends on the writer
            // eventually returning null.
            while (updateRequest != null)
            {
                bool tooManyRequestsError;
                UpdateContainerResponse updateResponse = null;
                do
                {
                    tooManyRequestsError = false;
                    TimeSpan throttleTimeRemaining = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref throttleTimeRemaining))
                    {
                        _onWaitingFenbera429Response.Invoke();

                        if (_wasOnlineTreeChangedSinceThrottleStart.Invoke())
                        {
                            throw new TreeWasModifiedException();
                        }
                    }

                    var updateProvider = new UpdateContainerProvider(updateRequest);
                    try
                    {
                        updateResponse = updateProvider.SendRequest();
                    }
                    catch (Exception webException)
                    {
                        if (webException.Is429TooManyRequestsError())
                        {
                            decreaseTaskCount();
                            tooManyRequestsError = true;
                        }
                        else if (webException.IsWebExceptionStatus(WebExceptionStatus.ProtocolError))
                        {
                            // A failing one-by-one upload throws out of Update; when it succeeds
                            // updateResponse stays null and the batch is logged below.
                            TryUploadCitationsUpdatesContainerOneByOne(updateRequest);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                while (tooManyRequestsError);

                if (updateResponse == null || (updateResponse.Errors != null && updateResponse.Errors.Any()))
                {
                    Log(updateRequest, updateResponse, "Error update Citation");
                }
                else
                {
                    // Only successful batches have IsTemplate reset to null, using identifiers
                    // taken from the batch's GIDs.
                    var amtIds = GetAmtIdsUpdated(updateRequest.Container?.Citations);
                    _syncManager.SetCitationsIsTemplateToNull(amtIds);
                }

                syncedCitations += updateRequest.Container.Citations.Count;
                _syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.SyncCitationsFormatter, syncedCitations, totalSyncCitations), syncedCitations);
                updateRequest = _writer.ModifyPersonCitations(_project.People, sourceGidAMT);
            }
        }

        /// <summary>
        /// Returns the identifier of each citation's GID in order; null input yields an empty list.
        /// </summary>
        private List<string> GetAmtIdsUpdated(List<Citation> citations)
        {
            var amtIds = new List<string>();
            if (citations != null)
            {
                foreach (var citation in citations)
                {
                    amtIds.Add(GidHelper.GetIdentifier(citation.Gid));
                }
            }
            return amtIds;
        }

        /// <summary>
        /// Writes the request and response as two entries under one new GUID so they can be
        /// matched; a null request or response is written as an empty string.
        /// </summary>
        private void Log(UpdateContainerRequest request, UpdateContainerResponse response, string message)
        {
            Guid guid = Guid.NewGuid();
            SyncLog.AddLogEntry($"{guid} {message}: {request?.ToJson() ?? string.Empty}");
            SyncLog.AddLogEntry($"{guid} {message}: {response?.ToJson() ?? string.Empty}");
        }
    }
}
