/*
 * Sends record search query terms by POST to the hit count path, asking for the versioned media
 * type; only the inherited QueryTermRequest data is serialized, since the transport settings carry
 * JsonIgnore.
 */
using Newtonsoft.Json;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    public class API3HitCountQueryRequest : QueryTermRequest, IRestRequest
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
        /// Same body type and settings as API3QueryTermRequest; only this path differs.
        /// </summary>
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/recordsearch/hitcountquery"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
