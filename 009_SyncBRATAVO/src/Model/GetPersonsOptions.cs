using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Options for a persons request. NoteFormat is kept as two views: the raw string that is
    /// serialised, and a cached enum parsed from it.
    /// </summary>
    [DataContract]
    public class GetPersonsOptions :  IEquatable<GetPersonsOptions>
    {
        /// <summary>
        /// Gets NoteFormat
        /// </summary>
        [IgnoreDataMember]
        public NoteFormatEnum NoteFormat
        {
            // The enum is parsed from the serialised string once, on first read, and cached.
            get
            {
			    // A cached value is reused. Only an unset cache triggers parsing.
			    if(!_NoteFormatInt.HasValue)
				    _NoteFormatInt = EnumHelper.ToEnum<NoteFormatEnum>(this.NoteFormatInt);
			    return _NoteFormatInt.Value;
            }
            set
            {
                // The string is set first and the cache second. The string setter reparses, and
                // then the cache is overwritten with the exact value given.
                NoteFormatInt = EnumHelper.ToEnumString<NoteFormatEnum>(value);
                _NoteFormatInt = value;
            }
        }
        private NoteFormatEnum? _NoteFormatInt;

        /// <summary>
        /// Gets NoteFormat
        /// </summary>
        [DataMember(Name="NoteFormat", EmitDefaultValue=false)]
        public string NoteFormatInt
        {
            // This is the serialised view. It is kept in step with the cached enum.
            get
            {
                // Reading the string also fills the enum cache if it is still empty.
                if (!_NoteFormatInt.HasValue)
				    _NoteFormatInt = EnumHelper.ToEnum<NoteFormatEnum>(this._NoteFormat);
			    return this._NoteFormat;
            }
            set
            {
                // Every write reparses, so the cache always reflects the latest string.
                _NoteFormatInt = EnumHelper.ToEnum<NoteFormatEnum>(value);
                // A string that parses to unknown is kept as given, so an unrecognised format is
                // sent back unchanged. A recognised one is stored in its canonical enum spelling.
                _NoteFormat = _NoteFormatInt == NoteFormatEnum.unknown ? value : EnumHelper.ToEnumString<NoteFormatEnum>(_NoteFormatInt.Value);
            }
        }
        /// <summary>
        /// Backing string for the serialised NoteFormat member. It can hold text outside the enum.
        /// </summary>
        private string _NoteFormat;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonsOptions" /> class.
        /// </summary>
        /// <param name="FamilyPaths">FamilyPaths.</param>
        /// <param name="Fields">Fields.</param>
        /// <param name="NoteFormat">NoteFormat.</param>
        public GetPersonsOptions(List<string> FamilyPaths = null, List<FieldsEnum> Fields = null, string NoteFormat = null)
        {
            // Both lists are optional and are stored as given.
            this.FamilyPaths = FamilyPaths;
            this.Fields = Fields;
            // This goes through the string setter so that the enum cache is filled at
            // construction. A null format is parsed the same way as any other string.
            this.NoteFormatInt = NoteFormat;
        }
        
        /// <summary>
        /// Gets or Sets FamilyPaths
        /// </summary>
        [DataMember(Name="FamilyPaths", EmitDefaultValue=false)]
        public List<string> FamilyPaths { get; set; }
        /// <summary>
        /// Gets or Sets Fields
        /// </summary>
        [DataMember(Name="Fields", EmitDefaultValue=false)]
        public List<FieldsEnum> Fields { get; set; }
        /// <summary>
        /// Defines NoteFormatInt
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum NoteFormatEnum
        {
            
            /// <summary>
            /// Enum Unknown for "unknown"
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown,
            
            /// <summary>
            /// Enum Plain for "plain"
            /// </summary>
            [EnumMember(Value = "plain")]
            Plain,
            
            /// <summary>
            /// Enum Rtf for "rtf"
            /// </summary>
            [EnumMember(Value = "rtf")]
            Rtf
        }
        
        /// <summary>
        /// Defines Fields
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum FieldsEnum
        {
            
            /// <summary>
            /// Enum Name for "name"
            /// </summary>
            [EnumMember(Value = "name")]
            Name,
            
            /// <summary>
            /// Enum Birth for "birth"
            /// </summary>
            [EnumMember(Value = "birth")]
            Birth,
            
            /// <summary>
            /// Enum Death for "death"
            /// </summary>
            [EnumMember(Value = "death")]
            Death,
            
            /// <summary>
            /// Enum Gender for "gender"
            /// </summary>
            [EnumMember(Value = "gender")]
            Gender,
            
            /// <summary>
            /// Enum Photo for "photo"
            /// </summary>
            [EnumMember(Value = "photo")]
            Photo,
            
            /// <summary>
            /// Enum Names for "names"
            /// </summary>
            [EnumMember(Value = "names")]
            Names,
            
            /// <summary>
            /// Enum Births for "births"
            /// </summary>
            [EnumMember(Value = "births")]
            Births,
            
            /// <summary>
            /// Enum Deaths for "deaths"
            /// </summary>
            [EnumMember(Value = "deaths")]
            Deaths,
            
            /// <summary>
            /// Enum Marriages for "marriages"
            /// </summary>
            [EnumMember(Value = "marriages")]
            Marriages,
            
            /// <summary>
            /// Enum Otherevents for "otherevents"
            /// </summary>
            [EnumMember(Value = "otherevents")]
            Otherevents,
            
            /// <summary>
            /// Enum Events for "events"
            /// </summary>
            [EnumMember(Value = "events")]
            Events,
            
            /// <summary>
            /// Enum Genders for "genders"
            /// </summary>
            [EnumMember(Value = "genders")]
            Genders,
            
            /// <summary>
            /// Enum Identifiers for "identifiers"
            /// </summary>
            [EnumMember(Value = "identifiers")]
            Identifiers,
            
            /// <summary>
            /// Enum Family for "family"
            /// </summary>
            [EnumMember(Value = "family")]
            Family,
            
            /// <summary>
            /// Enum Fathers for "fathers"
            /// </summary>
            [EnumMember(Value = "fathers")]
            Fathers,
            
            /// <summary>
            /// Enum Mothers for "mothers"
            /// </summary>
            [EnumMember(Value = "mothers")]
            Mothers,
            
            /// <summary>
            /// Enum Children for "children"
            /// </summary>
            [EnumMember(Value = "children")]
            Children,
            
            /// <summary>
            /// Enum Husbands for "husbands"
            /// </summary>
            [EnumMember(Value = "husbands")]
            Husbands,
            
            /// <summary>
            /// Enum Wives for "wives"
            /// </summary>
            [EnumMember(Value = "wives")]
            Wives,
            
            /// <summary>
            /// Enum Relations for "relations"
            /// </summary>
            [EnumMember(Value = "relations")]
            Relations,
            
            /// <summary>
            /// Enum Evidence for "evidence"
            /// </summary>
            [EnumMember(Value = "evidence")]
            Evidence,
            
            /// <summary>
            /// Enum Contributorevidence for "contributorevidence"
            /// </summary>
            [EnumMember(Value = "contributorevidence")]
            Contributorevidence,
            
            /// <summary>
            /// Enum Recordevidence for "recordevidence"
            /// </summary>
            [EnumMember(Value = "recordevidence")]
            Recordevidence,
            
            /// <summary>
            /// Enum Usercitationevidence for "usercitationevidence"
            /// </summary>
            [EnumMember(Value = "usercitationevidence")]
            Usercitationevidence,
            
            /// <summary>
            /// Enum Personevidence for "personevidence"
            /// </summary>
            [EnumMember(Value = "personevidence")]
            Personevidence,
            
            /// <summary>
            /// Enum Memberconnectevidence for "memberconnectevidence"
            /// </summary>
            [EnumMember(Value = "memberconnectevidence")]
            Memberconnectevidence,
            
            /// <summary>
            /// Enum Media for "media"
            /// </summary>
            [EnumMember(Value = "media")]
            Media,
            
            /// <summary>
            /// Enum Note for "note"
            /// </summary>
            [EnumMember(Value = "note")]
            Note,
            
            /// <summary>
            /// Enum Kinship for "kinship"
            /// </summary>
            [EnumMember(Value = "kinship")]
            Kinship,

            /// <summary>
            /// Enum ClaimedPerson for "claimedPerson"
            /// </summary>
            [EnumMember(Value = "claimedPerson")]
            ClaimedPerson,

            /// <summary>
            /// Enum CommonAncestorofTwo for "commonancestoroftwo"
            /// </summary>
            [EnumMember(Value = "commonancestoroftwo")]
            CommonAncestorofTwo,

            /// <summary>
            /// Enum __Internal__OBJECTS__ for "__internal__objects__"
            /// </summary>
            [EnumMember(Value = "__internal__objects__")]
            __Internal__OBJECTS__,

            /// <summary>
            /// Enum LastChanged for "lastchanged"
            /// </summary>
            [EnumMember(Value = "lastchanged")]
            LastChanged,

            /// <summary>
            /// Enum Logs for "logs"
            /// </summary>
            [EnumMember(Value = "logs")]
            Logs,

            /// <summary>
            /// Enum Changed for "changed"
            /// </summary>
            [EnumMember(Value = "changed")]
            Changed,

            /// <summary>
            /// Enum ChangedBy for "changedby"
            /// </summary>
            [EnumMember(Value = "changedby")]
            ChangedBy,

            /// <summary>
            /// Enum Created for "created"
            /// </summary>
            [EnumMember(Value = "created")]
            Created,

            /// <summary>
            /// Enum Pictures for "pictures"
            /// </summary>
            [EnumMember(Value = "pictures")]
            Pictures,

            /// <summary>
            /// Enum ConfirmedChanges for "confirmedchanges"
            /// </summary>
            [EnumMember(Value = "confirmedchanges")]
            ConfirmedChanges,

            /// <summary>
            /// Enum Chats for "chats"
            /// </summary>
            [EnumMember(Value = "chats")]
            Chats,

            /// <summary>
            /// Enum RejectedProposals for "rejectedproposals"
            /// </summary>
            [EnumMember(Value = "rejectedproposals")]
            RejectedProposals,

            /// <summary>
            /// Enum PendingProposals for "pendingproposals"
            /// </summary>
            [EnumMember(Value = "pendingproposals")]
            PendingProposals,

            /// <summary>
            /// Enum DataStatus for "datastatus"
            /// </summary>
            [EnumMember(Value = "datastatus")]
            DataStatus,

            /// <summary>
            /// Enum LDSOrdinances for "ldsordinances"
            /// </summary>
            [EnumMember(Value = "ldsordinances")]
            LDSOrdinances,

            /// <summary>
            /// Enum PrimaryLDSOrdinance for "primaryldsordinance"
            /// </summary>
            [EnumMember(Value = "primaryldsordinance")]
            PrimaryLDSOrdinance,

            /// <summary>
            /// Enum Hints for "hints"
            /// </summary>
            [EnumMember(Value = "hints")]
            Hints,

            /// <summary>
            /// Enum Records for "records"
            /// </summary>
            [EnumMember(Value = "records")]
            Records,

            /// <summary>
            /// Enum Tags for "tags"
            /// </summary>
            [EnumMember(Value = "tags")]
            Tags
        }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class GetPersonsOptions {\n");
            sb.Append("  FamilyPaths: ").Append(FamilyPaths).Append("\n");
            sb.Append("  Fields: ").Append(Fields).Append("\n");
            // This prints the enum value, not the raw string, so an unrecognised format shows as
            // unknown.
            sb.Append("  NoteFormat: ").Append(NoteFormat).Append("\n");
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
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any other type, or null, compares unequal.
            return this.Equals(input as GetPersonsOptions);
        }

        /// <summary>
        /// Returns true if GetPersonsOptions instances are equal
        /// </summary>
        /// <param name="other">Instance of GetPersonsOptions to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPersonsOptions other)
        {
            if (other == null)
                return false;

            // The lists must match item by item and in order. NoteFormat is compared by enum
            // value, so two different unrecognised strings that both parse to unknown count as
            // equal.
            return 
                (
                    this.FamilyPaths == other.FamilyPaths ||
                    this.FamilyPaths != null && other.FamilyPaths != null &&
                    this.FamilyPaths.SequenceEqual(other.FamilyPaths)
                ) && 
                (
                    this.Fields == other.Fields ||
                    this.Fields != null && other.Fields != null &&
                    this.Fields.SequenceEqual(other.Fields)
                ) && 
                (
                    this.NoteFormat == other.NoteFormat ||
                    this.NoteFormat.Equals(other.NoteFormat)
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
                // Start at 41 and fold in FamilyPaths and Fields when they are non-null, each as
                // hash * 59 + field.
                int hash = 41;
                // Suitable nullity checks etc, of course :)

                if (this.FamilyPaths != null)
                    hash = hash * 59 + this.FamilyPaths.GetHashCode();
                
                if (this.Fields != null)
                    hash = hash * 59 + this.Fields.GetHashCode();
                
                // NoteFormat is a non-nullable enum, so it is always folded in. Reading it may
                // parse and cache the value.
                hash = hash * 59 + this.NoteFormat.GetHashCode();
                
                return hash;
            }
        }
    }
}
