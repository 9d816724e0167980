using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Response object for a UpdateMediaResponse RPC
    /// </summary>
    [DataContract]
    public class UpdateMediaResponse : BaseResponse, IEquatable<UpdateMediaResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateMediaResponse" /> class.
        /// </summary>
        public UpdateMediaResponse()
            : base(null, null, null, null, null)
        {

        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // There are no members of its own to print.
            var sb = new StringBuilder();
            sb.Append("class UpdateMediaResponse {\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // The JSON holds only inherited BaseResponse data members.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as UpdateMediaResponse);
        }

        /// <summary>
        /// Returns true if UpdateMediaResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdateMediaResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateMediaResponse other)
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
