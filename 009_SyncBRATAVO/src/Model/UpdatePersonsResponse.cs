using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Result object for a UpdatePersonsResponse RPC
    /// </summary>
    [DataContract]
    public class UpdatePersonsResponse : BaseResponse, IEquatable<UpdatePersonsResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdatePersonsResponse" /> class.
        /// </summary>
        /// <param name="AttributeIdMap">Usually relates new person record id to the previous or client specific id.</param>
        public UpdatePersonsResponse(Dictionary<string, string> AttributeIdMap = null) : base(null, null, null, null, null)
        {
            // The map is stored as passed and may be null. The base receives nulls for all five of
            // its values.
            this.AttributeIdMap = AttributeIdMap;
        }

        /// <summary>
        /// Usually relates new person record id to the previous or client specific id.
        /// </summary>
        /// <value>Usually relates new person record id to the previous or client specific id.</value>
        [DataMember(Name = "AttributeIdMap", EmitDefaultValue = false)]
        public Dictionary<string, string> AttributeIdMap { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class UpdatePersonsResponse {\n");
            // StringBuilder.Append on a Dictionary prints its type name, not its entries.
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
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as UpdatePersonsResponse);
        }

        /// <summary>
        /// Returns true if UpdatePersonsResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdatePersonsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdatePersonsResponse other)
        {
            if (other == null)
                return false;

            // SequenceEqual compares the key/value pairs in enumeration order, not as an unordered
            // set.
            return 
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
                int hash = 41;
                    // A null map leaves the hash at the seed 41.
                    if (this.AttributeIdMap != null)
                    hash = hash * 59 + this.AttributeIdMap.GetHashCode();
                return hash;
            }
        }
    }
}
