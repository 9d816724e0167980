/*
 * Deletes trees by numeric id. PrepareRequest rejects a null or empty id array, converts each id
 * to a tree gid in a new API3DeleteTreesRequest, and sends that as the JSON body. SendRequest
 * returns the deserialized DeleteTreesResponse, or null when there is no response.
 */
using System;
using System.Collections.Generic;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class DeleteTreesServiceProvider : RestServiceProvider
    {
        private long[] _treeIDs;

        public DeleteTreesServiceProvider(long[] treeIDs) : base("Fenbera")
        {
            _treeIDs = treeIDs;
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            // Both null and zero-length arrays raise ArgumentNullException, and they do so before
            // credentials are updated.
            if (_treeIDs == null || _treeIDs.Length == 0)
                throw new ArgumentNullException("No trees IDs");

            UpdateSecurityCredentials();

            API3DeleteTreesRequest request = new API3DeleteTreesRequest();
            // The capacity matches the id count. For ids {5, 9}, the list gets two gids in that
            // same order.
            request.TreeGids = new List<MemberTreeGid>(_treeIDs.Length);
            foreach (long treeID in _treeIDs)
            {
                request.TreeGids.Add(new MemberTreeGid(GidHelper.GenerateTreeGID(treeID).V));
            }

            restRequest = request;

            restData = new BaseRestData(Newtonsoft.Json.JsonConvert.SerializeObject(request));
        }

        public DeleteTreesResponse SendRequest()
        {
            DeleteTreesResponse responseObj = null;

            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<DeleteTreesResponse>(restResponse.Content);
            }

            return responseObj;
        }
    }
}
