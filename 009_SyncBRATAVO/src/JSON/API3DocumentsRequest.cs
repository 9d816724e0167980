namespace Sync.BRATAVO.JSON
{
    using System;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// Posts the DocumentsRequest data as JSON. The reply is requested in a versioned record
    /// format, not plain JSON.
    /// </summary>
    public class API3DocumentsRequest : DocumentsRequest, IRestRequest
    {
        #region IRestRequest
        /// <summary>
        /// HTTP method (GET, POST, PUT)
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
            // Milliseconds: 180 * 1000 is 180000, which is three minutes.
            get { return 180 * 1000; }
        }

        /// <summary>
        /// The Accept request HTTP header.
        /// </summary>
        [JsonIgnore]
        public string Accept
        {
            // Asks for the v4 record media type. The response must be parsed in that format, and
            // the image id request below uses v3.
            get { return @"application/ssv_rcd.v4+json"; }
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
        /// Specifies end point.
        /// </summary>
        [JsonIgnore]
        public string EndPoint
        {
            get { return ATM3Settings.Fenbera_API_URL + "/recordservice/getrecords"; }
        }
        [JsonIgnore]
        public string RedirectedURL { get; set; }

        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
        #endregion
    }
}
