using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.FTMSMKEventStat.Model
{

	/// <summary>
	/// Event record sent to the statistics service. Status and Type are each stored twice: as a
	/// parsed enum cache and as the wire string, which is the only form serialized.
	/// </summary>
	[DataContract]
    public class EventStatDataRequestEvents :  IEquatable<EventStatDataRequestEvents>
    {

        /// <summary>
        /// Enum Status
        /// </summary>
        
		[JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum StatusEnum
        {
            
            /// <summary>
            /// Enum unknown for "unknown"
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown = 0,

            /// <summary>
            /// Enum Critical for "Critical"
            /// </summary>
            [EnumMember(Value = "Critical")]
            Critical = 1,

            /// <summary>
            /// Enum Error for "Error"
            /// </summary>
            [EnumMember(Value = "Error")]
            Error = 2,

            /// <summary>
            /// Enum Warning for "Warning"
            /// </summary>
            [EnumMember(Value = "Warning")]
            Warning = 3,

            /// <summary>
            /// Enum Information for "Information"
            /// </summary>
            [EnumMember(Value = "Information")]
            Information = 4,

            /// <summary>
            /// Enum Verbose for "Verbose"
            /// </summary>
            [EnumMember(Value = "Verbose")]
            Verbose = 5,

            /// <summary>
            /// Enum Start for "Start"
            /// </summary>
            [EnumMember(Value = "Start")]
            Start = 6,

            /// <summary>
            /// Enum Stop for "Stop"
            /// </summary>
            [EnumMember(Value = "Stop")]
            Stop = 7,

            /// <summary>
            /// Enum Suspend for "Suspend"
            /// </summary>
            [EnumMember(Value = "Suspend")]
            Suspend = 8,

            /// <summary>
            /// Enum Resume for "Resume"
            /// </summary>
            [EnumMember(Value = "Resume")]
            Resume = 9,

            /// <summary>
            /// Enum Transfer for "Transfer"
            /// </summary>
            [EnumMember(Value = "Transfer")]
            Transfer = 10        }


        /// <summary>
        /// Enum Status
        /// </summary>
        /// <value>Enum Status</value>
        [IgnoreDataMember]
        public StatusEnum Status
        {
            // Resolves the enum from the wire string the first time it is read and caches it.
            // Every setter fills the cache, so this runs only when nothing has been assigned yet.
            get { 
                
                if (_StatusInt == null)
                {
                    _StatusInt = EnumHelper.ToEnum<StatusEnum>(StatusInt);
                }
                // With nothing assigned, ToEnum gets null and returns default(StatusEnum), so this
                // cast yields unknown (0) rather than failing.
                return (StatusEnum)_StatusInt;
            }
            set {
                // Goes through StatusInt so the string and the cache stay in step. Assigning
                // unknown stores the string "unknown".
                StatusInt = EnumHelper.ToEnumString<StatusEnum>(value);
                _StatusInt = value;
            }
        }
        
        /// <summary>
        /// Null means "not yet parsed". It is kept separate from _Status so that an unrecognised
        /// string can survive next to an unknown enum.
        /// </summary>
        private StatusEnum? _StatusInt;
        private string _Status;

        /// <summary>
        /// Enum Status
        /// </summary>
        /// <value>Enum Status</value>
        [DataMember(Name="status", EmitDefaultValue=false)]
        public string StatusInt
        {
            get { 
                
                if (_StatusInt == null)
                {
                    // Only warms the cache. The raw string is still what is returned.
                    _StatusInt = EnumHelper.ToEnum<StatusEnum>(_Status);
                }
                return _Status;
            }
            set {
                // Matching is exact and case-sensitive against the EnumMember values. For example
                // "Warning" gives Warning, while "warning" or "foo" give unknown.
                _StatusInt = EnumHelper.ToEnum<StatusEnum>(value);
                // Recognised strings are rewritten to their canonical spelling. Unrecognised ones
                // are kept verbatim so they round-trip. For example "foo" is stored as "foo" with
                // the enum set to unknown.
                _Status = (_StatusInt == StatusEnum.unknown) ? value : EnumHelper.ToEnumString((StatusEnum)_StatusInt);
            }
        }        

        /// <summary>
        /// Enum Type
        /// </summary>
        
		[JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum TypeEnum
        {
            
            /// <summary>
            /// Enum unknown for "unknown"
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown = 0,

            /// <summary>
            /// Enum Plan for "Plan"
            /// </summary>
            [EnumMember(Value = "Plan")]
            Plan = 1,

            /// <summary>
            /// Enum People for "People"
            /// </summary>
            [EnumMember(Value = "People")]
            People = 2,

            /// <summary>
            /// Enum Places for "Places"
            /// </summary>
            [EnumMember(Value = "Places")]
            Places = 3,

            /// <summary>
            /// Enum Media for "Media"
            /// </summary>
            [EnumMember(Value = "Media")]
            Media = 4,

            /// <summary>
            /// Enum Sources for "Sources"
            /// </summary>
            [EnumMember(Value = "Sources")]
            Sources = 5,

            /// <summary>
            /// Enum Publish for "Publish"
            /// </summary>
            [EnumMember(Value = "Publish")]
            Publish = 6,

            /// <summary>
            /// Enum Websearch for "WebSearch"
            /// </summary>
            [EnumMember(Value = "WebSearch")]
            Websearch = 7,

            /// <summary>
            /// Enum General for "General"
            /// </summary>
            [EnumMember(Value = "General")]
            General = 8,

            /// <summary>
            /// Enum Facts for "Facts"
            /// </summary>
            [EnumMember(Value = "Facts")]
            Facts = 9,

            /// <summary>
            /// Enum Sync for "Sync"
            /// </summary>
            [EnumMember(Value = "Sync")]
            Sync = 10,

            /// <summary>
            /// Enum Ancsyncinfo for "AncSyncInfo"
            /// </summary>
            [EnumMember(Value = "AncSyncInfo")]
            Ancsyncinfo = 11        }


        /// <summary>
        /// Enum Type
        /// </summary>
        /// <value>Enum Type</value>
        [IgnoreDataMember]
        public TypeEnum Type
        {
            // Same lazy parse-and-cache scheme as Status. Unassigned reads yield unknown.
            get { 
                
                if (_TypeInt == null)
                {
                    _TypeInt = EnumHelper.ToEnum<TypeEnum>(TypeInt);
                }
                return (TypeEnum)_TypeInt;
            }
            set {
                // Routed through TypeInt so the cached enum and the wire string cannot diverge.
                TypeInt = EnumHelper.ToEnumString<TypeEnum>(value);
                _TypeInt = value;
            }
        }
        
        private TypeEnum? _TypeInt;
        private string _Type;

        /// <summary>
        /// Enum Type
        /// </summary>
        /// <value>Enum Type</value>
        [DataMember(Name="type", EmitDefaultValue=false)]
        public string TypeInt
        {
            get { 
                
                // Fills the cache only. The stored string is returned unchanged.
                if (_TypeInt == null)
                {
                    _TypeInt = EnumHelper.ToEnum<TypeEnum>(_Type);
                }
                return _Type;
            }
            set {
                // Case-sensitive: "AncSyncInfo" maps to Ancsyncinfo, but "ancsyncinfo" maps to
                // unknown.
                _TypeInt = EnumHelper.ToEnum<TypeEnum>(value);
                // Unknown values keep the caller's raw text. Known values take the EnumMember
                // spelling.
                _Type = (_TypeInt == TypeEnum.unknown) ? value : EnumHelper.ToEnumString((TypeEnum)_TypeInt);
            }
        }        
        /// <summary>
        /// Initializes a new instance of the <see cref="EventStatDataRequestEvents" /> class.
        /// </summary>
        /// <param name="Timestamp">Timestamp.</param>
        /// <param name="Status">Enum Status.</param>
        /// <param name="Type">Enum Type.</param>
        /// <param name="Subtype">Subtype.</param>
        /// <param name="ExtendedData">ExtendedData.</param>
        public EventStatDataRequestEvents(DateTime? Timestamp = default(DateTime?), string Status = default(string), string Type = default(string), string Subtype = default(string), Dictionary<string, object> ExtendedData = default(Dictionary<string, object>))
        {
            this.Timestamp = Timestamp;
            // Status and Type go through the string setters, so normalisation and the unknown
            // fallback apply to constructor input as well.
            this.StatusInt = Status;
            this.TypeInt = Type;
            this.Subtype = Subtype;
            this.ExtendedData = ExtendedData;
        }
        
        /// <summary>
        /// Gets or Sets Timestamp
        /// </summary>
        [DataMember(Name="timestamp", EmitDefaultValue=false)]
        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Gets or Sets Subtype
        /// </summary>
        [DataMember(Name="subtype", EmitDefaultValue=false)]
        public string Subtype { get; set; }
        /// <summary>
        /// Gets or Sets ExtendedData
        /// </summary>
        [DataMember(Name="extendedData", EmitDefaultValue=false)]
        public Dictionary<string, object> ExtendedData { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class EventStatDataRequestEvents {\n");
            sb.Append("  Timestamp: ").Append(Timestamp).Append("\n");
            sb.Append("  Status: ").Append(Status).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            sb.Append("  Subtype: ").Append(Subtype).Append("\n");
            sb.Append("  ExtendedData: ").Append(ExtendedData).Append("\n");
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
            return this.Equals(obj as EventStatDataRequestEvents);
        }

        /// <summary>
        /// Returns true if EventStatDataRequestEvents instances are equal
        /// </summary>
        /// <param name="other">Instance of EventStatDataRequestEvents to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(EventStatDataRequestEvents other)
        {
            if (other == null)
                return false;

            // Status and Type are compared as parsed enums, not strings. Two different
            // unrecognised strings therefore compare equal here, since both parse to unknown.
            return 
                (
                    this.Timestamp == other.Timestamp ||
                    this.Timestamp != null &&
                    this.Timestamp.Equals(other.Timestamp)
                ) && 
                (
                    this.Status == other.Status ||
                    this.Status != null &&
                    this.Status.Equals(other.Status)
                ) && 
                (
                    this.Type == other.Type ||
                    this.Type != null &&
                    this.Type.Equals(other.Type)
                ) && 
                (
                    this.Subtype == other.Subtype ||
                    this.Subtype != null &&
                    this.Subtype.Equals(other.Subtype)
                ) && 
                (
                    this.ExtendedData == other.ExtendedData ||
                    this.ExtendedData != null &&
                    other.ExtendedData != null &&
                    this.ExtendedData.SequenceEqual(other.ExtendedData)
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
                // Seed 41 and multiplier 59, wrapped by unchecked. For example, with only Subtype
                // set the hash is 41*59 + Subtype.GetHashCode() = 2419 + that code.
                int hash = 41;
                if (this.Timestamp != null)
                    hash = hash * 59 + this.Timestamp.GetHashCode();
                if (this.Status != null)
                    hash = hash * 59 + this.Status.GetHashCode();
                if (this.Type != null)
                    hash = hash * 59 + this.Type.GetHashCode();
                if (this.Subtype != null)
                    hash = hash * 59 + this.Subtype.GetHashCode();
                if (this.ExtendedData != null)
                    hash = hash * 59 + this.ExtendedData.GetHashCode();
                return hash;
            }
        }
    }

}
