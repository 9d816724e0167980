using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sync.BRATAVO.Model {
    /// <summary>
    /// A link from this person to another, given by Tgid, with a coded kind T and a coded modifier
    /// Mod. Each code is kept as a raw string plus a cached enum.
    /// </summary>
    [DataContract]
    public class FamilyRelation : AttributeBase, IEquatable<FamilyRelation>
    { 
        /// <summary>
        /// Gets or Sets Mod
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum ModEnum
        {
            
            /// <summary>
            /// Enum Unknown for value: unknown
            /// </summary>
            [EnumMember(Value = "unknown")]
            Unknown = 0,
            
            /// <summary>
            /// Enum Pcb for value: pcb
            /// </summary>
            [EnumMember(Value = "pcb")]
            Pcb = 1,
            
            /// <summary>
            /// Enum Pca for value: pca
            /// </summary>
            [EnumMember(Value = "pca")]
            Pca = 2,
            
            /// <summary>
            /// Enum Pcst for value: pcst
            /// </summary>
            [EnumMember(Value = "pcst")]
            Pcst = 3,
            
            /// <summary>
            /// Enum Pcfo for value: pcfo
            /// </summary>
            [EnumMember(Value = "pcfo")]
            Pcfo = 4,
            
            /// <summary>
            /// Enum Pcr for value: pcr
            /// </summary>
            [EnumMember(Value = "pcr")]
            Pcr = 5,
            
            /// <summary>
            /// Enum Pcg for value: pcg
            /// </summary>
            [EnumMember(Value = "pcg")]
            Pcg = 6,
            
            /// <summary>
            /// Enum Pcp for value: pcp
            /// </summary>
            [EnumMember(Value = "pcp")]
            Pcp = 7,
            
            /// <summary>
            /// Enum Pcu for value: pcu
            /// </summary>
            [EnumMember(Value = "pcu")]
            Pcu = 8,
            
            /// <summary>
            /// Enum Sps for value: sps
            /// </summary>
            [EnumMember(Value = "sps")]
            Sps = 9,
            
            /// <summary>
            /// Enum Sppa for value: sppa
            /// </summary>
            [EnumMember(Value = "sppa")]
            Sppa = 10,
            
            /// <summary>
            /// Enum Spfr for value: spfr
            /// </summary>
            [EnumMember(Value = "spfr")]
            Spfr = 11,
            
            /// <summary>
            /// Enum Spsi for value: spsi
            /// </summary>
            [EnumMember(Value = "spsi")]
            Spsi = 12,
            
            /// <summary>
            /// Enum Spo for value: spo
            /// </summary>
            [EnumMember(Value = "spo")]
            Spo = 13,
            
            /// <summary>
            /// Enum Spu for value: spu
            /// </summary>
            [EnumMember(Value = "spu")]
            Spu = 14
        }

        /// <summary>
        /// Backing variable for EnumValue
        /// </summary>
        private ModEnum? _ModInt;
        /// <summary>
        /// Raw modifier code, which is the serialized form. An unlisted code is kept here as
        /// received.
        /// </summary>
        private string _Mod;

        /// <summary>
        /// Gets or Sets Mod as enum value
        /// </summary>
        [IgnoreDataMember]
        public ModEnum Mod 
        { 
            // Parses _Mod only while the cache is null, then reuses the cached value.
            get 
            {
                if(_ModInt == null)
                    _ModInt = EnumHelper.ToEnum<ModEnum>(_Mod);

                return _ModInt.Value;
            } 
            set
            {
                // Sets the enum and rewrites the raw code together. Setting Sps, for example,
                // stores "sps".
                _ModInt = value;

                _Mod = EnumHelper.ToEnumString<ModEnum>(value);
            }
        }


        /// <summary>
        /// Gets or Sets Mod as string value
        /// </summary>
        [DataMember(Name="mod", EmitDefaultValue=false)]
        public string ModInt
        {
            // Reading the string fills the enum cache as a side effect.
            get
            {
                if(_ModInt == null)
                    _ModInt = EnumHelper.ToEnum<ModEnum>(_Mod);
                
                return _Mod;
            }
            set 
            { 
                // Re-parsed on every write, so Mod always reflects the newest string.
                _ModInt = EnumHelper.ToEnum<ModEnum>(value);

                // This enum's member is Unknown, capital U. When the input parses to it, the raw
                // input is kept so it round-trips.
                _Mod = _ModInt == ModEnum.Unknown ? value : EnumHelper.ToEnumString<ModEnum>(_ModInt.Value);
            }
        }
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
            /// Enum F for value: F
            /// </summary>
            [EnumMember(Value = "F")]
            F = 1,
            
            /// <summary>
            /// Enum M for value: M
            /// </summary>
            [EnumMember(Value = "M")]
            M = 2,
            
            /// <summary>
            /// Enum C for value: C
            /// </summary>
            [EnumMember(Value = "C")]
            C = 3,
            
            /// <summary>
            /// Enum H for value: H
            /// </summary>
            [EnumMember(Value = "H")]
            H = 4,
            
            /// <summary>
            /// Enum W for value: W
            /// </summary>
            [EnumMember(Value = "W")]
            W = 5,

            /// <summary>
            /// Enum Sibling for value: Sibling (the record search's relations)
            /// </summary>
            [EnumMember(Value = "Sibling")]
            Sibling = 6,

            /// <summary>
            /// Enum UNBIOLOGICAL_CHILD for value: UNBIOLOGICAL_CHILD (the record search's relations)
            /// </summary>
            [EnumMember(Value = "UNBIOLOGICAL_CHILD")]
            UNBIOLOGICAL_CHILD = 7
        }

        /// <summary>
        /// Backing variable for EnumValue
        /// </summary>
        private TEnum? _TInt;
        /// <summary>
        /// Raw relation code, which is the serialized form. These codes are single upper-case
        /// letters such as "F" or "W".
        /// </summary>
        private string _T;

        /// <summary>
        /// Gets or Sets T as enum value
        /// </summary>
        [IgnoreDataMember]
        public TEnum T 
        { 
            // Lazy parse of _T, run only while the cache is empty.
            get 
            {
                if(_TInt == null)
                    _TInt = EnumHelper.ToEnum<TEnum>(_T);

                return _TInt.Value;
            } 
            set
            {
                // Writes the enum and its canonical letter together. Setting M, for example,
                // stores "M".
                _TInt = value;

                _T = EnumHelper.ToEnumString<TEnum>(value);
            }
        }


        /// <summary>
        /// Gets or Sets T as string value
        /// </summary>
        [DataMember(Name="t", EmitDefaultValue=false)]
        public string TInt
        {
            // Fills the enum cache before returning the stored raw code.
            get
            {
                if(_TInt == null)
                    _TInt = EnumHelper.ToEnum<TEnum>(_T);
                
                return _T;
            }
            set 
            { 
                // Re-parses each assignment so T tracks TInt.
                _TInt = EnumHelper.ToEnum<TEnum>(value);

                // Input that parses to unknown is stored verbatim. A listed code is stored in its
                // canonical spelling.
                _T = _TInt == TEnum.unknown ? value : EnumHelper.ToEnumString<TEnum>(_TInt.Value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FamilyRelation" /> class.
        /// </summary>
        /// <param name="Mod">Mod.</param>
        /// <param name="T">T.</param>
        /// <param name="Tgid">Tgid.</param>
        public FamilyRelation(string Mod = default(string), string T = default(string), Gid Tgid = default(Gid)) : base()
        {
            
            // Mod and T go through their string setters so the raw codes and caches are set from
            // one input.
            this.ModInt = Mod;
            this.TInt = T;
            this.Tgid = Tgid;
        }
        
        /// <summary>
        /// Gets or Sets Tgid
        /// </summary>
        [DataMember(Name="tgid", EmitDefaultValue=false)]
        public Gid Tgid { get; set; }

        /// <summary>
        /// The gid of the family member the relation is with.
        /// </summary>
        [DataMember(Name="memberPersonGid", EmitDefaultValue=false)]
        public string MemberPersonGid { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class FamilyRelation {\n");
            sb.Append("  Mod: ").Append(Mod).Append("\n");
            sb.Append("  T: ").Append(T).Append("\n");
            sb.Append("  Tgid: ").Append(Tgid).Append("\n");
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
            return this.Equals(obj as FamilyRelation);
        }

        /// <summary>
        /// Returns true if FamilyRelation instances are equal
        /// </summary>
        /// <param name="other">Instance of FamilyRelation to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(FamilyRelation other)
        {
            if (other == null)
                return false;

            // Mod and T are compared as enums, so two different unlisted codes compare equal. Tgid
            // counts as equal when both are null or Equals agrees.
            return 
                (
                    this.Mod == other.Mod ||
                    this.Mod.Equals(other.Mod)
                ) && 
                (
                    this.T == other.T ||
                    this.T.Equals(other.T)
                ) && 
                (
                    this.Tgid == other.Tgid ||
                    this.Tgid != null &&
                    this.Tgid.Equals(other.Tgid)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Starts at 41, then applies hash * 59 + part for Mod, then T, then Tgid if it is set.
            // Reordering these steps changes every hash.
            unchecked // Overflow is fine, just wrap
            {
                int hash = 41;
                // Reading Mod and T may parse and cache their raw strings during hashing.
                hash = hash * 59 + this.Mod.GetHashCode();
                hash = hash * 59 + this.T.GetHashCode();
                if (this.Tgid != null)
                    hash = hash * 59 + this.Tgid.GetHashCode();
                return hash;
            }
        }
    }
}
