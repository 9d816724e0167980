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
    /// Significant components of a place name
    /// </summary>
    [DataContract]
    public partial class PlaceComponent : EntityBase, IEquatable<PlaceComponent>
    { 
        /// <summary>
        /// Element needs to be changed to Enumeration type
        /// </summary>
        /// <value>Element needs to be changed to Enumeration type</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TEnum
        {
            
            /// <summary>
            /// Enum Unknown for value: unknown
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown = 0,
            
            /// <summary>
            /// Enum Gp for value: gp
            /// </summary>
            [EnumMember(Value = "gp")]
            Gp = 1,
            
            /// <summary>
            /// Enum Ful for value: ful
            /// </summary>
            [EnumMember(Value = "ful")]
            Ful = 2,
            
            /// <summary>
            /// Enum Gps for value: gps
            /// </summary>
            [EnumMember(Value = "gps")]
            Gps = 3        }


        
        /// <summary>
        /// Reads through the cached enum when present; otherwise parses TInt once and caches it.
        /// Setting T writes the string form too, so the wire value "t" and the enum stay in step.
        /// </summary>
        [IgnoreDataMember]
        public TEnum T { get { return _TInt ?? (_TInt = EnumHelper.ToEnum<TEnum>(TInt)).Value; } set { TInt = EnumHelper.ToEnumString(value); _TInt = value; } }       
        /// <summary>
        /// Cached parse of the "t" string. A null value means it has not been parsed yet, not that
        /// the type is unknown.
        /// </summary>
        [IgnoreDataMember] 
        private TEnum? _TInt;
        
        /// <summary>
        /// Raw backing text for the "t" member. This is what goes out in JSON.
        /// </summary>
        [IgnoreDataMember] 
        private string _T;
        
        /// <summary>
        /// The serialized form of T. JSON binds to this string rather than to the enum, so any text
        /// the service sends can be held, including values TEnum has no member for.
        /// </summary>
        [DataMember(Name="t", EmitDefaultValue=false)]
        public string TInt
        {
            // Fills the enum cache before returning the text, so a value set only through
            // deserialization is parsed at the latest on the first read.
            get { if(!_TInt.HasValue) { _TInt = EnumHelper.ToEnum<TEnum>(_T); } return _T; }
            // A recognised value is stored in its canonical spelling. When the parse gives
            // unknown, the incoming text is kept as it is, so serializing the object again sends
            // back the original value.
            set { _TInt = EnumHelper.ToEnum<TEnum>(value); _T = _TInt == TEnum.unknown ? value : EnumHelper.ToEnumString(_TInt.Value); }
        }
        
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaceComponent" /> class.
        /// </summary>
        /// <param name="L">The encoded place name component..</param>
        /// <param name="S">The preferred spelling index..</param>
        /// <param name="T">Element needs to be changed to Enumeration type.</param>
        /// <param name="V">The place name component in its original languge. Only populated if different from normative name form..</param>
        public PlaceComponent(string L = null, int? S = null, string T = null, string V = null) : base(null)
        {
            
            // Assigned through TInt rather than T, so a null or unrecognised string passed here
            // goes through the same parsing path as deserialized data.
            this.L = L;
            this.S = S;
            this.TInt = T;
            this.V = V;
        }
        
        /// <summary>
        /// The encoded place name component.
        /// </summary>
        /// <value>The encoded place name component.</value>
        [DataMember(Name="l", EmitDefaultValue=false)]
        public string L { get; set; }

        /// <summary>
        /// The preferred spelling index.
        /// </summary>
        /// <value>The preferred spelling index.</value>
        [DataMember(Name="s", EmitDefaultValue=false)]
        public int? S { get; set; }

        /// <summary>
        /// The place name component in its original languge. Only populated if different from normative name form.
        /// </summary>
        /// <value>The place name component in its original languge. Only populated if different from normative name form.</value>
        [DataMember(Name="v", EmitDefaultValue=false)]
        public string V { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Debug text only. T prints the parsed enum, not the raw "t" string.
            var sb = new StringBuilder();
            sb.Append("class PlaceComponent {\n");
            
            sb.Append("  L: ").Append(L).Append("\n");
            sb.Append("  S: ").Append(S).Append("\n");
            sb.Append("  T: ").Append(T).Append("\n");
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
            // A null or a non-PlaceComponent argument makes the cast yield null, and the typed
            // overload then returns false.
            return this.Equals(obj as PlaceComponent);
        }

        /// <summary>
        /// Returns true if PlaceComponent instances are equal
        /// </summary>
        /// <param name="other">Instance of PlaceComponent to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PlaceComponent other)
        {
            // Only a null argument is rejected here. A reference to the same instance falls
            // through to the field-by-field comparison.
            if (other == null)
                return false;

            // String and nullable int compare by value with ==, so two nulls count as equal. T is
            // compared as the parsed enum, so two different unrecognised "t" strings that both
            // parse to unknown count as equal.
            return 
                (
                    this.L == other.L ||
                    this.L != null &&
                    this.L.Equals(other.L)
                ) && 
                (
                    this.S == other.S ||
                    this.S != null &&
                    this.S.Equals(other.S)
                ) && 
                (
                    this.T == other.T ||
                    this.T.Equals(other.T)
                ) && 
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
            // Overflow wraps instead of throwing, because the result is only used as a hash.
            unchecked // Overflow is fine, just wrap
            {
                // Null fields are skipped entirely. An instance with every member null hashes to
                // 41, and T is always mixed in because it is a non-nullable enum.
                int hash = 41;
                
                if (this.L != null)
                    hash = hash * 59 + this.L.GetHashCode();
                
                if (this.S != null)
                    hash = hash * 59 + this.S.GetHashCode();
                
                // T is always hashed, as the parsed enum and not the string. This matches Equals,
                // which also compares T and not the raw text.
                hash = hash * 59 + this.T.GetHashCode();
                
                if (this.V != null)
                    hash = hash * 59 + this.V.GetHashCode();
                
                return hash;
            }
        }
    }

}
