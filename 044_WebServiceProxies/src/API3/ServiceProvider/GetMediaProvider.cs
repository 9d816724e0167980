using Sync.BRATAVO;
using Sync.BRATAVO.JSON;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// A service provider for downloading media
    /// </summary>
    public class GetMediaProvider : GetImageProvider
    {

        /// <summary>
        /// Creates a new GetMediaProvider.
        /// </summary>
        public GetMediaProvider(string mediaId, string collectionId) : base(mediaId, collectionId) { }

        /// <summary>
        /// Sets the web request url, method, http version and http headers 
        /// as well as the serialized request data.
        /// </summary>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            // Only the request differs; downloading and saving come from
            // GetImageProvider.FetchMedia.
            restRequest = new API3GetMediaRequest(MediaId, CollectionId);
            restData = new BaseRestData();
        }
    }
}
