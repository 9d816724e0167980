namespace Sync.BRATAVO.JSON
{
    using System;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// Get image API3.2 definition
    /// </summary>
    public class API3GetImageRequest : IRestRequest
    {
        /// <summary>
        /// The ids are placed into the URL path, not into a body. This is a GET, so nothing is
        /// serialized.
        /// </summary>
        string _mediaId;
        string _collectionId;

        /// <summary>
        /// Values go into the path as given. For example, collection "c1" and media "m9" give
        /// ".../namespaces/c1/media/m9".
        /// </summary>
        public API3GetImageRequest(string mediaId, string collectionId)
        {
            this._mediaId = mediaId;
            this._collectionId = collectionId;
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
            // Milliseconds: 180 * 1000 is 180000, which is three minutes.
            get { return 180 * 1000; }
        }

        /// <summary>
        /// The Accept request HTTP header.
        /// </summary>
        [JsonIgnore]
        public string Accept
        {
            // Accepts any image type, so callers must read the actual format from the response.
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
            get { return ATM3Settings.Fenbera_API_URL + "/mediaservice/image/namespaces/" + _collectionId + "/media/" + _mediaId; }
        }
        [JsonIgnore]
        public string RedirectedURL { get; set; }

        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
        #endregion
    }
}
