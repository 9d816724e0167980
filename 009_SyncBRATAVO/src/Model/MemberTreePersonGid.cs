using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Sync.BRATAVO.Model;
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
  /// <summary>
  /// The ID used to identify an object within a FamilySearch system.
  /// </summary>
  [DataContract]
  public class MemberTreePersonGid :  Gid, IEquatable<MemberTreePersonGid>
  { 
    /// <summary>
    /// Initializes a new instance of the <see cref="MemberTreePersonGid" /> class.
    /// </summary>
    /// <param name="V">V.</param>
    public MemberTreePersonGid(string V = null) : base()
    {

      // Null is allowed and means no value. With EmitDefaultValue=false, a null V is left out of
      // the JSON.
      this.V = V;
    }
    
    /// <summary>
    /// Gets or Sets V
    /// </summary>
    [DataMember(Name="v", EmitDefaultValue=false)]
    public string V { get; set; }
    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      var sb = new StringBuilder();
      sb.Append("class MemberTreePersonGid {\n");
      sb.Append("  V: ").Append(V).Append("\n");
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
      // Equality is defined only for MemberTreePersonGid. A MemberTreeGid holding the same V casts
      // to null here and is unequal.
      return this.Equals(obj as MemberTreePersonGid);
    }

    /// <summary>
    /// Returns true if MemberTreePersonGid instances are equal
    /// </summary>
    /// <param name="other">Instance of MemberTreePersonGid to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(MemberTreePersonGid other)
    {

      if (other == null)
        return false;

      // V is compared ordinally and case-sensitively. Two null values are equal.
      return 
          (
              this.V == other.V ||
              this.V != null &&
              this.V.Equals(other.V)
          );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
      // For a null V the result is 41. Otherwise it is 2419 + V.GetHashCode(), wrapping on
      // overflow.
      unchecked // Overflow is fine, just wrap
      {
          int hash = 41;
          if (this.V != null)
            hash = hash * 59 + this.V.GetHashCode();
          return hash;
      }
    }

  }

}
