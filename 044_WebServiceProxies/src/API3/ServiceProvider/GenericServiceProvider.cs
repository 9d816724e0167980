using System;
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
    public class GenericServiceProvider<D, U> : GenericRestServiceProvider<D>
            where D : class
            where U : class
    {
        /// <summary>
        /// Raw body of the last response. It is set before deserializing, so it is available even
        /// when parsing throws. It stays empty when no response came back.
        /// </summary>
        public string ContentData { get; private set; } = string.Empty;
        
        /// <summary>
        /// Creates a new GenericServiceProvider.
        /// </summary>
        /// <param name="request">The object containing the url, method, http version, and http headers for the request.</param>
        /// <param name="requestData">The data object to be serialized and sent to the server as request data.</param>
        protected GenericServiceProvider(IRestRequest request, D requestData)
            : base(request, requestData) { }
        /// <summary>
        /// JsonConverter to use in deserialization
        /// </summary>
        protected JsonConverter CustomConverter { get; set; }

        /// <summary>
        /// Sends the request to the server.  The results will be populated into an instance of type U.
        /// </summary>
        public virtual U SendRequest()
        {
            // Null is returned when GetResponse gives no response.
            U output = null;

            RestResponse restResponse = GetResponse();

            if (restResponse != null)
            {
                try
                {
                    ContentData = restResponse.Content;
                    // Without a CustomConverter, Json.NET's default conversion is used.
                    if (CustomConverter == null)
                    {
                        output = JsonConvert.DeserializeObject<U>(restResponse.Content);
                    }
                    else
                    {
                        output = JsonConvert.DeserializeObject<U>(restResponse.Content, CustomConverter);
                    }
                }
                catch (System.Exception ex)
                {
                    // Attaches the raw body under the ResponseContent key so callers can log what
                    // failed to parse. The bare throw keeps the original stack trace.
                    ex.Data[ResponseContent] = restResponse.Content;
                    throw;
                }
            }

            return output;
        }
    }
}
