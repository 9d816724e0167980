using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sync.BRATAVO.Model {
    /// <summary>
    /// One facet request: a name and range, plus coded Sort and Type values. Each coded value is
    /// kept as a raw string with a lazily parsed enum view.
    /// </summary>
    [DataContract]
    public class FacetOptionItem : IEquatable<FacetOptionItem>
    { 
        /// <summary>
        /// Gets or Sets Sort
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum SortEnum
        {
            
            /// <summary>
            /// Enum Unknown for value: unknown
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown = 0,
            
            /// <summary>
            /// Enum Count for value: COUNT
            /// </summary>
            [EnumMember(Value = "COUNT")]
            Count = 1,
            
            /// <summary>
            /// Enum Index for value: INDEX
            /// </summary>
            [EnumMember(Value = "INDEX")]
            Index = 2,
            
            /// <summary>
            /// Enum ValueAsc for value: VALUE_ASC
            /// </summary>
            [EnumMember(Value = "VALUE_ASC")]
            ValueAsc = 3,
            
            /// <summary>
            /// Enum ValueDesc for value: VALUE_DESC
            /// </summary>
            [EnumMember(Value = "VALUE_DESC")]
            ValueDesc = 4
        }

        /// <summary>
        /// Backing variable for EnumValue
        /// </summary>
        private SortEnum? _SortInt;
        /// <summary>
        /// Raw sort code, which is the serialized form. An unlisted code is kept here verbatim.
        /// </summary>
        private string _Sort;

        /// <summary>
        /// Gets or Sets Sort as enum value
        /// </summary>
        [IgnoreDataMember]
        public SortEnum Sort 
        { 
            // Parses _Sort only while the cache is empty. After that the cached value is returned
            // until a setter changes it.
            get 
            {
                if(_SortInt == null)
                    _SortInt = EnumHelper.ToEnum<SortEnum>(_Sort);

                // Safe to read .Value because the line above fills the cache whenever it is null.
                return _SortInt.Value;
            } 
            // Writes both forms at once. Setting ValueAsc, for example, stores the string
            // "VALUE_ASC".
            set
            {
                _SortInt = value;

                _Sort = EnumHelper.ToEnumString<SortEnum>(value);
            }
        }


        /// <summary>
        /// Gets or Sets Sort as string value
        /// </summary>
        [DataMember(Name="Sort", EmitDefaultValue=false)]
        public string SortInt
        {
            // Reading the string warms the enum cache as a side effect.
            get
            {
                if(_SortInt == null)
                    _SortInt = EnumHelper.ToEnum<SortEnum>(_Sort);
                
                // The raw stored string is returned, so an unlisted sort code survives a read.
                return _Sort;
            }
            set 
            { 
                // Each assignment re-parses, keeping the cache tied to the newest string.
                _SortInt = EnumHelper.ToEnum<SortEnum>(value);

                // Unknown results keep the caller's exact text. Listed codes are stored in their
                // canonical upper-case spelling.
                _Sort = _SortInt == SortEnum.unknown ? value : EnumHelper.ToEnumString<SortEnum>(_SortInt.Value);
            }
        }
        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TypeEnum
        {
            
            /// <summary>
            /// Enum Unknown for value: unknown
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown = 0,
            
            /// <summary>
            /// Enum RecordType for value: RECORD_TYPE
            /// </summary>
            [EnumMember(Value = "RECORD_TYPE")]
            RecordType = 1,
            
            /// <summary>
            /// Enum Category for value: CATEGORY
            /// </summary>
            [EnumMember(Value = "CATEGORY")]
            Category = 2,
            
            /// <summary>
            /// Enum Dbid for value: DBID
            /// </summary>
            [EnumMember(Value = "DBID")]
            Dbid = 3,
            
            /// <summary>
            /// Enum Date for value: DATE
            /// </summary>
            [EnumMember(Value = "DATE")]
            Date = 4,
            
            /// <summary>
            /// Enum Place for value: PLACE
            /// </summary>
            [EnumMember(Value = "PLACE")]
            Place = 5
        }

        /// <summary>
        /// Backing variable for EnumValue
        /// </summary>
        private TypeEnum? _TypeInt;
        /// <summary>
        /// Raw type code, which is the serialized form. Unlisted codes are kept here unchanged.
        /// </summary>
        private string _Type;

        /// <summary>
        /// Gets or Sets Type as enum value
        /// </summary>
        [IgnoreDataMember]
        public TypeEnum Type 
        { 
            // Same lazy parse as Sort: it runs once, then stays cached until a setter runs.
            get 
            {
                if(_TypeInt == null)
                    _TypeInt = EnumHelper.ToEnum<TypeEnum>(_Type);

                return _TypeInt.Value;
            } 
            set
            {
                // Caches the enum and rewrites the string together. Setting Place, for example,
                // stores "PLACE".
                _TypeInt = value;

                _Type = EnumHelper.ToEnumString<TypeEnum>(value);
            }
        }


        /// <summary>
        /// Gets or Sets Type as string value
        /// </summary>
        [DataMember(Name="Type", EmitDefaultValue=false)]
        public string TypeInt
        {
            // Fills the enum cache as a side effect before returning the raw string.
            get
            {
                if(_TypeInt == null)
                    _TypeInt = EnumHelper.ToEnum<TypeEnum>(_Type);
                
                return _Type;
            }
            set 
            { 
                // Re-parses on every write, so Type always matches the newest TypeInt.
                _TypeInt = EnumHelper.ToEnum<TypeEnum>(value);

                // Input that parses to unknown is stored as given so it round-trips. Otherwise the
                // canonical code is stored.
                _Type = _TypeInt == TypeEnum.unknown ? value : EnumHelper.ToEnumString<TypeEnum>(_TypeInt.Value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FacetOptionItem" /> class.
        /// </summary>
        /// <param name="Name">Name.</param>
        /// <param name="Range">Range.</param>
        /// <param name="Sort">Sort.</param>
        /// <param name="Type">Type.</param>
        public FacetOptionItem(string Name = default(string), string Range = default(string), string Sort = default(string), string Type = default(string))
        {
            
            this.Name = Name;
            this.Range = Range;
            // Sort and Type are set through their string setters so each cache is filled from the
            // same input.
            this.SortInt = Sort;
            this.TypeInt = Type;
        }
        
        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember(Name="Name", EmitDefaultValue=false)]
        public string Name { get; set; }
        /// <summary>
        /// Gets or Sets Range
        /// </summary>
        [DataMember(Name="Range", EmitDefaultValue=false)]
        public string Range { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class FacetOptionItem {\n");
            sb.Append("  Name: ").Append(Name).Append("\n");
            sb.Append("  Range: ").Append(Range).Append("\n");
            sb.Append("  Sort: ").Append(Sort).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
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
            return this.Equals(obj as FacetOptionItem);
        }

        /// <summary>
        /// Returns true if FacetOptionItem instances are equal
        /// </summary>
        /// <param name="other">Instance of FacetOptionItem to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(FacetOptionItem other)
        {
            if (other == null)
                return false;

            // Name and Range match when both are null or equal. Sort and Type are compared as
            // parsed enums.
            return 
                (
                    this.Name == other.Name ||
                    this.Name != null &&
                    this.Name.Equals(other.Name)
                ) && 
                (
                    this.Range == other.Range ||
                    this.Range != null &&
                    this.Range.Equals(other.Range)
                ) && 
                (
                    this.Sort == other.Sort ||
                    this.Sort.Equals(other.Sort)
                ) && 
                (
                    this.Type == other.Type ||
                    this.Type.Equals(other.Type)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Hashes as 41, then hash * 59 + each part. Null Name or Range is skipped; Sort and
            // Type are always included.
            unchecked // Overflow is fine, just wrap
            {
                int hash = 41;
                if (this.Name != null)
                    hash = hash * 59 + this.Name.GetHashCode();
                if (this.Range != null)
                    hash = hash * 59 + this.Range.GetHashCode();
                // Reading Sort may parse and cache _Sort, so hashing can change cached state.
                hash = hash * 59 + this.Sort.GetHashCode();
                hash = hash * 59 + this.Type.GetHashCode();
                return hash;
            }
        }
    }
}
