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
    /// Request for persons by tree person id, with optional options controlling what is returned.
    /// </summary>
    [DataContract]
    public class GetPersonsRequest :  BaseRequest, IEquatable<GetPersonsRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonsRequest" /> class.
        /// </summary>
        /// <param name="Options">Options.</param>
        /// <param name="PersonGids">PersonGids.</param>
        public GetPersonsRequest(GetPersonsOptions Options = null, List<MemberTreePersonGid> PersonGids = null)
        {
            // Both arguments are optional. Null members are omitted from the JSON.
            this.Options = Options;
            this.PersonGids = PersonGids;
        }
        
        /// <summary>
        /// Gets or Sets Options
        /// </summary>
        [DataMember(Name="Options", EmitDefaultValue=false)]
        public GetPersonsOptions Options { get; set; }
        /// <summary>
        /// Gets or Sets PersonGids
        /// </summary>
        [DataMember(Name="PersonGids", EmitDefaultValue=false)]
        public List<MemberTreePersonGid> PersonGids { get; set; }

        /// <summary>
        /// The parts of the persons to send.
        /// </summary>
        [DataMember(Name="fieldsToDownload", EmitDefaultValue=false)]
        public FieldsToDownload FieldsToDownload { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class GetPersonsRequest {\n");
            // Options prints through GetPersonsOptions.ToString, so its fields appear nested in
            // this summary.
            sb.Append("  Options: ").Append(Options).Append("\n");
            sb.Append("  PersonGids: ").Append(PersonGids).Append("\n");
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
            return this.Equals(input as GetPersonsRequest);
        }

        /// <summary>
        /// Returns true if GetPersonsRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of GetPersonsRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPersonsRequest other)
        {
            if (other == null)
                return false;

            // Options is compared through its own Equals, which compares NoteFormat by enum value.
            // PersonGids must match item by item and in order.
            return 
                (
                    this.Options == other.Options ||
                    this.Options != null &&
                    this.Options.Equals(other.Options)
                ) && 
                (
                    this.PersonGids == other.PersonGids ||
                    this.PersonGids != null && other.PersonGids != null &&
                    this.PersonGids.SequenceEqual(other.PersonGids)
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
                // Fields are folded in declaration order: Options first, then PersonGids, each as
                // hash * 59 + field.
                int hash = 41;
                // Suitable nullity checks etc, of course :)

                if (this.Options != null)
                    hash = hash * 59 + this.Options.GetHashCode();
                
                if (this.PersonGids != null)
                    hash = hash * 59 + this.PersonGids.GetHashCode();
                
                return hash;
            }
        }
    }
}
