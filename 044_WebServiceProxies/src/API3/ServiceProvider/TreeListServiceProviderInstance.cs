using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System;
using System.Threading;

using WebServiceProxies.SyncService;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// Process-wide singleton that caches the last full tree list and serves paged, throttle-aware
    /// fetches.
    /// </summary>
    public class TreeListServiceProviderInstance
    {
        #region Tree Instance

        private static Lazy<TreeListServiceProviderInstance> _instance = new Lazy<TreeListServiceProviderInstance>(() => new TreeListServiceProviderInstance());
        public static TreeListServiceProviderInstance Instance
        {
            get { return _instance.Value; }
        }

        #endregion

        #region API Response

        private API3ListTreeResponse _apiResponse;
        private Object _apiResponseLocker = new Object();

        #endregion

        private TreeListServiceProviderInstance() { }

        /// <summary>
        /// Gets the new API3ListTreeResponse or valid last one.
        /// </summary>
        /// <param name="forceGet">if set to <c>true</c> - then force a new GET</param>
        /// <param name="order">Trees order to be specified</param>
        /// <returns>
        /// New or last valid API3List Tree Response
        /// </returns>
        public API3ListTreeResponse GetListTreeResponse(bool forceGet = false, string order = null, int maxCount = -1)
        {
            // Built on every call, but order and maxCount only take effect when a fetch happens. A
            // valid cached list is returned as is, even if it was fetched with other settings.
            var treeListProvider = new TreeListServiceProvider(order, maxCount);
            // The check is repeated inside the lock, so threads that waited on the lock reuse a
            // list another thread just fetched. forceGet always refetches.
            if ((_apiResponse == null || !_apiResponse.IsResponseValid()) || forceGet)
            {
                lock (_apiResponseLocker)
                {
                    if ((_apiResponse == null || !_apiResponse.IsResponseValid()) || forceGet)
                    {
                        _apiResponse = treeListProvider.SendRequest();
                    }
                }
            }
            // May be null when the fetch produced nothing.
            return _apiResponse;
        }
        /// <summary>
        /// Custom Send request for getting portion of trees depending on iPage and iCountElements
        /// </summary>
        /// <param name="iPage"> Page to get the trees from</param>
        /// <param name="iCountElements"> Number of elements per page </param>
        /// <returns> API3ListTreeResponse or NULL</returns>
        internal API3ListTreeResponse GetPortionOfListTreeResponse(int iPage, int iCountElements, bool isOwner)
        {
            // A fresh provider, so Cancel on any other provider never stops this fetch.
            var treeListServiceProvider = new TreeListServiceProvider();

            API3ListTreeResponse ret = null;
            bool retry;
            do
            {
                retry = false;
                // If the throttle is triggered, wait.
                TimeSpan throttle = TimeSpan.Zero;
                // Sleeps for the remaining throttle time before every attempt, including retries.
                if (API3ThrottleManager.Instance.IsInThrottle(ref throttle))
                {
                    Thread.Sleep(throttle);
                }
                try
                {
                    ret = treeListServiceProvider.SendRequest(iPage, iCountElements, isOwner);
                }
                catch (System.Exception ex)
                {
                    // 429 responses are retried with no attempt limit. The next pass waits only if
                    // the throttle manager recorded the delay. Any other exception propagates
                    // unchanged.
                    if (ex.Is429TooManyRequestsError())
                    {
                        retry = true;
                        // Throttle should already be added
                    }
                    else
                    {
                        // This will be handled in the calling context where apiexceptions are handled.
                        throw;
                    }
                }
            } while (retry);
            return ret;
        }
    }
}
