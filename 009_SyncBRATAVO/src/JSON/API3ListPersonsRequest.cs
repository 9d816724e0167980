/*
 * Posts the inherited ListPersonsRequest data to the person listing path as plain JSON, keeping
 * the transport settings out of the body through JsonIgnore.
 */
using Newtonsoft.Json;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    public class API3ListPersonsRequest : ListPersonsRequest, IRestRequest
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
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/person/listpersons"; } }
        /// <summary>
        /// Starts null; it is the only settable property, the rest return fixed values.
        /// </summary>
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
