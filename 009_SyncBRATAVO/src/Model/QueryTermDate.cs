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
    /// Date component of query terms
    /// </summary>
    [DataContract]
    public partial class QueryTermDate : IEquatable<QueryTermDate>
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryTermDate" /> class.
        /// </summary>
        /// <param name="Day">Day.</param>
        /// <param name="Month">Month.</param>
        /// <param name="Year">Year.</param>
        /// <param name="EndYear">EndYear.</param>
        /// <param name="Required">Required.</param>
        /// <param name="Expansion">Expansion.</param>
        public QueryTermDate(int? Day = null, int? Month = null, int? Year = null, int? EndYear = null, bool? Required = null, int? Expansion = null)
        {
            
            // Each argument is stored as given. Nothing checks ranges, such as Day against Month,
            // or that Year comes before EndYear.
            this.Day = Day;
            this.Month = Month;
            this.Year = Year;
            this.EndYear = EndYear;
            this.Required = Required;
            this.Expansion = Expansion;
        }
        
        /// <summary>
        /// Gets or Sets Day
        /// </summary>
        [DataMember(Name="Day", EmitDefaultValue=false)]
        public int? Day { get; set; }

        /// <summary>
        /// Gets or Sets Month
        /// </summary>
        [DataMember(Name="Month", EmitDefaultValue=false)]
        public int? Month { get; set; }

        /// <summary>
        /// Gets or Sets Year
        /// </summary>
        [DataMember(Name="Year", EmitDefaultValue=false)]
        public int? Year { get; set; }

        /// <summary>
        /// Gets or Sets EndYear
        /// </summary>
        [DataMember(Name="EndYear", EmitDefaultValue=false)]
        public int? EndYear { get; set; }

        /// <summary>
        /// Gets or Sets Required
        /// </summary>
        [DataMember(Name="Required", EmitDefaultValue=false)]
        public bool? Required { get; set; }

        /// <summary>
        /// Gets or Sets Expansion
        /// </summary>
        [DataMember(Name="Expansion", EmitDefaultValue=false)]
        public int? Expansion { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Debug text. A null member prints as an empty value after its label.
            var sb = new StringBuilder();
            sb.Append("class QueryTermDate {\n");
            
            sb.Append("  Day: ").Append(Day).Append("\n");
            sb.Append("  Month: ").Append(Month).Append("\n");
            sb.Append("  Year: ").Append(Year).Append("\n");
            sb.Append("  EndYear: ").Append(EndYear).Append("\n");
            sb.Append("  Required: ").Append(Required).Append("\n");
            sb.Append("  Expansion: ").Append(Expansion).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Because of EmitDefaultValue=false on every member, null members are left out of the
            // JSON rather than written as null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // Any argument that is not a QueryTermDate, or is null, compares unequal.
            return this.Equals(obj as QueryTermDate);
        }

        /// <summary>
        /// Returns true if QueryTermDate instances are equal
        /// </summary>
        /// <param name="other">Instance of QueryTermDate to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(QueryTermDate other)
        {
            // Reference-equal instances still run the full comparison; only null is
            // short-circuited.
            if (other == null)
                return false;

            // Nullable == already treats two nulls as equal and compares values otherwise. A null
            // field therefore only equals a null field: Day null and Day 0 are different.
            return 
                (
                    this.Day == other.Day ||
                    this.Day != null &&
                    this.Day.Equals(other.Day)
                ) && 
                (
                    this.Month == other.Month ||
                    this.Month != null &&
                    this.Month.Equals(other.Month)
                ) && 
                (
                    this.Year == other.Year ||
                    this.Year != null &&
                    this.Year.Equals(other.Year)
                ) && 
                (
                    this.EndYear == other.EndYear ||
                    this.EndYear != null &&
                    this.EndYear.Equals(other.EndYear)
                ) && 
                (
                    this.Required == other.Required ||
                    this.Required != null &&
                    this.Required.Equals(other.Required)
                ) && 
                (
                    this.Expansion == other.Expansion ||
                    this.Expansion != null &&
                    this.Expansion.Equals(other.Expansion)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Multiplication may overflow; unchecked makes it wrap silently.
            unchecked // Overflow is fine, just wrap
            {
                // Example: with only Day = 5 set, the hash is 41 * 59 + 5 = 2424. When every
                // member is null the result stays 41.
                int hash = 41;
                
                // Each null member is skipped rather than mixed in as zero, so the order of the
                // non-null members determines the result.
                if (this.Day != null)
                    hash = hash * 59 + this.Day.GetHashCode();
                
                if (this.Month != null)
                    hash = hash * 59 + this.Month.GetHashCode();
                
                if (this.Year != null)
                    hash = hash * 59 + this.Year.GetHashCode();
                
                if (this.EndYear != null)
                    hash = hash * 59 + this.EndYear.GetHashCode();
                
                if (this.Required != null)
                    hash = hash * 59 + this.Required.GetHashCode();
                
                if (this.Expansion != null)
                    hash = hash * 59 + this.Expansion.GetHashCode();
                
                return hash;
            }
        }
    }

}
