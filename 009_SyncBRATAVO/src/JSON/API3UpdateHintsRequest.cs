/*
 * POSTs the inherited UpdateHintsRequest data as plain JSON to the hints update path; the settings
 * below are JsonIgnore, so they configure the REST client without entering the body.
 */
using Newtonsoft.Json;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    /// <summary>
    /// Update hints request with API3.
    /// </summary>
    public class API3UpdateHintsRequest : UpdateHintsRequest, IRestRequest
    {
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        /// <summary>
        /// Unlike the person requests, this path sits directly under /btas with no person segment.
        /// </summary>
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/updatehints"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
