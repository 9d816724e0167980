using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply holding hint counts keyed by string.
    /// </summary>
    [DataContract]
    public class GetPersonHintCountsResponse :  BaseResponse, IEquatable<GetPersonHintCountsResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonHintCountsResponse" /> class.
        /// </summary>
        /// <param name="HintCounts">HintCounts.</param>
        public GetPersonHintCountsResponse(Dictionary<string, PersonHintCountsInfo> HintCounts = null)
        {
            // A null dictionary is left out of the serialised reply.
            this.HintCounts = HintCounts;
        }
        
        /// <summary>
        /// Gets or Sets HintCounts
        /// </summary>
        [DataMember(Name="HintCounts", EmitDefaultValue=false)]
        public Dictionary<string, PersonHintCountsInfo> HintCounts { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class GetPersonHintCountsResponse {\n");
            // The dictionary prints through its own ToString, not entry by entry.
            sb.Append("  HintCounts: ").Append(HintCounts).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Non-matching types fall through as null and compare unequal.
            return this.Equals(input as GetPersonHintCountsResponse);
        }

        /// <summary>
        /// Returns true if GetPersonHintCountsResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of GetPersonHintCountsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPersonHintCountsResponse other)
        {
            if (other == null)
                return false;

            // SequenceEqual compares key/value pairs in enumeration order, so two dictionaries
            // must enumerate their entries in the same order to match.
            return 
                (
                    this.HintCounts == other.HintCounts ||
                    this.HintCounts != null && other.HintCounts != null &&
                    this.HintCounts.SequenceEqual(other.HintCounts)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // With HintCounts set, the result is 2419 plus the dictionary's hash. Otherwise it
                // is 41.
                int hash = 41;
                // Suitable nullity checks etc, of course :)

                if (this.HintCounts != null)
                    hash = hash * 59 + this.HintCounts.GetHashCode();
                
                return hash;
            }
        }
    }
}
