/*
 * POSTs the inherited UpdatePersonsRequest data as plain JSON to the person update path; the
 * JsonIgnore settings steer the REST client and stay out of the body.
 */
using Newtonsoft.Json;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    /// <summary>
    /// Update persons request with API3.
    /// </summary>
    public class API3UpdatePersonsRequest : UpdatePersonsRequest, IRestRequest
    {
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/person/updatepersons"; } }
        /// <summary>
        /// Starts null and is the only writable member; the other properties return constants.
        /// </summary>
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
