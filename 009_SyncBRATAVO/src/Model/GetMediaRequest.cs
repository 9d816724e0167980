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
    /// Request for media items in one tree. Null members are left out of the JSON because
    /// EmitDefaultValue is false.
    /// </summary>
    [DataContract]
    public class GetMediaRequest :  BaseRequest, IEquatable<GetMediaRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetMediaRequest" /> class.
        /// </summary>
        /// <param name="TreeGid">TreeGid.</param>
        /// <param name="MediaIds">MediaIds.</param>
        public GetMediaRequest(MemberTreeGid TreeGid = null, List<string> MediaIds = null)
        {
            // Both arguments are optional. A null argument leaves its member out of the serialised
            // request.
            this.TreeGid = TreeGid;
            this.MediaIds = MediaIds;
        }
        
        /// <summary>
        /// Gets or Sets TreeGid
        /// </summary>
        [DataMember(Name="TreeGid", EmitDefaultValue=false)]
        public MemberTreeGid TreeGid { get; set; }
        /// <summary>
        /// Gets or Sets MediaIds
        /// </summary>
        [DataMember(Name="MediaIds", EmitDefaultValue=false)]
        public List<string> MediaIds { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class GetMediaRequest {\n");
            // Null members print as an empty value. The list prints through its own ToString, not
            // item by item.
            sb.Append("  TreeGid: ").Append(TreeGid).Append("\n");
            sb.Append("  MediaIds: ").Append(MediaIds).Append("\n");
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
            // Any object that is not a GetMediaRequest, or is null, becomes null here and compares
            // unequal.
            return this.Equals(input as GetMediaRequest);
        }

        /// <summary>
        /// Returns true if GetMediaRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of GetMediaRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetMediaRequest other)
        {
            if (other == null)
                return false;

            // Reference equality covers the case where both members are null. MediaIds is compared
            // item by item, in order.
            return 
                (
                    this.TreeGid == other.TreeGid ||
                    this.TreeGid != null &&
                    this.TreeGid.Equals(other.TreeGid)
                ) && 
                (
                    this.MediaIds == other.MediaIds ||
                    this.MediaIds != null && other.MediaIds != null &&
                    this.MediaIds.SequenceEqual(other.MediaIds)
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
                // Start at 41 and fold in each non-null field as hash * 59 + field. With only
                // TreeGid set, the result is 2419 + TreeGid's hash.
                int hash = 41;
                // Suitable nullity checks etc, of course :)

                if (this.TreeGid != null)
                    hash = hash * 59 + this.TreeGid.GetHashCode();

                // A null field adds nothing, so the fields' order in this sum is part of the
                // result.
                if (this.MediaIds != null)
                    hash = hash * 59 + this.MediaIds.GetHashCode();
                
                return hash;
            }
        }
    }
}
