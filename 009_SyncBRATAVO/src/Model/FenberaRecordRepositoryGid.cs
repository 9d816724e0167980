using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{

	/// <summary>
	/// Gid subtype whose only declared field is V, serialized under "v".
	/// </summary>
	[DataContract]
    public class FenberaRecordRepositoryGid : Gid,  IEquatable<FenberaRecordRepositoryGid>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FenberaRecordRepositoryGid" /> class.
        /// </summary>
        /// <param name="V">V.</param>
        public FenberaRecordRepositoryGid(string V = default(string))
        {
            // A null V is left out of the JSON because EmitDefaultValue is false.
            this.V = V;
        }
        
        /// <summary>
        /// Gets or Sets V
        /// </summary>
        [DataMember(Name="v", EmitDefaultValue=false)]
        public string V { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Prints only V. Members inherited from Gid are not shown.
            var sb = new StringBuilder();
            sb.Append("class FenberaRecordRepositoryGid {\n");
            sb.Append("  V: ").Append(V).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Also writes any [DataMember] members inherited from Gid.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as FenberaRecordRepositoryGid);
        }

        /// <summary>
        /// Returns true if FenberaRecordRepositoryGid instances are equal
        /// </summary>
        /// <param name="other">Instance of FenberaRecordRepositoryGid to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(FenberaRecordRepositoryGid other)
        {
            if (other == null)
                return false;

            // Only V is compared. Inherited Gid members do not affect equality.
            return 
                (
                    this.V == other.V ||
                    this.V != null &&
                    this.V.Equals(other.V)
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
                // The hash is 41 when V is null. Otherwise it is 41*59 + V.GetHashCode().
                int hash = 41;
                if (this.V != null)
                    hash = hash * 59 + this.V.GetHashCode();
                return hash;
            }
        }
    }

}
