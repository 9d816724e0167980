/*
 * Mirrors the kit-list reply: a status and code envelope whose data object splits kits into
 * recollect, complete and in-progress lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WebServiceProxies.FenberaWebSite.Response
{
    public class DnaKitsData
    {
        /// <summary>
        /// Each list is null, not empty, when its field is missing from the JSON, so callers must
        /// check before enumerating.
        /// </summary>
        [JsonProperty("recollectTests")]
        public IEnumerable<DnaKitInfo> RecollectTests { get; set; }
        [JsonProperty("completeTests")]
        public IEnumerable<DnaKitInfo> CompleteTests { get; set; }
        [JsonProperty("inProgressTests")]
        public IEnumerable<DnaKitInfo> InProgressTests { get; set; }
        [JsonProperty("hasSelfTest")]
        public bool HasSelfTest { get; set; }
    }

    public class GetDnaKitsResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("data")]
        public DnaKitsData Data { get; set; }
    }
}
