using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Represents a request to update hints in a Guided Service Session.
    /// </summary>
    [DataContract]
    public class UpdateHintsRequest : IEquatable<UpdateHintsRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHintsRequest" /> class.
        /// </summary>
        /// <param name="Hints">Hints (required).</param>
        public UpdateHintsRequest(List<Hint> Hints = null)
        {
            // The list is stored by reference, not copied, so later changes by the caller show up
            // in this request.
            this.Hints = Hints;
        }

        /// <summary>
        /// Gets or Sets Hints
        /// </summary>
        [DataMember(Name = "Hints", EmitDefaultValue = false)]
        public List<Hint> Hints { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class UpdateHintsRequest {\n");
            sb.Append("  Hints: ").Append(Hints).Append("\n");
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
            return this.Equals(obj as UpdateHintsRequest);
        }

        /// <summary>
        /// Returns true if UpdateHintsRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdateHintsRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateHintsRequest other)
        {
            if (other == null)
                return false;

            // SequenceEqual is order-sensitive and compares element by element with Hint's Equals.
            // Two lists holding the same hints in a different order are therefore unequal.
            return 
                (
                    this.Hints == other.Hints ||
                    this.Hints != null && other.Hints != null &&
                    this.Hints.SequenceEqual(other.Hints)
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
                    // The hash uses the list object's own GetHashCode rather than its elements.
                    if (this.Hints != null)
                    hash = hash * 59 + this.Hints.GetHashCode();
                return hash;
            }
        }
    }
}
