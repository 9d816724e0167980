using Newtonsoft.Json;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    /// <summary>
    /// Request for a media item, addressed by its media id and collection id.
    /// </summary>
    public class API3GetMediaRequest : API3GetMediaByURLRequest
    {
        private string _mediaId;
        private string _collectionId;

        /// <summary>
        /// The location provider takes collectionId first and mediaId second, the reverse of this
        /// constructor; the base gets its absolute URI as a string.
        /// </summary>
        public API3GetMediaRequest(string mediaId, string collectionId) :
            base(((TaldaTor.Shared.LocationConfiguration.ILocationSet)TaldaTor.Shared.LocationConfiguration.LocationProvider.Current).GetGetMediaURL(collectionId, mediaId).AbsoluteUri)
        {
            _mediaId = mediaId;
            _collectionId = collectionId;
        }
    }
}
