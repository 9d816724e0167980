/*
 * Keeps one process-wide instance that fetches tree information from the gettrees endpoint and
 * caches the reply for one tree at a time. It also looks up a single person's gender, name and
 * claimed-person fields. GetTreeInfoResponse serves the cached reply while the tree id matches and
 * the reply is valid; otherwise it refetches under a lock through GetTreeInfoResponseDetail. That
 * method waits out any throttle window reported by API3ThrottleManager and repeats the send as
 * long as it fails with a 429.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using FTM.Sync.Shared;
using Sync.BRATAVO;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.API3.Exception;
using Sync.BRATAVO.Model;
using Sync.BRATAVO.JSON;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class TreeListServiceInfoProviderInstance
    {
        /// <summary>
        /// Lazy in its default mode creates the instance only once, even when first accessed from
        /// several threads.
        /// </summary>
        private static Lazy<TreeListServiceInfoProviderInstance> _instance = new Lazy<TreeListServiceInfoProviderInstance>(() => { return new TreeListServiceInfoProviderInstance(); });

        public static TreeListServiceInfoProviderInstance Instance => _instance.Value;

        private API3GetTreesResponse _apiResponse;
        private object _apiResponseLocker = new object();

        private TreeListServiceInfoProviderInstance()
        {
            CurrentTreeID = 0;
        }

        /// <summary>
        /// Returns a tree-not-found response when the reply is empty, the error-bearing response
        /// when the API reports errors, and null on any other failure. It takes no lock itself.
        /// </summary>
        internal API3GetTreesResponse GetTreeInfoResponseDetail(long treeId)
        {
            API3GetTreesResponse result = null;

            MemberTreeGid memberTreeGid = new MemberTreeGid(GidHelper.GenerateTreeGID(treeId).V);

            var apiGetTreesRequest = new API3PostRequest("/btas/person/gettrees");
            var getTreesRequst = new GetTreesRequest(new List<MemberTreeGid>() { memberTreeGid }, true);

            bool needsRepeat = false;
            do
            {
                needsRepeat = false;
                TimeSpan waitForThrottle = TimeSpan.Zero;
                // IsInThrottle fills waitForThrottle through ref with the remaining wait, so the
                // send starts only after the throttle window.
                if (SyncService.API3ThrottleManager.Instance.IsInThrottle(ref waitForThrottle))
                {
                    Thread.Sleep(waitForThrottle);
                }

                var getTreesResponseProvider = new BaseServiceProvider<GetTreesRequest, API3GetTreesResponse>(apiGetTreesRequest, getTreesRequst);
                try
                {
                    result = getTreesResponseProvider.SendRequest();
                    if (result != null && result.IsEmpty)
                    {
                        return API3GetTreesResponse.CreateTreeNotFoundErrorResponse();
                    }

                }
                catch (API3ResponseException<GetTreesRequest, API3GetTreesResponse> ex)
                {
                    SyncLog.AddLogEntry(ex, "TreeListServiceInfoProviderInstance getTreesResponseProvider.SendRequest(): result response contains error(s)");
                    result = ex.Response;
                }
                catch (System.Exception ex)
                {
                    // Only a 429 loops back, and the loop repeats as long as 429s keep arriving.
                    if (ex.Is429TooManyRequestsError())
                    {
                        needsRepeat = true;
                    }
                    SyncLog.AddLogEntry(ex, "No result");

                    result = null;
                }

            } while (needsRepeat);

            return result;
        }

        /// <summary>
        /// Non-positive ids return null without a request. The condition is checked again inside
        /// the lock so that a thread that waited behind another fetch uses its result. forceGet
        /// always refetches. Example: a second call for tree 5 with a valid cached reply returns it
        /// without a request.
        /// </summary>
        internal API3GetTreesResponse GetTreeInfoResponse(long treeId, bool forceGet = false)
        {

            if (treeId <= 0)
                return null;
            
            if ((treeId != CurrentTreeID || _apiResponse == null || !_apiResponse.IsResponseValid()) || forceGet)
            {
                lock(_apiResponseLocker)
                {
                    if ((treeId != CurrentTreeID || _apiResponse == null || !_apiResponse.IsResponseValid()) || forceGet)
                    {
                        // Taken before CurrentTreeID is overwritten, so the code below can tell a
                        // new tree from a refresh of the same one.
                        bool treeChanged = treeId != CurrentTreeID;
                        CurrentTreeID = treeId;

                        MemberTreeGid memberTreeGid = new MemberTreeGid(GidHelper.GenerateTreeGID(treeId).V);
                        var value = GetTreeInfoResponseDetail(treeId);
                        // A failed fetch for the same tree leaves the earlier reply in place, and
                        // its timestamp is still renewed.
                        if (value != null)
                            _apiResponse = value;
                        else if (treeChanged)
                            _apiResponse = null;

                        if (_apiResponse != null)
                            _apiResponse.ResponseDateTime = DateTime.UtcNow;
                    }
                }
            }
            return _apiResponse;

        }

        /// <summary>
        /// Starts at 0, which no accepted id equals, so the first call for any tree fetches.
        /// </summary>
        private long CurrentTreeID {get; set;}


        /// <summary>
        /// Requests only the gender, name and claimed-person fields for the one person. An API
        /// error is logged with the response JSON and that response is returned, while other
        /// exceptions propagate.
        /// </summary>
        public GetPersonsResponse GetPersonInTreeInfoDetail(Gid personGid)
        {
            API3GetPersonsRequest request = new API3GetPersonsRequest();

            request.PersonGids = new List<MemberTreePersonGid>() { new MemberTreePersonGid(personGid.V) };

            request.Options = new GetPersonsOptions(null, null, null);
            request.Options.Fields = new List<GetPersonsOptions.FieldsEnum>();

            request.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Gender);
            request.Options.Fields.Add(GetPersonsOptions.FieldsEnum.Name);
            request.Options.Fields.Add(GetPersonsOptions.FieldsEnum.ClaimedPerson);

            GetPersonsResponse response = null;
            // The request object is passed both as the request descriptor and as the body.
            var getPersonsProvider = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(request, request);

            try
            {
                response = getPersonsProvider.SendRequest();
            }
            catch (API3ResponseException<GetPersonsRequest, GetPersonsResponse> ex)
            {
                SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider getPersonsProvider.SendRequest(): result response contains error(s)");
                SyncLog.AddLogEntry(ex.Response?.ToJson() ?? "Empty response");
                response = ex.Response;
            }
            return response;
        }
    }
}
