using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Response for media. It declares no members of its own, and its JSON comes from whatever
    /// ContainerResponse holds.
    /// </summary>
    [DataContract]
    public class GetMediaResponse :  ContainerResponse, IEquatable<GetMediaResponse>
    {

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Prints only the class header, because no members are declared here.
            var sb = new StringBuilder();
            sb.Append("class GetMediaResponse {\n");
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
            // Non-matching types become null before the typed overload runs.
            return this.Equals(input as GetMediaResponse);
        }

        /// <summary>
        /// Returns true if GetMediaResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of GetMediaResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetMediaResponse other)
        {
            // This overload returns false for every argument, including this same instance.
            return false;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // With no fields to fold in, every instance hashes to 41.
                int hash = 41;
                
                return hash;
            }
        }
    }
}
