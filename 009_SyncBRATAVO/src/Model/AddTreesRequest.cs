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
	/// Request body carrying trees to add, under the JSON key "Trees".
	/// </summary>
	[DataContract]
    public class AddTreesRequest : BaseRequest, IEquatable<AddTreesRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddTreesRequest" /> class.
        /// </summary>
        /// <param name="Trees">Trees.</param>
        public AddTreesRequest(List<Tree> Trees = default(List<Tree>))
        {
            // Keeps the caller's list instance. It is not copied.
            this.Trees = Trees;
        }
        
        /// <summary>
        /// Gets or Sets Trees
        /// </summary>
        [DataMember(Name="Trees", EmitDefaultValue=false)]
        public List<Tree> Trees { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Appending a List prints its type name, not the trees it holds.
            var sb = new StringBuilder();
            sb.Append("class AddTreesRequest {\n");
            sb.Append("  Trees: ").Append(Trees).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // A null Trees list is left out of the JSON because EmitDefaultValue is false.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AddTreesRequest);
        }

        /// <summary>
        /// Returns true if AddTreesRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of AddTreesRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(AddTreesRequest other)
        {
            if (other == null)
                return false;

            // Element-wise, order-sensitive comparison using Tree.Equals.
            return 
                (
                    this.Trees == other.Trees ||
                    this.Trees != null && other.Trees != null &&
                    this.Trees.SequenceEqual(other.Trees)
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
                // Uses the list's instance hash, so equal contents in separate lists usually hash
                // differently.
                int hash = 41;
                if (this.Trees != null)
                    hash = hash * 59 + this.Trees.GetHashCode();
                return hash;
            }
        }
    }

}
