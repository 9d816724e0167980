using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply carrying a single Container.
    /// </summary>
    [DataContract]
    public class GetPersonResponse :  BaseResponse, IEquatable<GetPersonResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonResponse" /> class.
        /// </summary>
        /// <param name="Container">Container.</param>
        public GetPersonResponse(Container Container = null)
        {
            // A null container is left out of the serialised reply.
            this.Container = Container;
        }
        
        /// <summary>
        /// Gets or Sets Container
        /// </summary>
        [DataMember(Name="Container", EmitDefaultValue=false)]
        public Container Container { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class GetPersonResponse {\n");
            // The container prints through its own ToString. Null prints as empty.
            sb.Append("  Container: ").Append(Container).Append("\n");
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
            return this.Equals(input as GetPersonResponse);
        }

        /// <summary>
        /// Returns true if GetPersonResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of GetPersonResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPersonResponse other)
        {
            if (other == null)
                return false;

            // Two null containers match by reference. Otherwise the container's own Equals
            // decides.
            return 
                (
                    this.Container == other.Container ||
                    this.Container != null &&
                    this.Container.Equals(other.Container)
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
                // The result is 41 when Container is null. Otherwise it is 2419 plus the
                // container's hash.
                int hash = 41;
                // Suitable nullity checks etc, of course :)

                if (this.Container != null)
                    hash = hash * 59 + this.Container.GetHashCode();
                
                return hash;
            }
        }
    }
}
