using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Used for
    /// </summary>
    [DataContract]
    public partial class QueryTermResponse : BaseResponseRecordSearch, IEquatable<QueryTermResponse>
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryTermResponse" /> class.
        /// </summary>
        /// <param name="Features">Features.</param>
        /// <param name="PagingInfo">PagingInfo.</param>
        /// <param name="RecordView">RecordView.</param>
        /// <param name="TotalResults">TotalResults.</param>
        public QueryTermResponse(List<Feature> Features = null, PagingInfo PagingInfo = null, DisplayViewModel RecordView = null, long? TotalResults = null)
        {
            
            // The list and view objects are stored by reference, not copied.
            this.Features = Features;
            this.PagingInfo = PagingInfo;
            this.RecordView = RecordView;
            this.TotalResults = TotalResults;
        }
        
        /// <summary>
        /// Gets or Sets Features
        /// </summary>
        [DataMember(Name="Features", EmitDefaultValue=false)]
        public List<Feature> Features { get; set; }

        /// <summary>
        /// Gets or Sets PagingInfo
        /// </summary>
        [DataMember(Name="PagingInfo", EmitDefaultValue=false)]
        public PagingInfo PagingInfo { get; set; }

        /// <summary>
        /// Gets or Sets RecordView
        /// </summary>
        [DataMember(Name="RecordView", EmitDefaultValue=false)]
        public DisplayViewModel RecordView { get; set; }

        /// <summary>
        /// Gets or Sets TotalResults
        /// </summary>
        [DataMember(Name="TotalResults", EmitDefaultValue=false)]
        public long? TotalResults { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Debug text. Features prints through List's ToString, not element by element.
            var sb = new StringBuilder();
            sb.Append("class QueryTermResponse {\n");
            
            sb.Append("  Features: ").Append(Features).Append("\n");
            sb.Append("  PagingInfo: ").Append(PagingInfo).Append("\n");
            sb.Append("  RecordView: ").Append(RecordView).Append("\n");
            sb.Append("  TotalResults: ").Append(TotalResults).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Null members are omitted from the JSON, so a response with no matches and a null
            // Features list has no "Features" key.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // A null or differently typed argument compares unequal.
            return this.Equals(obj as QueryTermResponse);
        }

        /// <summary>
        /// Returns true if QueryTermResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of QueryTermResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(QueryTermResponse other)
        {
            // Only null is rejected here; everything else is compared member by member.
            if (other == null)
                return false;

            // Features compares element by element in order with SequenceEqual. Two null lists are
            // equal, but a null list and an empty list are not.
            return 
                (
                    this.Features == other.Features ||
                    this.Features != null &&
                    other.Features != null &&
                    this.Features.SequenceEqual(other.Features)
                ) && 
                (
                    this.PagingInfo == other.PagingInfo ||
                    this.PagingInfo != null &&
                    this.PagingInfo.Equals(other.PagingInfo)
                ) && 
                (
                    this.RecordView == other.RecordView ||
                    this.RecordView != null &&
                    this.RecordView.Equals(other.RecordView)
                ) && 
                (
                    this.TotalResults == other.TotalResults ||
                    this.TotalResults != null &&
                    this.TotalResults.Equals(other.TotalResults)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Overflow wraps by design; the hash never throws.
            unchecked // Overflow is fine, just wrap
            {
                // Same 41/59 fold as the other models. TotalResults = 2 alone gives 41 * 59 + 2 =
                // 2421, because a long's hash equals the value when the value fits in 32 bits.
                int hash = 41;
                
                // This term comes from the List instance's own hash, not from the Feature
                // elements.
                if (this.Features != null)
                    hash = hash * 59 + this.Features.GetHashCode();
                
                if (this.PagingInfo != null)
                    hash = hash * 59 + this.PagingInfo.GetHashCode();
                
                if (this.RecordView != null)
                    hash = hash * 59 + this.RecordView.GetHashCode();
                
                if (this.TotalResults != null)
                    hash = hash * 59 + this.TotalResults.GetHashCode();
                
                return hash;
            }
        }
    }

}
