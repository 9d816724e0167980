using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.Model
{

	/// <summary>
	/// Add reply for persons. It carries the nested citation reply and the attribute id map.
	/// </summary>
	[DataContract]
    public class AddPersonsResponse : BaseAddResponse, IEquatable<AddPersonsResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddPersonsResponse" /> class.
        /// </summary>
        /// <param name="AddCitationsResponse">AddCitationsResponse.</param>
        /// <param name="AttributeIdMap">AttributeIdMap.</param>
        public AddPersonsResponse(AddCitationsResponse AddCitationsResponse = default(AddCitationsResponse), Dictionary<string, string> AttributeIdMap = default(Dictionary<string, string>))
        {
            // Both arguments are stored as passed. Null leaves the matching JSON key out.
            this.AddCitationsResponse = AddCitationsResponse;
            this.AttributeIdMap = AttributeIdMap;
        }
        
        /// <summary>
        /// Gets or Sets AddCitationsResponse
        /// </summary>
        [DataMember(Name="AddCitationsResponse", EmitDefaultValue=false)]
        public AddCitationsResponse AddCitationsResponse { get; set; }

        /// <summary>
        /// maps the returned attribuite's local id with the displayed id[i.e 1, 2 ...]
        /// </summary>
        /// <value>maps the returned attribuite's local id with the displayed id[i.e 1, 2 ...]</value>
        [DataMember(Name="AttributeIdMap", EmitDefaultValue=false)]
        public Dictionary<string, string> AttributeIdMap { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Nested objects print via their own ToString. The dictionary prints only its type
            // name.
            var sb = new StringBuilder();
            sb.Append("class AddPersonsResponse {\n");
            sb.Append("  AddCitationsResponse: ").Append(AddCitationsResponse).Append("\n");
            sb.Append("  AttributeIdMap: ").Append(AttributeIdMap).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Writes [DataMember] members under their PascalCase names, plus any inherited ones.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AddPersonsResponse);
        }

        /// <summary>
        /// Returns true if AddPersonsResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of AddPersonsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(AddPersonsResponse other)
        {
            if (other == null)
                return false;

            // The nested reply is compared through AddCitationsResponse.Equals. The map is
            // compared pair by pair in enumeration order.
            return 
                (
                    this.AddCitationsResponse == other.AddCitationsResponse ||
                    this.AddCitationsResponse != null &&
                    this.AddCitationsResponse.Equals(other.AddCitationsResponse)
                ) && 
                (
                    this.AttributeIdMap == other.AttributeIdMap ||
                    this.AttributeIdMap != null && other.AttributeIdMap != null &&
                    this.AttributeIdMap.SequenceEqual(other.AttributeIdMap)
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
                // Seed 41 times 59 per non-null member. The map contributes its instance hash, not
                // a hash of its contents.
                int hash = 41;
                if (this.AddCitationsResponse != null)
                    hash = hash * 59 + this.AddCitationsResponse.GetHashCode();
                if (this.AttributeIdMap != null)
                    hash = hash * 59 + this.AttributeIdMap.GetHashCode();
                return hash;
            }
        }
    }

}
