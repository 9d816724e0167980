namespace Sync.BRATAVO.JSON
{
    using System;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// IO Download Request: list tree persons.
    /// </summary>
    public class API3IOListTreePersons : IOBaseRequest, IRestRequest
    {
        #region IRestRequest
        /// <summary>
        /// HTTP method (GET, POST, PUT)
        /// </summary>
        [JsonIgnore]
        public string Method
        {
            // POST with the IOBaseRequest data as the JSON body. JsonIgnore keeps these transport
            // members out of it.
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
            // This path uses mixed case, unlike the citation list paths, and is sent exactly as
            // written.
            get { return ATM3Settings.Fenbera_API_URL + @"/btas/io/ListTreePersons"; }
        }
        #endregion
    }
}
