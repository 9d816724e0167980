/*
 * Requests the persons and media counts for one tree through the retrying sender in
 * RestServiceProvider and deserializes the reply.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
namespace WebServiceProxies.API3.ServiceProvider
{
    public class TreeIODownloadCountServiceProvider : RestServiceProvider
    {
        private MemberTreeGid _treeGid;

        /// <summary>
        /// The numeric id is turned into a tree gid and then a member-tree gid once, and reused for
        /// every attempt.
        /// </summary>
        public TreeIODownloadCountServiceProvider(long treeID)
        {
            _treeGid = GidHelper.GenerateMemberTreeGID(GidHelper.GenerateTreeGID(treeID));
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            var request = new API3IOTreeDownloadCountsRequest();
            request.TreeGid = _treeGid;

            request.IncludeMediaCount = true;
            request.IncludePersonsCount = true;

            // The same request object serves as the endpoint descriptor and, serialized, as the
            // body.
            restRequest = request;
            restData = new BaseRestData(JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Returns null when GetResponse yields no response; exceptions from the base sender
        /// propagate.
        /// </summary>
        public IOTreeDownloadCountsResponse SendRequest()
        {
            IOTreeDownloadCountsResponse treeIOCountsResponse = null;

            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                treeIOCountsResponse = JsonConvert.DeserializeObject<IOTreeDownloadCountsResponse>(restResponse.Content);
            }

            return treeIOCountsResponse;
        }
    }
}
