using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the tree download counts call: how many persons and media objects the tree holds.
    /// </summary>
    [DataContract]
    public class IOTreeDownloadCountsResponse : BaseResponse
    {
        /// <summary>
        /// Gets or Sets PersonasCount
        /// </summary>
        [DataMember(Name="PersonasCount", EmitDefaultValue=false)]
        public int? PersonasCount { get; set; }

        /// <summary>
        /// Gets or Sets ObjectsCount
        /// </summary>
        [DataMember(Name="ObjectsCount", EmitDefaultValue=false)]
        public int? ObjectsCount { get; set; }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }
    }
}
