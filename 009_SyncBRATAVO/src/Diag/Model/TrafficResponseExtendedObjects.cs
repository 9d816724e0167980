using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sync.BRATAVO.Diag.Model
{
    /// <summary>
    /// Reply of the traffic status service (response format 2.0.0): its list of traffic entries.
    /// </summary>
    [DataContract]
    public class TrafficResponseExtendedObjects
    {
        [DataMember(Name = "traffic", EmitDefaultValue = false)]
        [JsonProperty("traffic")]
        public List<TrafficResponseExtendedObjectsTraffic> Traffic { get; set; }
    }

    /// <summary>
    /// One traffic entry. Its fields are kept as the service sent them, so ToJson gives the entry
    /// back unchanged.
    /// </summary>
    public class TrafficResponseExtendedObjectsTraffic
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> Fields { get; set; } = new Dictionary<string, JToken>();

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }
    }
}
