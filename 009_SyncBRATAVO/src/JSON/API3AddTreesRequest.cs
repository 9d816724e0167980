namespace Sync.BRATAVO.JSON
{
    using System;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// Sends the AddTreesRequest data as a JSON POST body. The transport members below carry
    /// JsonIgnore, so they never appear in the body.
    /// </summary>
    public class API3AddTreesRequest : AddTreesRequest, IRestRequest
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
            get { return "application/json"; }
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
            // Follows the shared base address in ATM3Settings, like the other person and tree
            // requests.
            get { return ATM3Settings.Fenbera_API_URL + "/btas/person/addtrees"; }
        }
        [JsonIgnore]
        public string RedirectedURL { get; set; }

        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
        #endregion
    }
}
