/*
 * Fetches tree lists through BaseServiceProvider, either one requested page or every page merged
 * into a single response. The constructor fixes an optional sort order and a row cap used by both
 * paths. Cancel sets a flag each path checks before sending, so a cancelled instance returns null
 * for single pages and stops paging in the merged path. Error responses thrown as
 * API3ResponseException are unwrapped and treated as ordinary responses.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.SyncService;
using FTM.Sync.Shared;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class TreeListServiceProvider
    {
        private bool _cancelHandled = false;
        private string _order = null;
        /// <summary>
        /// -1 means no cap: pages use the default row count and the merged request keeps paging.
        /// </summary>
        private int _maxCount = -1;

        public TreeListServiceProvider(string order = null, int maxCount = -1)
        {
            _order = order;
            _maxCount = maxCount;
        }

        public void Cancel()
        {
            // The flag is never cleared, so cancelling affects every later call on this instance,
            // but a request already sent is not interrupted.
            _cancelHandled = true;
        }

        /// <summary>
        /// Custom Send request for getting portion of trees depending on page and kRowCount
        /// </summary>
        /// <param name="page"> Page to get the trees from</param>
        /// <param name="kRowCount"> Number of elements per page </param>
        /// <returns> API3ListTreeResponse or NULL</returns>
        public API3ListTreeResponse SendRequest(int page, int kRowCount = 100, bool isOwner = true)
        {
            if (_cancelHandled)
                return null;
            API3ListsTreeRequest apiTreesRequest = new API3ListsTreeRequest();
            if (isOwner)
            {
                apiTreesRequest.Rights = ListTreesRequest.RightsEnum.owner;
            }
            else
            {
                apiTreesRequest.Rights = ListTreesRequest.RightsEnum.other;
            }
            apiTreesRequest.Page = page.ToString();
            // A set cap overrides kRowCount; with maxCount 20 and kRowCount 100 the request asks
            // for 20 rows.
            apiTreesRequest.Rows = _maxCount == -1 ? kRowCount.ToString() : _maxCount.ToString();
            var reqProc = new BaseServiceProvider<ListTreesRequest, API3ListTreeResponse>(apiTreesRequest, apiTreesRequest);

            try
            {
                return reqProc.SendRequest();
            }
            catch (API3ResponseException<ListTreesRequest, API3ListTreeResponse> apiResponseException)
            {
                SyncLog.AddLogEntry(apiResponseException, "TreeListServiceProvider treeListProvider.SendRequest(): result response contains error(s)");
                // The error response is returned instead of rethrown, so callers must check it for
                // errors; other exceptions still propagate.
                return apiResponseException.Response;
            }
        }

        public API3ListTreeResponse SendRequest()
        {
            API3ListTreeResponse apiResponse = null;
            int iPage = 1;
            bool isTreesPerPageEqualToMaxValue = true;
            do
            {
                if (_cancelHandled)
                    break;
                API3ListsTreeRequest apiTreesRequest = new API3ListsTreeRequest();
                try
                {
                    if (_order != null)
                    {
                        // An order that is not an OrderEnum name makes Enum.Parse throw; the empty
                        // catch leaves the order unset and the page is still requested.
                        apiTreesRequest.Order = (ListTreesRequest.OrderEnum)Enum.Parse(typeof(ListTreesRequest.OrderEnum), _order);
                    }
                }
                catch
                {
                }
                apiTreesRequest.Page = iPage.ToString();
                apiTreesRequest.Rows = _maxCount == -1 ? 100.ToString() : _maxCount.ToString();
                var reqProc = new BaseServiceProvider<ListTreesRequest, API3ListTreeResponse>(apiTreesRequest, apiTreesRequest);
                API3ListTreeResponse apiTreesResponse;
                try
                {
                    apiTreesResponse = reqProc.SendRequest();
                }
                catch (API3ResponseException<ListTreesRequest, API3ListTreeResponse> apiResponseException)
                {
                    apiTreesResponse = apiResponseException.Response;
                }
                if (apiTreesResponse == null)
                {
                    break;
                }
                if (apiResponse == null)
                {
                    // The first page's response becomes the result, and later pages append their
                    // trees into its container.
                    apiResponse = apiTreesResponse;
                }
                else
                    if (apiTreesResponse.Container != null && apiTreesResponse.Container.Trees != null)
                    {
                    apiResponse.Container.Trees.AddRange(apiTreesResponse.Container.Trees);
                    }
                iPage++;
                // Paging continues only while the last page had trees and no cap is set, so a cap
                // fetches just page one, and 250 trees at 100 rows take four requests: 100, 100,
                // 50, then an empty page.
                isTreesPerPageEqualToMaxValue = apiTreesResponse.Container != null && apiTreesResponse.Container.Trees != null && apiTreesResponse.Container.Trees.Count > 0;
            } while (isTreesPerPageEqualToMaxValue && _maxCount == -1);
           
           // The timestamp marks when the merged result was assembled, not when each page arrived.
           if(apiResponse!=null)
                apiResponse.ResponseDateTime = DateTime.UtcNow;
            return apiResponse;
        }
    }
}
