/*
 * Finds citations, sources and repositories of one member tree that the server reports as created
 * and modified inside a given time window but that have no entry in the local sync table, then
 * sends delete updates for them. Citations and sources are read page by page from list endpoints,
 * with one retry of a page that fails with an API response error. Repositories come from a single
 * non-paged request. Each pass collects distinct Gids in a HashSet, splits them into update
 * requests of at most MaxCount entities, and logs failed updates without stopping. Failures while
 * listing set the shared HasErrors flag, and other exceptions also store DownloadException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;

using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using FTM.Sync.Shared;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        /// <summary>
        /// Collects qualifying citation Gids from the paged citation list, then deletes them in
        /// batches; nothing is sent when no citation qualifies.
        /// </summary>
        private void ProcessRemoveDuplicatePersonsCitations(long treeId, DateTime startupdate, DateTime endupdate)
        {
            // Holds each Gid once, so a citation repeated across pages yields only one delete
            // entity.
            HashSet<String> uniqueCitationGid = new HashSet<string>();

            var memberTreeGid = GidHelper.GenerateMemberTreeGID(GidHelper.GenerateTreeGID(treeId));
            var request = new API3IOListTreeCitations()
            {
                TreeGid = memberTreeGid,
                Options = new IOOptions(CutoffDateTime: null)
            };
            // The list cutoff is one second after the window start; _rowCount sets the page size
            // sent as Rows.
            request.Options.CutoffDateTime = startupdate.AddSeconds(1);
            request.Rows = _rowCount.ToString();

            var currentPage = 1;
            int responseCount = 0;
            int tryCountOnError = 1;
            // The loop runs while a page returned at least one citation; an empty page, or a
            // container without a citation list, leaves responseCount at 0 and ends it.
            do
            {
                // Reset each pass so a page that fails without a retry cannot carry the previous
                // page's count into the loop condition.
                responseCount = 0;
                request.Page = currentPage.ToString();
                var listCitationProvider = new BaseServiceProvider<IOBaseRequest, IOContainerResponse>(request, request);
                IOContainerResponse response;
                try
                {
                    response = listCitationProvider.SendRequest();
                    // A missing server time, or one whose year is 1 (the default DateTime), marks
                    // the response as invalid and sends it to the same handling as a server-side
                    // error.
                    if (response == null || !response.ServerDateTime.HasValue || response.ServerDateTime.Value.Year == 1)
                    {
                        throw new API3ResponseException<IOBaseRequest, IOContainerResponse>(request, response);
                    }
                }
                catch (API3ResponseException<IOBaseRequest, IOContainerResponse> e)
                {
                    SyncLog.AddLogEntry(e, "DownloadChangesTreeServiceProvider listCitationProvider.SendRequest(): result response contains error(s)");
                    var transactionIdVariable = Guid.NewGuid();
                    SyncLog.AddLogEntry(transactionIdVariable.ToString() + " " + request.ToJson());
                    if (e.Response != null)
                        SyncLog.AddLogEntry(transactionIdVariable.ToString() + " " + e.Response.ToJson());
                    // The response held by the exception is kept so it can be logged and inspected
                    // after the catch.
                    response = e.Response;
                    // tryCountOnError starts at 1, so the first failure drops it to 0 and retries.
                    // The continue in a do-while jumps to the loop test, and responseCount = 1
                    // keeps the loop going without advancing currentPage, so the same page is
                    // requested again. A second failure in a row drops it to -1 and sets
                    // HasErrors.
                    if (--tryCountOnError >= 0)
                    {
                        responseCount = 1;
                        continue;
                    }
                    else
                        HasErrors = true;
                }
                catch (Exception e)
                {
                    // Any other exception is not retried: it ends the listing and is kept in
                    // DownloadException.
                    SyncLog.AddLogEntry(e, "DownloadChangesTreeServiceProvider listCitationProvider.SendRequest(): result error(s)");
                    response = null;
                    HasErrors = true;
                    DownloadException = e;
                }

                // A page that got this far restores one retry for the next page, so the limit
                // counts consecutive failures on a page rather than failures over the whole run.
                tryCountOnError = 1;
                currentPage++;


                // HasErrors is the class-wide flag, so a value set before this method was called
                // also ends the loop after the first page. No deletes are lost here: any Gids
                // already collected are still deleted below.
                if (response?.Container == null || HasErrors)
                    break;

                {
                    if (response.Container.Citations != null)
                    {
                        responseCount += response.Container.Citations.Count;
                        foreach (var batch in response.Container.Citations)
                        {
                            // Entries with no Gid text are skipped, and Gids already collected are
                            // not checked again.
                            if (!string.IsNullOrEmpty(batch?.Gid?.V) && !uniqueCitationGid.Contains(batch.Gid.V))
                            {
                                // A citation qualifies only when both dates are present, it was
                                // created at or after startupdate, it was last modified at or
                                // before endupdate, and no local sync row maps to it.
                                if (batch.Cd != null && (DateTime)batch.Cd >= startupdate && batch.Md != null && (DateTime)batch.Md <= endupdate && !IsCitationInSyncTable(batch))
                                {
                                    uniqueCitationGid.Add(batch.Gid.V);
                                }

                            }
                        }
                    }
                }
            }
            while (responseCount != 0);


            if (uniqueCitationGid.Count > 0)
            {
                // i counts entities in the current request. When it reaches MaxCount, the request
                // is stored and a fresh one started. With MaxCount 100 and 250 Gids, three
                // requests of 100, 100 and 50 result.
                int i = 0;
                List<API3UpdateContainerRequest> updates = new List<API3UpdateContainerRequest>();
                var request_ = new API3UpdateContainerRequest();
                request_.Container = new Container();
                request_.Container.Citations = new List<Citation>();
                foreach (var citationGid in uniqueCitationGid)
                {

                    var c = new Citation()
                    {
                        Us = EntityBase.UsEnum.Delete,
                        Gid = new Gid(citationGid)
                    };
                    request_.Container.Citations.Add(c);
                    i++;
                    if (i == MaxCount)
                    {
                        updates.Add(request_);
                        i = 0;
                        request_ = new API3UpdateContainerRequest();
                        request_.Container = new Container();
                        request_.Container.Citations = new List<Citation>();
                    }
                }

                // When the Gid count is an exact multiple of MaxCount, the last fresh request is
                // empty and is not sent.
                if (request_.Container.Citations.Count > 0)
                    updates.Add(request_);

                // Requests are sent one after another. A null response or one with errors is
                // logged under a new Guid that pairs the request and response lines, and the loop
                // moves on without setting HasErrors.
                foreach (var updateContainerRequest in updates)
                {
                    var updateResponse = new UpdateContainerProvider(updateContainerRequest).SendRequest();
                    if (updateResponse != null && (updateResponse.Errors == null || !updateResponse.Errors.Any()))
                        continue;
                    var transactionIdVariable = Guid.NewGuid();
                    SyncLog.AddLogEntry(transactionIdVariable.ToString() + " Error delete Citation request : " + updateContainerRequest?.ToJson());
                    SyncLog.AddLogEntry(transactionIdVariable.ToString() + " Error delete Citation response : " + updateResponse?.ToJson());
                }
            }
        }

        /// <summary>
        /// Mirrors the citation pass for citation sources: the same cutoff, paging, single retry
        /// per page, window filter and batched deletes, but with the source sync-table check.
        /// </summary>
        private void ProcessRemoveDuplicateSources(long treeId, DateTime startupdate, DateTime endupdate)
        {
            HashSet<string> uniqueSourceGid = new HashSet<string>();

            var memberTreeGid = GidHelper.GenerateMemberTreeGID(GidHelper.GenerateTreeGID(treeId));
            var request = new API3IOListTreeCitationSources()
            {
                TreeGid = memberTreeGid,
                Options = new IOOptions(CutoffDateTime: null)
            };
            request.Options.CutoffDateTime = startupdate.AddSeconds(1);
            request.Rows = _rowCount.ToString();

            var currentPage = 1;
            int responseCount = 0;
            int tryCountOnError = 1;
            do
            {
                responseCount = 0;
                request.Page = currentPage.ToString();
                var listSourcesProvider = new BaseServiceProvider<IOBaseRequest, IOContainerResponse>(request, request);
                IOContainerResponse response;
                try
                {
                    response = listSourcesProvider.SendRequest();
                    if (response == null || !response.ServerDateTime.HasValue || response.ServerDateTime.Value.Year == 1)
                    {
                        throw new API3ResponseException<IOBaseRequest, IOContainerResponse>(request, response);
                    }
                }
                catch (API3ResponseException<IOBaseRequest, IOContainerResponse> e)
                {
                    SyncLog.AddLogEntry(e, "DownloadChangesTreeServiceProvider listSourcesProvider.SendRequest(): result response contains error(s)");
                    var transactionIdVariable = Guid.NewGuid();
                    SyncLog.AddLogEntry(transactionIdVariable.ToString() + " " + request.ToJson());
                    if (e.Response != null)
                        SyncLog.AddLogEntry(transactionIdVariable.ToString() + " " + e.Response.ToJson());
                    response = e.Response;
                    if (--tryCountOnError >= 0)
                    {
                        responseCount = 1;
                        continue;
                    }
                    else
                        HasErrors = true;
                }
                catch (Exception e)
                {
                    SyncLog.AddLogEntry(e, "DownloadChangesTreeServiceProvider listSourcesProvider.SendRequest(): result error(s)");
                    response = null;
                    HasErrors = true;
                    DownloadException = e;
                }

                tryCountOnError = 1;
                currentPage++;


                if (response?.Container == null || HasErrors)
                    break;

                {
                    // A page whose container has no source list adds nothing to responseCount,
                    // which ends the paging.
                    if (response.Container?.Sources != null)
                    {
                        responseCount += response.Container.Sources.Count;
                        foreach (var batch in response.Container.Sources)
                        {
                            // Unlike the citation pass, an entry whose Gid object is null is not
                            // skipped here; only its text value is tested.
                            if (!string.IsNullOrEmpty(batch.Gid.V) && !uniqueSourceGid.Contains(batch.Gid.V))
                            {
                                // The same date-window and sync-table test as for citations, using
                                // the source lookup.
                                if (batch.Cd != null && (DateTime)batch.Cd >= startupdate && batch.Md != null && (DateTime)batch.Md <= endupdate && !IsSourceInSyncTable(batch))
                                {
                                    uniqueSourceGid.Add(batch.Gid.V);
                                }

                            }
                        }
                    }
                }
            }
            while (responseCount != 0);


            // The same MaxCount batching as for citations, placing the delete entities in
            // Container.Sources.
            if (uniqueSourceGid.Count > 0)
            {
                int i = 0;
                List<API3UpdateContainerRequest> updates = new List<API3UpdateContainerRequest>();
                var request_ = new API3UpdateContainerRequest();
                request_.Container = new Container();
                request_.Container.Sources = new List<CitationSource>();
                foreach (var sourceGid in uniqueSourceGid)
                {

                    var c = new CitationSource()
                    {
                        Us = EntityBase.UsEnum.Delete,
                        Gid = new Gid(sourceGid)
                    };
                    request_.Container.Sources.Add(c);
                    i++;
                    if (i == MaxCount)
                    {
                        updates.Add(request_);
                        i = 0;
                        request_ = new API3UpdateContainerRequest();
                        request_.Container = new Container();
                        request_.Container.Sources = new List<CitationSource>();
                    }
                }

                if (request_.Container.Sources.Count > 0)
                    updates.Add(request_);

                foreach (var updateContainerRequest in updates)
                {
                    var updateResponse = new UpdateContainerProvider(updateContainerRequest).SendRequest();
                    if (updateResponse != null && (updateResponse.Errors == null || !updateResponse.Errors.Any()))
                        continue;
                    var transactionIdVariable = Guid.NewGuid();
                    SyncLog.AddLogEntry(transactionIdVariable.ToString() + " Error delete Source request : " + updateContainerRequest?.ToJson());
                    SyncLog.AddLogEntry(transactionIdVariable.ToString() + " Error delete Source response : " + updateResponse?.ToJson());
                }
            }
        }


        /// <summary>
        /// Handles repositories with one list request and no paging or retry. Any listing failure
        /// sets HasErrors and returns before anything is deleted.
        /// </summary>
        private void ProcessRemoveDuplicateRepositories(long treeId, DateTime startupdate, DateTime endupdate)
        {

            var uniqueRepoGids = new HashSet<String>();

            var memberTreeGid = GidHelper.GenerateMemberTreeGID(GidHelper.GenerateTreeGID(treeId));


            // The endpoint path goes in the post request, while the tree Gid travels in the
            // separate request body object.
            var listRepoRequest = new API3PostRequest("/btas/person/listcitationrepositories");
            var requestRepo = new ListCitationRepositoriesRequest(memberTreeGid);
            var responseListRepoProvider = new BaseServiceProvider<ListCitationRepositoriesRequest, ListCitationRepositoriesResponse>(listRepoRequest, requestRepo);
            ListCitationRepositoriesResponse responseCit;
            try
            {
                responseCit = responseListRepoProvider.SendRequest();

            }
            catch (API3ResponseException<ListCitationRepositoriesRequest, ListCitationRepositoriesResponse> e)
            {
                SyncLog.AddLogEntry(e, "DownloadChangesTreeServiceProvider responseListRepoProvider.SendRequest(): result response contains error(s)");
                var transactionIdVariable = Guid.NewGuid();
                SyncLog.AddLogEntry(transactionIdVariable.ToString() + " " + requestRepo.ToJson());
                if (e.Response != null)
                    SyncLog.AddLogEntry(transactionIdVariable.ToString() + " " + e.Response.ToJson());
                // A response error still keeps its response for logging, but it sets HasErrors at
                // once instead of retrying.
                responseCit = e.Response;
                HasErrors = true;
            }
            catch (Exception e)
            {
                SyncLog.AddLogEntry(e, "DownloadChangesTreeServiceProvider responseListRepoProvider.SendRequest(): result error(s)");
                responseCit = null;
                HasErrors = true;
                DownloadException = e;
            }

            // Listing stops here on cancellation or on any error, including one set before this
            // method was called, so no repository delete is sent in that case.
            if (_cancelHandled || HasErrors)
                return;


            // A null response, container or repository list leaves the set empty, so the delete
            // step is skipped.
            if (responseCit != null && responseCit.Container != null && responseCit.Container.Repositories != null)
            {
                foreach (var batch in responseCit.Container.Repositories)
                {
                    if (!string.IsNullOrEmpty(batch?.Gid?.V) && !uniqueRepoGids.Contains(batch.Gid.V))
                    {
                        // The same created/modified window and sync-table test as the other entity
                        // types, using the repository lookup.
                        if (batch.Cd != null && (DateTime)batch.Cd >= startupdate && batch.Md != null && (DateTime)batch.Md <= endupdate && !IsRepositoryInSyncTable(batch))
                        {
                            uniqueRepoGids.Add(batch.Gid.V);
                        }
                    }
                }
            }

            // Repository deletes use the same MaxCount batching and log-and-continue handling of
            // failed updates.
            if (uniqueRepoGids.Count > 0)
            {

                int i = 0;
                List<API3UpdateContainerRequest> updates = new List<API3UpdateContainerRequest>();
                var request_ = new API3UpdateContainerRequest();
                request_.Container = new Container();
                request_.Container.Repositories = new List<CitationRepository>();
                foreach (var batchGid in uniqueRepoGids)
                {
                    var c = new CitationRepository()
                    {
                        Us = EntityBase.UsEnum.Delete,
                        Gid = new Gid(batchGid)

                    };
                    request_.Container.Repositories.Add(c);
                    i++;
                    if (i == MaxCount)
                    {
                        updates.Add(request_);
                        i = 0;
                        request_ = new API3UpdateContainerRequest();
                        request_.Container = new Container();
                        request_.Container.Repositories = new List<CitationRepository>();
                    }
                }

                if (request_.Container.Repositories.Count > 0)
                    updates.Add(request_);


                foreach (var updateContainerRequest in updates)
                {
                    var updateResponse = new UpdateContainerProvider(updateContainerRequest).SendRequest();
                    if (updateResponse != null && (updateResponse.Errors == null || !updateResponse.Errors.Any()))
                        continue;
                    var transactionIdVariable = Guid.NewGuid();
                    SyncLog.AddLogEntry(transactionIdVariable.ToString() + " Error deleting Repo request : " + updateContainerRequest?.ToJson());
                    SyncLog.AddLogEntry(transactionIdVariable.ToString() + " Error deleting Repo response : " + updateResponse?.ToJson());
                }
            }
        }

        /// <summary>
        /// Maps the citation Gid to its identifier and asks the sync table for a local citation id;
        /// an id of 0 means no row, so the citation counts as untracked.
        /// </summary>
        private bool IsCitationInSyncTable(Citation citation)
        {
            // A citation without Gid text counts as not in the table; callers have already skipped
            // such entries.
            if (string.IsNullOrEmpty(citation?.Gid?.V)) return false;

            var identifier = GidHelper.GetIdentifier(citation.Gid);

            var citationID = GetCitationCitationId(identifier);

            return (citationID != 0) ? true : false;
        }

        /// <summary>
        /// Looks up a stored FTM id for the source's identifier; a null or empty result means the
        /// source has no sync row.
        /// </summary>
        private bool IsSourceInSyncTable(CitationSource source)
        {
            if (string.IsNullOrEmpty(source?.Gid?.V)) return false;

            var identifier = GidHelper.GetIdentifier(source.Gid);

            var source_ftmid = GetSourceFtmId(identifier);

            return (!string.IsNullOrEmpty(source_ftmid)) ? true : false;
        }

        /// <summary>
        /// Looks up a stored FTM id for the repository's identifier; a null or empty result means
        /// the repository has no sync row and may be deleted.
        /// </summary>
        private bool IsRepositoryInSyncTable(CitationRepository repo)
        {
            if (string.IsNullOrEmpty(repo?.Gid?.V)) return false;

            var identifier = GidHelper.GetIdentifier(repo.Gid);

            var repository_ftmid = GetRepositoryFtmId(identifier);

            return (!string.IsNullOrEmpty(repository_ftmid)) ? true : false;
        }

    }
}
