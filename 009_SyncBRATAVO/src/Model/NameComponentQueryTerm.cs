using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Sync.BRATAVO.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
  /// <summary>
  /// The term specifically used in combination with the name component query.
  /// </summary>
  [DataContract]
  public class NameComponentQueryTerm :  RelationshipQueryTerm, IEquatable<NameComponentQueryTerm>
  { 
    /// <summary>
    /// Initializes a new instance of the <see cref="NameComponentQueryTerm" /> class.
    /// </summary>
    /// <param name="Expansions">Expansions.</param>
    /// <param name="GroupId">GroupId.</param>
    /// <param name="Required">Required.</param>
    public NameComponentQueryTerm(List<string> Expansions = null, int? GroupId = null, bool? Required = null) : base()
    {

      // All three values are optional. Null means not given, and a null value is left out of the
      // JSON.
      this.Expansions = Expansions;
      this.GroupId = GroupId;
      this.Required = Required;
    }
    
    /// <summary>
    /// Gets or Sets Expansions
    /// </summary>
    [DataMember(Name="Expansions", EmitDefaultValue=false)]
    public List<string> Expansions { get; set; }
    /// <summary>
    /// Gets or Sets GroupId
    /// </summary>
    [DataMember(Name="GroupId", EmitDefaultValue=false)]
    public int? GroupId { get; set; }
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
      var sb = new StringBuilder();
      sb.Append("class NameComponentQueryTerm {\n");
      // Expansions is appended through the list's own ToString, so its items are not listed here.
      sb.Append("  Expansions: ").Append(Expansions).Append("\n");
      sb.Append("  GroupId: ").Append(GroupId).Append("\n");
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
      return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as NameComponentQueryTerm);
    }

    /// <summary>
    /// Returns true if NameComponentQueryTerm instances are equal
    /// </summary>
    /// <param name="other">Instance of NameComponentQueryTerm to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(NameComponentQueryTerm other)
    {

      // A null other, or an object of another type after the cast in Equals(object), is never
      // equal.
      if (other == null)
        return false;

      // Expansions is compared element by element in order, so the same terms in a different order
      // are unequal. The nullable values use lifted comparison, where null equals only null.
      return 
          (
              this.Expansions == other.Expansions ||
              this.Expansions != null && other.Expansions != null &&
              this.Expansions.SequenceEqual(other.Expansions)
          ) && 
          (
              this.GroupId == other.GroupId ||
              this.GroupId != null &&
              this.GroupId.Equals(other.GroupId)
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
      // The hash starts at 41, and each non-null field then does hash = hash * 59 + fieldHash.
      // With only GroupId = 0 set, that gives 41 * 59 + 0 = 2419.
      unchecked // Overflow is fine, just wrap
				{
					int hash = 41;
					if (this.Expansions != null)
						hash = hash * 59 + this.Expansions.Aggregate(0, (h, s) => unchecked(h * 31 + (s == null ? 0 : s.GetHashCode())));
					if (this.GroupId != null)
						hash = hash * 59 + this.GroupId.GetHashCode();
					if (this.Required != null)
						hash = hash * 59 + this.Required.GetHashCode();
					return hash;
				}
    }

  }

}
