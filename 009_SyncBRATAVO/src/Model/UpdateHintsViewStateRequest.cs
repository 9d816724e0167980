using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Request to update the Hint View State for a set of Gid&#39;s in the tree
    /// </summary>
    [DataContract]
    public class UpdateHintsViewStateRequest : IEquatable<UpdateHintsViewStateRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHintsViewStateRequest" /> class.
        /// </summary>
        /// <param name="Gids">Gids (required).</param>
        /// <param name="HintViewState">HintViewState (required).</param>
        public UpdateHintsViewStateRequest(List<Gid> Gids = null, HintViewState? HintViewState = null)
        {
            // Both values are kept as given. The list is shared with the caller, and the state may
            // be null.
            this.Gids = Gids;
            this.HintViewState = HintViewState;
        }

        /// <summary>
        /// Gets or Sets Gids
        /// </summary>
        [DataMember(Name = "Gids", EmitDefaultValue = false)]
        public List<Gid> Gids { get; set; }

        /// <summary>
        /// Gets or Sets HintViewState
        /// </summary>
        [DataMember(Name = "HintViewState", EmitDefaultValue = false)]
        public HintViewState? HintViewState { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class UpdateHintsViewStateRequest {\n");
            sb.Append("  Gids: ").Append(Gids).Append("\n");
            sb.Append("  HintViewState: ").Append(HintViewState).Append("\n");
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
            return this.Equals(obj as UpdateHintsViewStateRequest);
        }

        /// <summary>
        /// Returns true if UpdateHintsViewStateRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdateHintsViewStateRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateHintsViewStateRequest other)
        {
            if (other == null)
                return false;

            // Gids are compared in order with SequenceEqual. HintViewState is a nullable value, so
            // == already handles the null cases.
            return 
                (
                    this.Gids == other.Gids ||
                    this.Gids != null && other.Gids != null &&
                    this.Gids.SequenceEqual(other.Gids)
                ) && 
                (
                    this.HintViewState == other.HintViewState ||
                    this.HintViewState != null &&
                    this.HintViewState.Equals(other.HintViewState)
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
                    // Each member is folded in only when non-null. For an absent member the seed
                    // 41 passes through unchanged.
                    if (this.Gids != null)
                    hash = hash * 59 + this.Gids.GetHashCode();
                    if (this.HintViewState != null)
                    hash = hash * 59 + this.HintViewState.GetHashCode();
                return hash;
            }
        }
    }
}
