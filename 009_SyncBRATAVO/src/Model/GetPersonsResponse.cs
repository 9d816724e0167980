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
    /// Reply listing person infos, built on ContainerResponse.
    /// </summary>
    [DataContract]
    public class GetPersonsResponse :  ContainerResponse, IEquatable<GetPersonsResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonsResponse" /> class.
        /// </summary>
        /// <param name="PersonInfos">PersonInfos.</param>
        public GetPersonsResponse(List<PersonInfo> PersonInfos = null)
        {
            // A null list is left out of the serialised reply.
            this.PersonInfos = PersonInfos;
        }
        
        /// <summary>
        /// Gets or Sets PersonInfos
        /// </summary>
        [DataMember(Name="PersonInfos", EmitDefaultValue=false)]
        public List<PersonInfo> PersonInfos { get; set; }

        /// <summary>
        /// The persons sent.
        /// </summary>
        [DataMember(Name="persons", EmitDefaultValue=false)]
        public List<Person> PersonsCollection { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class GetPersonsResponse {\n");
            // The list prints through its own ToString, not item by item.
            sb.Append("  PersonInfos: ").Append(PersonInfos).Append("\n");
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
            // Non-matching types become null and compare unequal.
            return this.Equals(input as GetPersonsResponse);
        }

        /// <summary>
        /// Returns true if GetPersonsResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of GetPersonsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPersonsResponse other)
        {
            if (other == null)
                return false;

            // PersonInfos must match item by item and in order. Two nulls match by reference.
            return 
                (
                    this.PersonInfos == other.PersonInfos ||
                    this.PersonInfos != null && other.PersonInfos != null &&
                    this.PersonInfos.SequenceEqual(other.PersonInfos)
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
                // The result is 41 when PersonInfos is null. Otherwise it is 2419 plus the list's
                // hash.
                int hash = 41;
                // Suitable nullity checks etc, of course :)

                if (this.PersonInfos != null)
                    hash = hash * 59 + this.PersonInfos.GetHashCode();
                
                return hash;
            }
        }
    }
}
