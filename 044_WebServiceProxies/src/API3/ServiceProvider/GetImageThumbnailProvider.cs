using Sync.BRATAVO;
using Sync.BRATAVO.JSON;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// A service provider for downloading an image thumbnail
    /// </summary>
    public class GetImageThumbnailProvider : GetImageProvider
    {

        /// <summary>
        /// Creates a new GetImageThumbnailProvider.
        /// </summary>
        public GetImageThumbnailProvider(string mediaId, string collectionId) : base(mediaId, collectionId) { }

        /// <summary>
        /// Sets the web request url, method, http version and http headers 
        /// as well as the serialized request data.
        /// </summary>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            // Only the request differs; downloading and saving come from
            // GetImageProvider.FetchMedia.
            restRequest = new API3GetImageThumbnailRequest(MediaId, CollectionId);
            restData = new BaseRestData();
        }
    }

}
