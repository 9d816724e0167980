using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sync.BRATAVO.Model {
    /// <summary>
    /// Holds a list of facet requests on top of what FeatureOptions carries.
    /// </summary>
    [DataContract]
    public class FacetOptions : FeatureOptions, IEquatable<FacetOptions>
    { 

        /// <summary>
        /// Initializes a new instance of the <see cref="FacetOptions" /> class.
        /// </summary>
        /// <param name="Facets">Facets.</param>
        public FacetOptions(List<FacetOptionItem> Facets = default(List<FacetOptionItem>)) : base()
        {
            // The list reference is stored as given, and a null list stays null.
            this.Facets = Facets;
        }
        
        /// <summary>
        /// Gets or Sets Facets
        /// </summary>
        [DataMember(Name="Facets", EmitDefaultValue=false)]
        public List<FacetOptionItem> Facets { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class FacetOptions {\n");
            sb.Append("  Facets: ").Append(Facets).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as FacetOptions);
        }

        /// <summary>
        /// Returns true if FacetOptions instances are equal
        /// </summary>
        /// <param name="other">Instance of FacetOptions to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(FacetOptions other)
        {
            if (other == null)
                return false;

            // Lists match if they are the same reference, or if both are non-null and hold equal
            // items in the same order, using FacetOptionItem.Equals. A null list never matches an
            // empty one.
            return 
                (
                    this.Facets == other.Facets ||
                    this.Facets != null &&
                    other.Facets != null &&
                    this.Facets.SequenceEqual(other.Facets)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Starts at 41 and adds Facets once as hash * 59 + its hash. A null list leaves the
            // result at 41.
            unchecked // Overflow is fine, just wrap
            {
                int hash = 41;
                if (this.Facets != null)
                    hash = hash * 59 + this.Facets.GetHashCode();
                return hash;
            }
        }
    }
}
