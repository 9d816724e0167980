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
    /// Carries a coded kind T alongside several Gid references. The raw code string is what gets
    /// serialized, and the enum view is built from it on demand.
    /// </summary>
    [DataContract]
    public class EvidencePointer : EntityBase, IEquatable<EvidencePointer>
    { 
        /// <summary>
        /// Gets or Sets T
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TEnum
        {
            
            /// <summary>
            /// Enum Unknown for value: unknown
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown = 0,
            
            /// <summary>
            /// Enum R for value: r
            /// </summary>
            [EnumMember(Value = "r")]
            R = 1,
            
            /// <summary>
            /// Enum Uc for value: uc
            /// </summary>
            [EnumMember(Value = "uc")]
            Uc = 2,
            
            /// <summary>
            /// Enum P for value: p
            /// </summary>
            [EnumMember(Value = "p")]
            P = 3,
            
            /// <summary>
            /// Enum Mc for value: mc
            /// </summary>
            [EnumMember(Value = "mc")]
            Mc = 4,
            
            /// <summary>
            /// Enum C for value: c
            /// </summary>
            [EnumMember(Value = "c")]
            C = 5,
            
            /// <summary>
            /// Enum Ri for value: ri
            /// </summary>
            [EnumMember(Value = "ri")]
            Ri = 6
        }

        /// <summary>
        /// Backing variable for EnumValue
        /// </summary>
        private TEnum? _TInt;
        /// <summary>
        /// Raw code as sent or received. It is the only form written by the data contract, and it
        /// may hold a code that TEnum does not list.
        /// </summary>
        private string _T;

        /// <summary>
        /// Gets or Sets T as enum value
        /// </summary>
        [IgnoreDataMember]
        public TEnum T 
        { 
            // The enum is parsed from the raw string only once, then cached in _TInt until either
            // setter runs again.
            get 
            {
                if(_TInt == null)
                    _TInt = EnumHelper.ToEnum<TEnum>(_T);

                // _TInt was filled just above, so .Value is read only after a parse has run.
                return _TInt.Value;
            } 
            // Setting the enum rewrites the raw string too, so both views stay in step. Any
            // unlisted code held before is lost.
            set
            {
                _TInt = value;

                // The stored string is always the canonical code for the chosen member. Setting R,
                // for example, stores "r".
                _T = EnumHelper.ToEnumString<TEnum>(value);
            }
        }


        /// <summary>
        /// Gets or Sets T as string value
        /// </summary>
        [DataMember(Name="t", EmitDefaultValue=false)]
        public string TInt
        {
            // Reading the string also fills the enum cache, so a later read of T needs no parse.
            get
            {
                if(_TInt == null)
                    _TInt = EnumHelper.ToEnum<TEnum>(_T);
                
                // Returns the stored string, not one rebuilt from the enum, so an unlisted code
                // comes back exactly as it was given.
                return _T;
            }
            set 
            { 
                // Every write to the string re-parses it, so the enum cache can never keep a value
                // from an older string.
                _TInt = EnumHelper.ToEnum<TEnum>(value);

                // When the input parses to unknown, the input itself is kept so it can round-trip.
                // Otherwise the canonical spelling is stored in its place.
                _T = _TInt == TEnum.unknown ? value : EnumHelper.ToEnumString<TEnum>(_TInt.Value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EvidencePointer" /> class.
        /// </summary>
        /// <param name="Ca">Ca.</param>
        /// <param name="Cgid">Cgid.</param>
        /// <param name="Coord">Coord.</param>
        /// <param name="Cs">Cs.</param>
        /// <param name="Gid">Gid.</param>
        /// <param name="Rtgid">Rtgid.</param>
        /// <param name="T">T.</param>
        public EvidencePointer(bool? Ca = default(bool?), Gid Cgid = default(Gid), string Coord = default(string), List<Gid> Cs = default(List<Gid>), Gid Gid = default(Gid), Gid Rtgid = default(Gid), string T = default(string)) : base()
        {
            
            this.Ca = Ca;
            this.Cgid = Cgid;
            this.Coord = Coord;
            this.Cs = Cs;
            this.Gid = Gid;
            this.Rtgid = Rtgid;
            // Goes through the string setter so the enum cache and raw code are set together from
            // one input.
            this.TInt = T;
        }
        
        /// <summary>
        /// Gets or Sets Ca
        /// </summary>
        [DataMember(Name="ca", EmitDefaultValue=false)]
        public bool? Ca { get; set; }
        /// <summary>
        /// Gets or Sets Cgid
        /// </summary>
        [DataMember(Name="cgid", EmitDefaultValue=false)]
        public Gid Cgid { get; set; }
        /// <summary>
        /// Gets or Sets Coord
        /// </summary>
        [DataMember(Name="coord", EmitDefaultValue=false)]
        public string Coord { get; set; }
        /// <summary>
        /// Gets or Sets Cs
        /// </summary>
        [DataMember(Name="cs", EmitDefaultValue=false)]
        public List<Gid> Cs { get; set; }
        /// <summary>
        /// Gets or Sets Gid
        /// </summary>
        [DataMember(Name="gid", EmitDefaultValue=false)]
        public Gid Gid { get; set; }
        /// <summary>
        /// Gets or Sets Rtgid
        /// </summary>
        [DataMember(Name="rtgid", EmitDefaultValue=false)]
        public Gid Rtgid { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class EvidencePointer {\n");
            sb.Append("  Ca: ").Append(Ca).Append("\n");
            sb.Append("  Cgid: ").Append(Cgid).Append("\n");
            sb.Append("  Coord: ").Append(Coord).Append("\n");
            sb.Append("  Cs: ").Append(Cs).Append("\n");
            sb.Append("  Gid: ").Append(Gid).Append("\n");
            sb.Append("  Rtgid: ").Append(Rtgid).Append("\n");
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
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as EvidencePointer);
        }

        /// <summary>
        /// Returns true if EvidencePointer instances are equal
        /// </summary>
        /// <param name="other">Instance of EvidencePointer to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(EvidencePointer other)
        {
            if (other == null)
                return false;

            // Each field counts as equal when both sides are null, or when the left side is not
            // null and its Equals agrees.
            return 
                (
                    this.Ca == other.Ca ||
                    this.Ca != null &&
                    this.Ca.Equals(other.Ca)
                ) && 
                (
                    this.Cgid == other.Cgid ||
                    this.Cgid != null &&
                    this.Cgid.Equals(other.Cgid)
                ) && 
                (
                    this.Coord == other.Coord ||
                    this.Coord != null &&
                    this.Coord.Equals(other.Coord)
                ) && 
                (
                    this.Cs == other.Cs ||
                    this.Cs != null &&
                    other.Cs != null &&
                    this.Cs.SequenceEqual(other.Cs)
                ) && 
                (
                    this.Gid == other.Gid ||
                    this.Gid != null &&
                    this.Gid.Equals(other.Gid)
                ) && 
                (
                    this.Rtgid == other.Rtgid ||
                    this.Rtgid != null &&
                    this.Rtgid.Equals(other.Rtgid)
                ) && 
                (
                    this.T == other.T ||
                    this.T.Equals(other.T)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Each field present is folded in as hash = hash * 59 + fieldHash, starting at 41.
            // With only T set to a member whose hash is 1, the result is 41 * 59 + 1 = 2420.
            unchecked // Overflow is fine, just wrap
            {
                int hash = 41;
                // A null field is skipped rather than hashed, so the step count differs with how
                // many fields are set.
                if (this.Ca != null)
                    hash = hash * 59 + this.Ca.GetHashCode();
                if (this.Cgid != null)
                    hash = hash * 59 + this.Cgid.GetHashCode();
                if (this.Coord != null)
                    hash = hash * 59 + this.Coord.GetHashCode();
                if (this.Cs != null)
                    foreach (var c in this.Cs)
                        hash = hash * 59 + (c == null ? 0 : c.GetHashCode());
                if (this.Gid != null)
                    hash = hash * 59 + this.Gid.GetHashCode();
                if (this.Rtgid != null)
                    hash = hash * 59 + this.Rtgid.GetHashCode();
                // T is always folded in. An unset T contributes whatever the enum parsed from a
                // null raw string.
                hash = hash * 59 + this.T.GetHashCode();
                return hash;
            }
        }
    }
}
