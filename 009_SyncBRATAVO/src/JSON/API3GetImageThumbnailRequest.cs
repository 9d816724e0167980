/*
 * Describes a GET for an image thumbnail. The media id, collection id and largest-side size are
 * fixed at construction and read only when EndPoint builds the address.
 */
namespace Sync.BRATAVO.JSON
{
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// Get image API3.2 definition
    /// </summary>
    public class API3GetImageThumbnailRequest : IRestRequest
    {
        private readonly string _mediaId;
        private readonly string _collectionId;
        private readonly int _maxSide;

        /// <summary>
        /// Read only when the two-argument constructor runs, so changing it affects requests
        /// created afterwards, not existing ones.
        /// </summary>
        public static int DefaultThumbMaxSideParam = 160;

        public API3GetImageThumbnailRequest(string mediaId, string collectionId) : this(mediaId, collectionId, DefaultThumbMaxSideParam)
        {
        }

        /// <summary>
        /// The ids and maxSide are not checked; they go into the address as given, without
        /// escaping.
        /// </summary>
        public API3GetImageThumbnailRequest(string mediaId, string collectionId, int maxSide)
        {
            this._mediaId = mediaId;
            this._collectionId = collectionId;
            this._maxSide = maxSide;
        }

        #region IRestRequest
        /// <summary>
        /// HTTP method (GET, POST, SEARCH)
        /// </summary>
        [JsonIgnore]
        public string Method
        {
            get { return "GET"; }
        }

        /// <summary>
        /// Timeout
        /// </summary>
        [JsonIgnore]
        public int Timeout
        {
            get { return 180 * 1000; }
        }

        /// <summary>
        /// The Accept request HTTP header.
        /// </summary>
        [JsonIgnore]
        public string Accept
        {
            get { return "image/*"; }
        }

        /// <summary>
        /// The Content-Type request HTTP header.
        /// </summary>
        [JsonIgnore]
        public string ContentType
        {
            get { return "image/*"; }
        }

        /// <summary>
        /// EndPoint
        /// </summary>
        [JsonIgnore]
        public string EndPoint
        {
            // For example, collection "c9", media "m1" and the default side give base +
            // "/mediaservice/thumbnail/namespaces/c9/media/m1?maxSide=160". The base comes from
            // ATM3Settings.Fenbera_API_URL on each read.
            get { return ATM3Settings.Fenbera_API_URL + "/mediaservice/thumbnail/namespaces/" + _collectionId + "/media/" + _mediaId + string.Format("?maxSide={0}", _maxSide); }
        }
        [JsonIgnore]
        public string RedirectedURL { get; set; }

        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
        #endregion
    }
}
