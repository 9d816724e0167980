using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Response object for a UpdateHintsResponse RPC
    /// </summary>
    [DataContract]
    public class UpdateHintsResponse : BaseResponse, IEquatable<UpdateHintsResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHintsResponse" /> class.
        /// </summary>
        public UpdateHintsResponse()
            : base(null, null, null, null, null)
        {

        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // There are no members of its own, so only the type name is printed.
            var sb = new StringBuilder();
            sb.Append("class UpdateHintsResponse {\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Any data members inherited from BaseResponse are what end up in the JSON.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as UpdateHintsResponse);
        }

        /// <summary>
        /// Returns true if UpdateHintsResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdateHintsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateHintsResponse other)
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
                // With no members of its own, every instance hashes to the constant seed 41.
                int hash = 41;
                return hash;
            }
        }
    }
}
