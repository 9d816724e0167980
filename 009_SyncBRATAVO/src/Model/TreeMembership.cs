using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    ///<summary>
    /// Defines permissions for a changing the permissions of the containment of a collection.
    ///</summary>
    [DataContract]
    public class TreeMembership : IEquatable<TreeMembership>
    {
        /// <summary>
        /// Defines Cna
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CnaEnum
        {
            /// <summary>
            /// Enum unknown for "unknown"
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown = 0,
            /// <summary>
            /// Enum None for "None"
            /// </summary>
            [EnumMember(Value = "None")]
            None = 1,
            /// <summary>
            /// Enum Daily for "Daily"
            /// </summary>
            [EnumMember(Value = "Daily")]
            Daily = 2,
            /// <summary>
            /// Enum Weekly for "Weekly"
            /// </summary>
            [EnumMember(Value = "Weekly")]
            Weekly = 3,
            /// <summary>
            /// Enum Monthly for "Monthly"
            /// </summary>
            [EnumMember(Value = "Monthly")]
            Monthly = 4
        }

        /// <summary>
        /// Caches the parsed enum for Cna. Null means the stored string has not been parsed yet, so
        /// the getter parses it on first read.
        /// </summary>
        private CnaEnum? _CnaInt;
        /// <summary>
        /// Holds the wire string sent as "cna". The enum cache is always rebuilt from this string,
        /// never the reverse.
        /// </summary>
        private string _Cna = null;
        /// <summary>
        /// Notification Frequency for Citation Additions
        /// </summary>
        /// <value>Notification Frequency for Citation Additions</value>
        [IgnoreDataMember]
        public CnaEnum Cna
        {
            get
            {
                if (_CnaInt == null)
                {
                    // Parsing runs through CnaInt, whose getter also fills the cache, so either
                    // read path leaves _CnaInt populated.
                    _CnaInt = EnumHelper.ToEnum<CnaEnum>(CnaInt);
                }
                // By this point the cache has just been filled, so reading .Value on the nullable
                // is expected to succeed.
                return _CnaInt.Value;
            }

            set
            {
                // Setting goes through CnaInt so the stored string is rewritten too. The cache is
                // then overwritten with the exact value assigned, so the string and the enum stay
                // in step.
                CnaInt = EnumHelper.ToEnumString<CnaEnum>(value);
                _CnaInt = value;
            }
        }

        /// <summary>
        /// The serialized string value of Cna.
        /// </summary>
        /// <value>Notification Frequency for Citation Additions</value>
        [DataMember(Name = "cna", EmitDefaultValue = false)]
        public string CnaInt
        {
            get
            {
                // Reading the string also fills the enum cache when it is empty. The value
                // returned is the stored string as is, not a re-rendered enum.
                if (_CnaInt == null)
                {
                    _CnaInt = EnumHelper.ToEnum<CnaEnum>(_Cna);
                }
                return _Cna;
            }

            set
            {
                // Parse first, because the branch below depends on the parsed result.
                _CnaInt = EnumHelper.ToEnum<CnaEnum>(value);
                // When parsing yields unknown, the original text is kept verbatim, so a frequency
                // this enum does not list can still be sent back unchanged. Otherwise the
                // canonical string for the parsed value is stored.
                _Cna = _CnaInt == CnaEnum.unknown ? value : EnumHelper.ToEnumString<CnaEnum>(_CnaInt.Value);
            }
        }
        /// <summary>
        /// Defines Ha
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum HaEnum
        {
            /// <summary>
            /// Enum unknown for "unknown"
            /// </summary>
            [EnumMember(Value = "unknown")]
            unknown = 0,
            /// <summary>
            /// Enum None for "None"
            /// </summary>
            [EnumMember(Value = "None")]
            None = 1,
            /// <summary>
            /// Enum Daily for "Daily"
            /// </summary>
            [EnumMember(Value = "Daily")]
            Daily = 2,
            /// <summary>
            /// Enum Weekly for "Weekly"
            /// </summary>
            [EnumMember(Value = "Weekly")]
            Weekly = 3,
            /// <summary>
            /// Enum Monthly for "Monthly"
            /// </summary>
            [EnumMember(Value = "Monthly")]
            Monthly = 4
        }

        /// <summary>
        /// Caches the parsed enum for Ha. Null means not parsed yet, following the same lazy scheme
        /// as Cna.
        /// </summary>
        private HaEnum? _HaInt;
        /// <summary>
        /// Holds the wire string sent as "ha". It is the source the Ha cache is rebuilt from.
        /// </summary>
        private string _Ha = null;
        /// <summary>
        /// Notification Frequency for Hint Additions
        /// </summary>
        /// <value>Notification Frequency for Hint Additions</value>
        [IgnoreDataMember]
        public HaEnum Ha
        {
            get
            {
                if (_HaInt == null)
                {
                    // Parsing runs through HaInt so that its getter's caching also applies.
                    _HaInt = EnumHelper.ToEnum<HaEnum>(HaInt);
                }
                return _HaInt.Value;
            }

            set
            {
                // Writes the string first, then pins the cache to the assigned value, so both
                // forms agree.
                HaInt = EnumHelper.ToEnumString<HaEnum>(value);
                _HaInt = value;
            }
        }

        /// <summary>
        /// The serialized string value of Ha.
        /// </summary>
        /// <value>Notification Frequency for Hint Additions</value>
        [DataMember(Name = "ha", EmitDefaultValue = false)]
        public string HaInt
        {
            get
            {
                if (_HaInt == null)
                {
                    // Fills the cache as a side effect. The raw stored string is what gets
                    // returned.
                    _HaInt = EnumHelper.ToEnum<HaEnum>(_Ha);
                }
                return _Ha;
            }

            set
            {
                _HaInt = EnumHelper.ToEnum<HaEnum>(value);
                // An unknown result keeps the caller's text verbatim, so an unlisted value can
                // round-trip. A recognized value is stored in canonical form.
                _Ha = _HaInt == HaEnum.unknown ? value : EnumHelper.ToEnumString<HaEnum>(_HaInt.Value);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeMembership" /> class.
        /// </summary>
        /// <param name="Cma">Can change permissions for Admins.</param>
        /// <param name="Cna">Notification Frequency for Citation Additions.</param>
        /// <param name="Cont">Can contribute to a tree.</param>
        /// <param name="Csl">Citation Subscription - unsubscribed if true.</param>
        /// <param name="Ed">Can edit in a tree (only allow to turn on contribute, can only set value to true).</param>
        /// <param name="Ha">Notification Frequency for Hint Additions.</param>
        /// <param name="Ia">Updates are made on behalf of the account and each user signs edits using their userId.</param>
        /// <param name="Me">Gid of a person in a tree.</param>
        /// <param name="Nick">Nick name of user within the sidebar context of a tree.</param>
        /// <param name="Read">Can read a tree.</param>
        /// <param name="Root">Gid of the default person in a collection (if the person is not in the tree, only read is persisted).</param>
        /// <param name="Uid">Uid may either be the uid of a userAccount or is just a feedId - like the one in a collection feed.</param>
        public TreeMembership(bool? Cma = null, string Cna = null, bool? Cont = null, bool? Csl = null, bool? Ed = null, string Ha = null, bool? Ia = null, Gid Me = null, string Nick = null, bool? Read = null, Gid Root = null, string Uid = null)
        {
            this.Cma = Cma;
            // The frequency arguments are raw strings, so they are assigned through the string
            // setters, which normalize them and fill the caches.
            this.CnaInt = Cna;
            this.Cont = Cont;
            this.Csl = Csl;
            this.Ed = Ed;
            // Like Cna, Ha is assigned as a string so that it is normalized on the way in.
            this.HaInt = Ha;
            this.Ia = Ia;
            this.Me = Me;
            this.Nick = Nick;
            this.Read = Read;
            this.Root = Root;
            this.Uid = Uid;
        }

        /// <summary>
        /// Can change permissions for Admins
        /// </summary>
        /// <value>Can change permissions for Admins</value>
        [DataMember(Name = "cma", EmitDefaultValue = false)]
        public bool? Cma { get; set; }
        /// <summary>
        /// Can contribute to a tree
        /// </summary>
        /// <value>Can contribute to a tree</value>
        [DataMember(Name = "cont", EmitDefaultValue = false)]
        public bool? Cont { get; set; }
        /// <summary>
        /// Citation Subscription - unsubscribed if true
        /// </summary>
        /// <value>Citation Subscription - unsubscribed if true</value>
        [DataMember(Name = "csl", EmitDefaultValue = false)]
        public bool? Csl { get; set; }
        /// <summary>
        /// Can edit in a tree (only allow to turn on contribute, can only set value to true). LEGACY: a feed holder can delegate ed to a contributor.
        /// </summary>
        /// <value>Can edit in a tree (only allow to turn on contribute, can only set value to true). LEGACY: a feed holder can delegate ed to a contributor.</value>
        [DataMember(Name = "ed", EmitDefaultValue = false)]
        public bool? Ed { get; set; }
        /// <summary>
        /// Updates are made on behalf of the account and each user signs edits using their userId.
        /// </summary>
        /// <value>Updates are made on behalf of the account and each user signs edits using their userId.</value>
        [DataMember(Name = "ia", EmitDefaultValue = false)]
        public bool? Ia { get; set; }
        /// <summary>
        /// Gid of a person in a tree.
        /// </summary>
        /// <value>Gid of a person in a tree.</value>
        [DataMember(Name = "me", EmitDefaultValue = false)]
        public Gid Me { get; set; }
        /// <summary>
        /// Nick name of user within the sidebar context of a tree.
        /// </summary>
        /// <value>Nick name of user within the sidebar context of a tree.</value>
        [DataMember(Name = "nick", EmitDefaultValue = false)]
        public string Nick { get; set; }
        /// <summary>
        /// Can read a tree
        /// </summary>
        /// <value>Can read a tree</value>
        [DataMember(Name = "read", EmitDefaultValue = false)]
        public bool? Read { get; set; }
        /// <summary>
        /// Gid of the default person in a collection (if the person is not in the tree, only read is persisted).
        /// </summary>
        /// <value>Gid of the default person in a collection (if the person is not in the tree, only read is persisted).</value>
        [DataMember(Name = "root", EmitDefaultValue = false)]
        public Gid Root { get; set; }
        /// <summary>
        /// Uid may either be the uid of a userAccount or is just a feedId - like the one in a collection feed.
        /// </summary>
        /// <value>Uid may either be the uid of a userAccount or is just a feedId - like the one in a collection feed.</value>
        [DataMember(Name = "uid", EmitDefaultValue = false)]
        public string Uid { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class TreeMembership {\n");
            sb.Append("  Cma: ").Append(Cma).Append("\n");
            // This prints the parsed enum for Cna, not the raw wire string.
            sb.Append("  Cna: ").Append(Cna).Append("\n");
            sb.Append("  Cont: ").Append(Cont).Append("\n");
            sb.Append("  Csl: ").Append(Csl).Append("\n");
            sb.Append("  Ed: ").Append(Ed).Append("\n");
            sb.Append("  Ha: ").Append(Ha).Append("\n");
            sb.Append("  Ia: ").Append(Ia).Append("\n");
            sb.Append("  Me: ").Append(Me).Append("\n");
            sb.Append("  Nick: ").Append(Nick).Append("\n");
            sb.Append("  Read: ").Append(Read).Append("\n");
            sb.Append("  Root: ").Append(Root).Append("\n");
            sb.Append("  Uid: ").Append(Uid).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Because the class is a [DataContract], only [DataMember] members are written. Cna
            // and Ha are ignored, so the frequencies appear as the "cna" and "ha" strings, and
            // null members are omitted.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as TreeMembership);
        }

        /// <summary>
        /// Returns true if TreeMembership instances are equal
        /// </summary>
        /// <param name="other">Instance of TreeMembership to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(TreeMembership other)
        {
            if (other == null)
                return false;

            // Cna and Ha are compared as parsed enums rather than raw strings. Being non-nullable,
            // they need no null check, unlike the other members.
            return 
                (
                    this.Cma == other.Cma ||
                    this.Cma != null &&
                    this.Cma.Equals(other.Cma)
                ) && 
                (
                    this.Cna == other.Cna ||
                    this.Cna.Equals(other.Cna)
                ) && 
                (
                    this.Cont == other.Cont ||
                    this.Cont != null &&
                    this.Cont.Equals(other.Cont)
                ) && 
                (
                    this.Csl == other.Csl ||
                    this.Csl != null &&
                    this.Csl.Equals(other.Csl)
                ) && 
                (
                    this.Ed == other.Ed ||
                    this.Ed != null &&
                    this.Ed.Equals(other.Ed)
                ) && 
                (
                    this.Ha == other.Ha ||
                    this.Ha.Equals(other.Ha)
                ) && 
                (
                    this.Ia == other.Ia ||
                    this.Ia != null &&
                    this.Ia.Equals(other.Ia)
                ) && 
                (
                    (object)this.Me == (object)other.Me ||
                    this.Me != null &&
                    this.Me.Equals(other.Me)
                ) && 
                (
                    this.Nick == other.Nick ||
                    this.Nick != null &&
                    this.Nick.Equals(other.Nick)
                ) && 
                (
                    this.Read == other.Read ||
                    this.Read != null &&
                    this.Read.Equals(other.Read)
                ) && 
                (
                    (object)this.Root == (object)other.Root ||
                    this.Root != null &&
                    this.Root.Equals(other.Root)
                ) && 
                (
                    this.Uid == other.Uid ||
                    this.Uid != null &&
                    this.Uid.Equals(other.Uid)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Multiplication may overflow; unchecked lets it wrap instead of throwing.
            unchecked // Overflow is fine, just wrap
            {
                // Seed 41 with multiplier 59. Null members are skipped, but Cna and Ha always
                // contribute. With every nullable member null, Cna None (1) and Ha unknown (0):
                // 41*59+1 = 2420, then 2420*59+0 = 142780.
                int hash = 41;
                    if (this.Cma != null)
                    hash = hash * 59 + this.Cma.GetHashCode();
                    hash = hash * 59 + this.Cna.GetHashCode();
                    if (this.Cont != null)
                    hash = hash * 59 + this.Cont.GetHashCode();
                    if (this.Csl != null)
                    hash = hash * 59 + this.Csl.GetHashCode();
                    if (this.Ed != null)
                    hash = hash * 59 + this.Ed.GetHashCode();
                    hash = hash * 59 + this.Ha.GetHashCode();
                    if (this.Ia != null)
                    hash = hash * 59 + this.Ia.GetHashCode();
                    if (this.Me != null)
                    hash = hash * 59 + this.Me.GetHashCode();
                    if (this.Nick != null)
                    hash = hash * 59 + this.Nick.GetHashCode();
                    if (this.Read != null)
                    hash = hash * 59 + this.Read.GetHashCode();
                    if (this.Root != null)
                    hash = hash * 59 + this.Root.GetHashCode();
                    if (this.Uid != null)
                    hash = hash * 59 + this.Uid.GetHashCode();
                return hash;
            }
        }
    }
}
