using Newtonsoft.Json;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    /// <summary>
    /// Update container request with API3. This is the special request dedicated to merge and update the
    /// person / tree information.
    /// </summary>
    public class API3UpdateContainerRequest : UpdateContainerRequest, IRestRequest
    {
        // BRATAVO.
        public bool UpdateContainerCanBeRetry { get; set;  }

        /// <summary>
        /// UpdateContainerCanBeRetry has no JsonIgnore, so unlike the HTTP settings below it is
        /// serialized into the posted body.
        /// </summary>
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        /// <summary>
        /// Sits under /btas/person like the other person and tree updates.
        /// </summary>
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/person/updatecontainer"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
