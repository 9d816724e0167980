namespace Sync.BRATAVO.JSON
{
    using System;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// IO Download Request: list tree citation sources.
    /// </summary>
    public class API3IOListTreeCitationSources : IOBaseRequest, IRestRequest
    {
        #region IRestRequest
        /// <summary>
        /// HTTP method (GET, POST, PUT)
        /// </summary>
        [JsonIgnore]
        public string Method
        {
            // POST with the IOBaseRequest data as the JSON body. The members below carry
            // JsonIgnore and only set up the transport.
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
            // Built from the shared base address. The lower-case path is sent as written.
            get { return ATM3Settings.Fenbera_API_URL + @"/btas/io/listtreecitationsources"; }
        }
        #endregion
    }
}
