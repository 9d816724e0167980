namespace Sync.BRATAVO.JSON
{
    using System;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// Get image ID API3 definition
    /// </summary>
    public class API3GetImageIdRequest : GetImageIdRequest, IRestRequest
    {
        /// <summary>
        /// Both ids are optional and are passed straight to the base, so either may stay null.
        /// </summary>
        public API3GetImageIdRequest(long? RecordId = null, int? CollectionId = null) : base(RecordId, CollectionId)
        {
        }

        #region IRestRequest

        /// <summary>
        /// The Accept request HTTP header.
        /// </summary>
        [JsonIgnore]
        public string Accept
        {
            // Asks for the v3 record media type, while the documents and person requests ask for
            // v4.
            get { return @"application/ssv_rcd.v3+json"; }
        }

        /// <summary>
        /// The Content-Type request HTTP header.
        /// </summary>
        [JsonIgnore]
        public string ContentType
        {
            get { return "application/json; charset=utf-8"; }
        }

        /// <summary>
        /// HTTP method (GET, POST, SEARCH)
        /// </summary>
        [JsonIgnore]
        public string Method
        {
            get { return "POST"; }
        }

        /// <summary>
        /// Timeout
        /// </summary>
        [JsonIgnore]
        public int Timeout
        {
            // Milliseconds: 180*1000 is 180000, which is three minutes.
            get { return 180*1000; }
        }

        /// <summary>
        /// EndPoint
        /// </summary>
        [JsonIgnore]
        public string EndPoint
        {
            // The full address is written out here, so changing ATM3Settings.Fenbera_API_URL does
            // not affect this request.
            get { return "https://gateway.fenbera.com/recordservice/imageservice/getimageid"; }
        }

    [JsonIgnore]
    public string RedirectedURL { get; set; }

    [JsonIgnore]
    public bool NeedAcceptLanguage { get { return false; } }
    #endregion
    }
}
