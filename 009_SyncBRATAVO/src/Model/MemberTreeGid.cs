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
  public class MemberTreeGid :  Gid, IEquatable<MemberTreeGid>
  { 
    /// <summary>
    /// Initializes a new instance of the <see cref="MemberTreeGid" /> class.
    /// </summary>
    /// <param name="V">V.</param>
    public MemberTreeGid(string V = null) : base()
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
      sb.Append("class MemberTreeGid {\n");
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
      // Equality is defined only for MemberTreeGid. Any other Gid subtype casts to null and
      // compares unequal, even with the same V.
      return this.Equals(obj as MemberTreeGid);
    }

    /// <summary>
    /// Returns true if MemberTreeGid instances are equal
    /// </summary>
    /// <param name="other">Instance of MemberTreeGid to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(MemberTreeGid other)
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
      // For a null V the result is 41. Otherwise it is 41 * 59 + V.GetHashCode(), which is 2419 +
      // that hash, wrapping on overflow.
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
