namespace Sync.BRATAVO.JSON
{
    using System;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// Get image by URL definition
    /// </summary>
    public class API3GetMediaByURLRequest : IRestRequest
    {
        /// <summary>
        /// Holds an absolute address. It is used as is and is not combined with the base address.
        /// </summary>
        private string _url;

        public API3GetMediaByURLRequest(string url)
        {
            this._url = url;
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
            // Accepts any image type, so the caller must check the actual format of the returned
            // bytes.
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
            // The given URL is the whole end point. A relative or null value is not resolved
            // against ATM3Settings.
            get { return _url; }
        }
        [JsonIgnore]
        public string RedirectedURL { get; set; }

        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
        #endregion
    }
}
