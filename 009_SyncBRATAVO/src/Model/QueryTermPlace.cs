using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Place component of query terms
    /// </summary>
    [DataContract]
    public partial class QueryTermPlace : IEquatable<QueryTermPlace>
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryTermPlace" /> class.
        /// </summary>
        /// <param name="FilterTo">FilterTo.</param>
        /// <param name="Gpid">Gpid.</param>
        /// <param name="IncludeAdjacencies">IncludeAdjacencies.</param>
        /// <param name="Place">Place.</param>
        /// <param name="Required">Required.</param>
        public QueryTermPlace(string FilterTo = null, int? Gpid = null, bool? IncludeAdjacencies = null, string Place = null, bool? Required = null)
        {
            
            // Values are stored unchecked. FilterTo and Place may be null or empty, and a null is
            // dropped from the JSON.
            this.FilterTo = FilterTo;
            this.Gpid = Gpid;
            this.IncludeAdjacencies = IncludeAdjacencies;
            this.Place = Place;
            this.Required = Required;
        }
        
        /// <summary>
        /// Gets or Sets FilterTo
        /// </summary>
        [DataMember(Name="FilterTo", EmitDefaultValue=false)]
        public string FilterTo { get; set; }

        /// <summary>
        /// Gets or Sets Gpid
        /// </summary>
        [DataMember(Name="Gpid", EmitDefaultValue=false)]
        public int? Gpid { get; set; }

        /// <summary>
        /// Gets or Sets IncludeAdjacencies
        /// </summary>
        [DataMember(Name="IncludeAdjacencies", EmitDefaultValue=false)]
        public bool? IncludeAdjacencies { get; set; }

        /// <summary>
        /// Gets or Sets Place
        /// </summary>
        [DataMember(Name="Place", EmitDefaultValue=false)]
        public string Place { get; set; }

        /// <summary>
        /// Gets or Sets Required
        /// </summary>
        [DataMember(Name="Required", EmitDefaultValue=false)]
        public bool? Required { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Debug text. The booleans print as True or False, and a null prints as nothing after
            // the label.
            var sb = new StringBuilder();
            sb.Append("class QueryTermPlace {\n");
            
            sb.Append("  FilterTo: ").Append(FilterTo).Append("\n");
            sb.Append("  Gpid: ").Append(Gpid).Append("\n");
            sb.Append("  IncludeAdjacencies: ").Append(IncludeAdjacencies).Append("\n");
            sb.Append("  Place: ").Append(Place).Append("\n");
            sb.Append("  Required: ").Append(Required).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Null members are omitted from the output because of EmitDefaultValue=false.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // Cast-based dispatch: a non-QueryTermPlace argument becomes null and compares
            // unequal.
            return this.Equals(obj as QueryTermPlace);
        }

        /// <summary>
        /// Returns true if QueryTermPlace instances are equal
        /// </summary>
        /// <param name="other">Instance of QueryTermPlace to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(QueryTermPlace other)
        {
            // A null argument is never equal. Every other case compares member by member.
            if (other == null)
                return false;

            // String members compare ordinally and case-sensitively, so place text that differs
            // only in case counts as a different term.
            return 
                (
                    this.FilterTo == other.FilterTo ||
                    this.FilterTo != null &&
                    this.FilterTo.Equals(other.FilterTo)
                ) && 
                (
                    this.Gpid == other.Gpid ||
                    this.Gpid != null &&
                    this.Gpid.Equals(other.Gpid)
                ) && 
                (
                    this.IncludeAdjacencies == other.IncludeAdjacencies ||
                    this.IncludeAdjacencies != null &&
                    this.IncludeAdjacencies.Equals(other.IncludeAdjacencies)
                ) && 
                (
                    this.Place == other.Place ||
                    this.Place != null &&
                    this.Place.Equals(other.Place)
                ) && 
                (
                    this.Required == other.Required ||
                    this.Required != null &&
                    this.Required.Equals(other.Required)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Wrapping on overflow is intended; the value only feeds hash-based collections.
            unchecked // Overflow is fine, just wrap
            {
                // Same 41/59 scheme as the other models. For example, Gpid = 10 alone gives 41 *
                // 59 + 10 = 2429.
                int hash = 41;
                
                // Null members contribute nothing; they are not hashed as zero.
                if (this.FilterTo != null)
                    hash = hash * 59 + this.FilterTo.GetHashCode();
                
                if (this.Gpid != null)
                    hash = hash * 59 + this.Gpid.GetHashCode();
                
                if (this.IncludeAdjacencies != null)
                    hash = hash * 59 + this.IncludeAdjacencies.GetHashCode();
                
                if (this.Place != null)
                    hash = hash * 59 + this.Place.GetHashCode();
                
                if (this.Required != null)
                    hash = hash * 59 + this.Required.GetHashCode();
                
                return hash;
            }
        }
    }

}
