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
  /// Personal name record. Unlike the other records, T here is a nullable enum with no raw-string
  /// fallback and no unknown member.
  /// </summary>
  [DataContract]
  public class Name :  AttributeBase, IEquatable<Name>
  { 
    /// <summary>
    /// Gets or Sets T
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TEnum
    {
      /// <summary>
      /// Enum Name for Name
      /// </summary>
      [EnumMember(Value = "Name")]
      Name = 0,

      /// <summary>
      /// Enum Namemarried for NameMarried
      /// </summary>
      [EnumMember(Value = "NameMarried")]
      Namemarried = 1,

      /// <summary>
      /// Enum Namechanged for NameChanged
      /// </summary>
      [EnumMember(Value = "NameChanged")]
      Namechanged = 2,

      /// <summary>
      /// Enum Nameadopted for NameAdopted
      /// </summary>
      [EnumMember(Value = "NameAdopted")]
      Nameadopted = 3,

      /// <summary>
      /// Enum Namenick for NameNick
      /// </summary>
      [EnumMember(Value = "NameNick")]
      Namenick = 4
    }

    /// <summary>
    /// Gets or Sets T
    /// </summary>
		[DataMember(Name = "t", EmitDefaultValue = false)]
	public TEnum? T { get; set; }
    /// <summary>
    /// Initializes a new instance of the <see cref="Name" /> class.
    /// </summary>
    /// <param name="G">G.</param>
    /// <param name="Pf">Pf.</param>
    /// <param name="S">S.</param>
    /// <param name="Sf">Sf.</param>
    /// <param name="T">T.</param>
    public Name(string G = null, string Pf = null, string S = null, string Sf = null, TEnum? T = null) : base()
    {

      // All parts are optional. A null part is left out of the JSON because EmitDefaultValue is
      // false.
      this.G = G;
      this.Pf = Pf;
      this.S = S;
      this.Sf = Sf;
      // Null T means no kind was given. This is different from TEnum.Name, which is the value 0.
      this.T = T;
    }
    
    /// <summary>
    /// Gets or Sets G
    /// </summary>
    [DataMember(Name="g", EmitDefaultValue=false)]
    public string G { get; set; }
    /// <summary>
    /// Gets or Sets Pf
    /// </summary>
    [DataMember(Name="pf", EmitDefaultValue=false)]
    public string Pf { get; set; }
    /// <summary>
    /// Gets or Sets S
    /// </summary>
    [DataMember(Name="s", EmitDefaultValue=false)]
    public string S { get; set; }
    /// <summary>
    /// Gets or Sets Sf
    /// </summary>
    [DataMember(Name="sf", EmitDefaultValue=false)]
    public string Sf { get; set; }
    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      var sb = new StringBuilder();
      sb.Append("class Name {\n");
      sb.Append("  G: ").Append(G).Append("\n");
      sb.Append("  Pf: ").Append(Pf).Append("\n");
      sb.Append("  S: ").Append(S).Append("\n");
      sb.Append("  Sf: ").Append(Sf).Append("\n");
      // When T is null, StringBuilder appends nothing, so the line shows only the label.
      sb.Append("  T: ").Append(T).Append("\n");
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
      return this.Equals(obj as Name);
    }

    /// <summary>
    /// Returns true if Name instances are equal
    /// </summary>
    /// <param name="other">Instance of Name to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(Name other)
    {

      // A null other, or an object of another type after the cast in Equals(object), is never
      // equal.
      if (other == null)
        return false;

      // Every part is compared ordinally and case-sensitively, so the same name in a different
      // case is unequal. Two nulls are equal.
      return 
          (
              this.G == other.G ||
              this.G != null &&
              this.G.Equals(other.G)
          ) && 
          (
              this.Pf == other.Pf ||
              this.Pf != null &&
              this.Pf.Equals(other.Pf)
          ) && 
          (
              this.S == other.S ||
              this.S != null &&
              this.S.Equals(other.S)
          ) && 
          (
              this.Sf == other.Sf ||
              this.Sf != null &&
              this.Sf.Equals(other.Sf)
          ) && 
          (
              this.T == other.T ||
              this.T != null &&
              this.T.Equals(other.T)
          );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
      // The hash starts at 41, and each non-null part then does hash = hash * 59 + partHash. With
      // only G set, that gives 2419 + G.GetHashCode().
      unchecked // Overflow is fine, just wrap
				{
					int hash = 41;
					if (this.G != null)
						hash = hash * 59 + this.G.GetHashCode();
					if (this.Pf != null)
						hash = hash * 59 + this.Pf.GetHashCode();
					if (this.S != null)
						hash = hash * 59 + this.S.GetHashCode();
					if (this.Sf != null)
						hash = hash * 59 + this.Sf.GetHashCode();
					if (this.T != null)
						hash = hash * 59 + this.T.GetHashCode();
					return hash;
				}
    }

  }

}
