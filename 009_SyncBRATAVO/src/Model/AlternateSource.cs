using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{

	/// <summary>
	/// Alternate tree source with single-letter JSON keys c, o and t. T uses the same
	/// enum-plus-raw-string scheme as the event model.
	/// </summary>
	[DataContract]
    public class AlternateSource :  IEquatable<AlternateSource>
    {
        /// <summary>
        /// Alternate tree source type
        /// </summary>
        /// <value>Alternate tree source type</value>
		[JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum TEnum
        {
            
            /// <summary>
            /// Enum unknown for "unknown"
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown = 0,

            /// <summary>
            /// Enum U for "u"
            /// </summary>
            [EnumMember(Value = "u")]
            U = 1,

            /// <summary>
            /// Enum Uc for "uc"
            /// </summary>
            [EnumMember(Value = "uc")]
            Uc = 2,

            /// <summary>
            /// Enum I for "i"
            /// </summary>
            [EnumMember(Value = "i")]
            I = 3,

            /// <summary>
            /// Enum Hi for "hi"
            /// </summary>
            [EnumMember(Value = "hi")]
            Hi = 4,

            /// <summary>
            /// Enum Slt for "slt"
            /// </summary>
            [EnumMember(Value = "slt")]
            Slt = 5,

            /// <summary>
            /// Enum A for "a"
            /// </summary>
            [EnumMember(Value = "a")]
            A = 6,

            /// <summary>
            /// Enum Ua for "ua"
            /// </summary>
            [EnumMember(Value = "ua")]
            Ua = 7,

            /// <summary>
            /// Enum Io for "io"
            /// </summary>
            [EnumMember(Value = "io")]
            Io = 8,

            /// <summary>
            /// Enum Sga for "sga"
            /// </summary>
            [EnumMember(Value = "sga")]
            Sga = 9        }


        /// <summary>
        /// Alternate tree source type
        /// </summary>
        /// <value>Alternate tree source type</value>
        [IgnoreDataMember]
        public TEnum T
        {
            // Parses TInt lazily and caches the result. An unassigned value reads as unknown.
            get { 
                
                if (_TInt == null)
                {
                    _TInt = EnumHelper.ToEnum<TEnum>(TInt);
                }
                return (TEnum)_TInt;
            }
            set {
                // Routed through TInt so the wire string and the cached enum always match.
                TInt = EnumHelper.ToEnumString<TEnum>(value);
                _TInt = value;
            }
        }
        
        /// <summary>
        /// Null only until something is assigned or first read.
        /// </summary>
        private TEnum? _TInt;
        private string _T;

        /// <summary>
        /// Alternate tree source type
        /// </summary>
        /// <value>Alternate tree source type</value>
        [DataMember(Name="t", EmitDefaultValue=false)]
        public string TInt
        {
            get { 
                
                if (_TInt == null)
                {
                    // Fills the cache. The raw string is still what is returned.
                    _TInt = EnumHelper.ToEnum<TEnum>(_T);
                }
                return _T;
            }
            set {
                // Exact, case-sensitive match. For example "uc" gives Uc, while "UC" gives
                // unknown.
                _TInt = EnumHelper.ToEnum<TEnum>(value);
                // Unknown input is kept verbatim so it round-trips. Known codes take the
                // EnumMember spelling.
                _T = (_TInt == TEnum.unknown) ? value : EnumHelper.ToEnumString((TEnum)_TInt);
            }
        }        
        /// <summary>
        /// Initializes a new instance of the <see cref="AlternateSource" /> class.
        /// </summary>
        /// <param name="C">C.</param>
        /// <param name="O">O.</param>
        /// <param name="T">Alternate tree source type.</param>
        public AlternateSource(string C = default(string), string O = default(string), string T = default(string))
        {
            this.C = C;
            this.O = O;
            // Goes through TInt, so constructor input is normalised the same way as later
            // assignments.
            this.TInt = T;
        }
        
        /// <summary>
        /// Gets or Sets C
        /// </summary>
        [DataMember(Name="c", EmitDefaultValue=false)]
        public string C { get; set; }

        /// <summary>
        /// Gets or Sets O
        /// </summary>
        [DataMember(Name="o", EmitDefaultValue=false)]
        public string O { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class AlternateSource {\n");
            sb.Append("  C: ").Append(C).Append("\n");
            sb.Append("  O: ").Append(O).Append("\n");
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
            return this.Equals(obj as AlternateSource);
        }

        /// <summary>
        /// Returns true if AlternateSource instances are equal
        /// </summary>
        /// <param name="other">Instance of AlternateSource to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(AlternateSource other)
        {
            if (other == null)
                return false;

            // T compares the parsed enums, so two different unrecognised codes are equal here. C
            // and O use ordinal string comparison.
            return 
                (
                    this.C == other.C ||
                    this.C != null &&
                    this.C.Equals(other.C)
                ) && 
                (
                    this.O == other.O ||
                    this.O != null &&
                    this.O.Equals(other.O)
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
            unchecked // Overflow is fine, just wrap
            {
                // Seed 41 and multiplier 59, wrapped. T is an enum and never null, so it is always
                // mixed in.
                int hash = 41;
                if (this.C != null)
                    hash = hash * 59 + this.C.GetHashCode();
                if (this.O != null)
                    hash = hash * 59 + this.O.GetHashCode();
                if (this.T != null)
                    hash = hash * 59 + this.T.GetHashCode();
                return hash;
            }
        }
    }

}
