/*
 * Sends QueryTermRequest data by POST to the query term path, asking for the versioned record
 * search media type; the transport settings are JsonIgnore, so only the inherited terms form the
 * body.
 */
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    public class API3QueryTermRequest : QueryTermRequest, IRestRequest
    {
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/ssv_rcd.v4+json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        /// <summary>
        /// Shares body type and settings with API3HitCountQueryRequest; only this path differs.
        /// </summary>
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/recordsearch/queryterm"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
