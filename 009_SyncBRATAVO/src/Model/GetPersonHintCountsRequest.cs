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
    /// Request for hint counts for a list of persons. Null members are omitted from the JSON.
    /// </summary>
    [DataContract]
    public class GetPersonHintCountsRequest :  IEquatable<GetPersonHintCountsRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonHintCountsRequest" /> class.
        /// </summary>
        /// <param name="PersonGids">PersonGids.</param>
        /// <param name="Options">Options.</param>
        public GetPersonHintCountsRequest(List<MemberTreePersonGid> PersonGids = null, HintOptions Options = null)
        {
            // Both arguments are optional. Unset members do not appear in the request body.
            this.PersonGids = PersonGids;
            this.Options = Options;
        }
        
        /// <summary>
        /// Gets or Sets PersonGids
        /// </summary>
        [DataMember(Name="PersonGids", EmitDefaultValue=false)]
        public List<MemberTreePersonGid> PersonGids { get; set; }
        /// <summary>
        /// Gets or Sets Options
        /// </summary>
        [DataMember(Name="Options", EmitDefaultValue=false)]
        public HintOptions Options { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class GetPersonHintCountsRequest {\n");
            // The list prints through its own ToString, not its items.
            sb.Append("  PersonGids: ").Append(PersonGids).Append("\n");
            sb.Append("  Options: ").Append(Options).Append("\n");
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
            // Any other type, or null, compares unequal.
            return this.Equals(input as GetPersonHintCountsRequest);
        }

        /// <summary>
        /// Returns true if GetPersonHintCountsRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of GetPersonHintCountsRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPersonHintCountsRequest other)
        {
            if (other == null)
                return false;

            // PersonGids must match item by item and in order. Options is compared through its own
            // Equals. Two nulls match by reference.
            return 
                (
                    this.PersonGids == other.PersonGids ||
                    this.PersonGids != null && other.PersonGids != null &&
                    this.PersonGids.SequenceEqual(other.PersonGids)
                ) && 
                (
                    this.Options == other.Options ||
                    this.Options != null &&
                    this.Options.Equals(other.Options)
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
                // Start at 41 and fold in each non-null field as hash * 59 + field. With both
                // fields set, the result is (41 * 59 + PersonGids) * 59 + Options.
                int hash = 41;
                // Suitable nullity checks etc, of course :)

                if (this.PersonGids != null)
                    hash = hash * 59 + this.PersonGids.GetHashCode();

                // A null Options leaves the hash unchanged.
                if (this.Options != null)
                    hash = hash * 59 + this.Options.GetHashCode();
                
                return hash;
            }
        }
    }
}
