/*
 * Sends a container update, using the caller's request as both endpoint descriptor and JSON body,
 * and deserializes the reply.
 */
using System;

using Newtonsoft.Json;

using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class UpdateContainerProvider : RestServiceProvider
    {
        private Sync.BRATAVO.JSON.API3UpdateContainerRequest _request;

        public UpdateContainerProvider(Sync.BRATAVO.JSON.API3UpdateContainerRequest request)
        { _request = request; }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            restRequest = _request;
            restData = new BaseRestData(JsonConvert.SerializeObject(_request));
        }

        /// <summary>
        /// An absent or empty reply throws RestServiceProviderException. A reply that deserializes
        /// to null is logged, with the request and the raw response under one shared guid so the
        /// two entries can be matched, and null is returned.
        /// </summary>
        public UpdateContainerResponse SendRequest()
        {
            RestResponse restResponse = GetResponse();
            if (string.IsNullOrEmpty(restResponse?.Content))
                throw new RestServiceProviderException();

            UpdateContainerResponse updateContainerResponse = JsonConvert.DeserializeObject<UpdateContainerResponse>(restResponse.Content);
            if (updateContainerResponse == null)
            {
                var guid = Guid.NewGuid();
                SyncLog.AddLogEntry(guid.ToString() + " Error update container request: " + _request?.ToJson());
                SyncLog.AddLogEntry(guid.ToString() + " Error update container response (non-parsed): " + restResponse.Content);
            }
            return updateContainerResponse;
        }
    }
}
