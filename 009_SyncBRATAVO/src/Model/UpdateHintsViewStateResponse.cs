using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Response to updating a hint view state - emtpy if full success, otherwise contains errors.
    /// </summary>
    [DataContract]
    public class UpdateHintsViewStateResponse : BaseResponse, IEquatable<UpdateHintsViewStateResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHintsViewStateResponse" /> class.
        /// </summary>
        public UpdateHintsViewStateResponse()
            : base(null, null, null, null, null)
        {

        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The class is empty apart from its base, so only the type name is printed.
            var sb = new StringBuilder();
            sb.Append("class UpdateHintsViewStateResponse {\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Errors carried by BaseResponse members are what appear in this JSON.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as UpdateHintsViewStateResponse);
        }

        /// <summary>
        /// Returns true if UpdateHintsViewStateResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdateHintsViewStateResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateHintsViewStateResponse other)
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
