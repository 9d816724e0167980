using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Response object for a UpdateCitationsResponse RPC
    /// </summary>
    [DataContract]
    public class UpdateCitationsResponse : BaseResponse, IEquatable<UpdateCitationsResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateCitationsResponse" /> class.
        /// </summary>
        public UpdateCitationsResponse()
            : base(null, null, null, null, null)
        {

        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Only the type name is printed; no inherited base fields appear.
            var sb = new StringBuilder();
            sb.Append("class UpdateCitationsResponse {\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Any [DataMember] fields inherited from BaseResponse are included here, even though
            // ToString shows none.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as UpdateCitationsResponse);
        }

        /// <summary>
        /// Returns true if UpdateCitationsResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdateCitationsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateCitationsResponse other)
        {
            return other != null;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // With no members of its own, every instance hashes to 41.
                int hash = 41;
                return hash;
            }
        }
    }
}
