/*
 * Describes a POST call to the collection info partner contract path for a generic REST client; it
 * holds only transport settings and declares no request body properties of its own.
 */
using Newtonsoft.Json;

namespace Sync.BRATAVO.JSON
{
    public class API3GetCollectionproviderRequest : IRestRequest
    {
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        /// <summary>
        /// Asks for this versioned media type instead of the plain application/json used by the
        /// btas requests.
        /// </summary>
        [JsonIgnore]
        public string Accept { get { return "application/ssv_rcd.v4+json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/collectioninfo/partnerattribution/getpartnercontract"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
