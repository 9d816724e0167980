using WebServiceProxies.API3.Exception;
using FTM.Shared;
using FTM.Shared.Logging;
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// Generic provider class for rest service requests.
    /// </summary>
    /// <typeparam name="D">The data type that will be serialized and sent in the request body.</typeparam>
    public class GenericRestServiceProvider<D> : RestServiceProvider
            where D : class
    {
        /// <summary>
        /// Creates a new GenericRestServiceProvider.
        /// </summary>
        /// <param name="request">The object containing the url, method, http version, and http headers for the request.</param>
        /// <param name="requestData">The data object to be serialized and sent to the server as request data.</param>
        public GenericRestServiceProvider(IRestRequest request, D requestData)
                : base("Fenbera")
        {
            // The same request object is handed out on every PrepareRequest call, so any header or
            // url it carries is shared by all sends of this provider.
            Request = request;
            RequestData = requestData;
        }

        /// <summary>
        /// The object containing the url, method, http version, and http headers for the request.
        /// </summary>
        protected IRestRequest Request { get; }

        /// <summary>
        /// The request data
        /// </summary>
        protected D RequestData { get; }

        /// <summary>
        /// Sets the request url, method, http version and http headers 
        /// as well as the serialized request data.
        /// </summary>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            // Called every time the request is prepared, before the request and body are handed
            // back to the base class.
            UpdateSecurityCredentials();
            restRequest = Request;
            // Uses default Json.NET settings; a null RequestData becomes the JSON literal "null"
            // rather than an empty body.
            restData = new BaseRestData(JsonConvert.SerializeObject(RequestData));
        }
        /// <summary>
        /// Returns the rest response.
        /// </summary>
        public RestResponse GetRestResponse()
        {
            // For callers that read the raw response themselves instead of going through a typed
            // SendRequest.
            return GetResponse();
        }
    }
}
