/*
 * Holds the parameters of a person lookup: the person ids, optional include flags, whitelist
 * terms, debug entries and a request context. Every member defaults to null, and each one is
 * serialized under its own name only when it is set, so a caller sends just the switches it chose.
 * ToJson uses Newtonsoft, which reads the DataContract and DataMember attributes, and ToString
 * gives a plain text dump. Equals compares member by member; GetHashCode folds each non-null
 * member into a running 41/59 hash.
 */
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
    /// Newtonsoft honours DataContract, so only members marked DataMember are written, under the
    /// given Name; EmitDefaultValue=false leaves out any member that is still null.
    /// </summary>
    [DataContract]
    public class GetPersonRequest :  IEquatable<GetPersonRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonRequest" /> class.
        /// </summary>
        /// <param name="PersonIds">PersonIds.</param>
        /// <param name="CreateTemporaryPersonIds">CreateTemporaryPersonIds.</param>
        /// <param name="IncludeFamily">IncludeFamily.</param>
        /// <param name="IncludeRelations">IncludeRelations.</param>
        /// <param name="IncludeCitations">IncludeCitations.</param>
        /// <param name="IncludeCorrections">IncludeCorrections.</param>
        /// <param name="IncludeHouseholdIds">IncludeHouseholdIds.</param>
        /// <param name="WhiteListTerms">WhiteListTerms.</param>
        /// <param name="DebugInfo">DebugInfo.</param>
        /// <param name="RequestContext">RequestContext.</param>
        public GetPersonRequest(List<Gid> PersonIds = null, bool? CreateTemporaryPersonIds = null, bool? IncludeFamily = null, bool? IncludeRelations = null, bool? IncludeCitations = null, bool? IncludeCorrections = null, bool? IncludeHouseholdIds = null, List<WhiteListTerm> WhiteListTerms = null, List<string> DebugInfo = null, RequestContext RequestContext = null)
        {
            // Stores the caller's list reference as is, so later changes the caller makes to that
            // list show up in this request.
            this.PersonIds = PersonIds;
            // Each flag is a nullable bool, so there are three states. Null means "not stated" and
            // is left out of the JSON, while false is sent as an explicit value.
            this.CreateTemporaryPersonIds = CreateTemporaryPersonIds;
            this.IncludeFamily = IncludeFamily;
            this.IncludeRelations = IncludeRelations;
            this.IncludeCitations = IncludeCitations;
            this.IncludeCorrections = IncludeCorrections;
            this.IncludeHouseholdIds = IncludeHouseholdIds;
            // Any argument left at its default stays null, so new GetPersonRequest() yields a
            // request whose JSON is an empty object.
            this.WhiteListTerms = WhiteListTerms;
            this.DebugInfo = DebugInfo;
            this.RequestContext = RequestContext;
        }
        
        /// <summary>
        /// Gets or Sets PersonIds
        /// </summary>
        [DataMember(Name="PersonIds", EmitDefaultValue=false)]
        public List<Gid> PersonIds { get; set; }
        /// <summary>
        /// Gets or Sets CreateTemporaryPersonIds
        /// </summary>
        [DataMember(Name="CreateTemporaryPersonIds", EmitDefaultValue=false)]
        public bool? CreateTemporaryPersonIds { get; set; }
        /// <summary>
        /// Gets or Sets IncludeFamily
        /// </summary>
        [DataMember(Name="IncludeFamily", EmitDefaultValue=false)]
        public bool? IncludeFamily { get; set; }
        /// <summary>
        /// Gets or Sets IncludeRelations
        /// </summary>
        [DataMember(Name="IncludeRelations", EmitDefaultValue=false)]
        public bool? IncludeRelations { get; set; }
        /// <summary>
        /// Gets or Sets IncludeCitations
        /// </summary>
        [DataMember(Name="IncludeCitations", EmitDefaultValue=false)]
        public bool? IncludeCitations { get; set; }
        /// <summary>
        /// Gets or Sets IncludeCorrections
        /// </summary>
        [DataMember(Name="IncludeCorrections", EmitDefaultValue=false)]
        public bool? IncludeCorrections { get; set; }
        /// <summary>
        /// Gets or Sets IncludeHouseholdIds
        /// </summary>
        [DataMember(Name="IncludeHouseholdIds", EmitDefaultValue=false)]
        public bool? IncludeHouseholdIds { get; set; }
        /// <summary>
        /// Gets or Sets WhiteListTerms
        /// </summary>
        [DataMember(Name="WhiteListTerms", EmitDefaultValue=false)]
        public List<WhiteListTerm> WhiteListTerms { get; set; }
        /// <summary>
        /// Gets or Sets DebugInfo
        /// </summary>
        [DataMember(Name="DebugInfo", EmitDefaultValue=false)]
        public List<string> DebugInfo { get; set; }
        /// <summary>
        /// Gets or Sets RequestContext
        /// </summary>
        [DataMember(Name="RequestContext", EmitDefaultValue=false)]
        public RequestContext RequestContext { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The output is for reading only. A null member appends nothing after its label, and a
            // list prints its type name, not its items.
            var sb = new StringBuilder();
            sb.Append("class GetPersonRequest {\n");
            sb.Append("  PersonIds: ").Append(PersonIds).Append("\n");
            // A nullable bool is boxed into Append(object), so true prints as "True" and null
            // prints as an empty value.
            sb.Append("  CreateTemporaryPersonIds: ").Append(CreateTemporaryPersonIds).Append("\n");
            sb.Append("  IncludeFamily: ").Append(IncludeFamily).Append("\n");
            sb.Append("  IncludeRelations: ").Append(IncludeRelations).Append("\n");
            sb.Append("  IncludeCitations: ").Append(IncludeCitations).Append("\n");
            sb.Append("  IncludeCorrections: ").Append(IncludeCorrections).Append("\n");
            sb.Append("  IncludeHouseholdIds: ").Append(IncludeHouseholdIds).Append("\n");
            sb.Append("  WhiteListTerms: ").Append(WhiteListTerms).Append("\n");
            sb.Append("  DebugInfo: ").Append(DebugInfo).Append("\n");
            // RequestContext goes through its own ToString, so its text depends on that type.
            sb.Append("  RequestContext: ").Append(RequestContext).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Indented formatting makes the output multi-line. Null members are skipped, as set by
            // EmitDefaultValue on each DataMember.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast gives null for a null input or any other type, and the typed Equals then
            // returns false.
            return this.Equals(input as GetPersonRequest);
        }

        /// <summary>
        /// Returns true if GetPersonRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of GetPersonRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(GetPersonRequest other)
        {
            // A null argument can never match; without this check, the member reads below would
            // throw on other.
            if (other == null)
                return false;

            // Each list member matches when both sides are the same reference, both are null, or
            // both are non-null with equal items in the same order. A nullable flag matches when
            // both are null or both hold the same value, so null never matches false.
            return 
                (
                    this.PersonIds == other.PersonIds ||
                    this.PersonIds != null && other.PersonIds != null &&
                    this.PersonIds.SequenceEqual(other.PersonIds)
                ) && 
                (
                    this.CreateTemporaryPersonIds == other.CreateTemporaryPersonIds ||
                    this.CreateTemporaryPersonIds != null &&
                    this.CreateTemporaryPersonIds.Equals(other.CreateTemporaryPersonIds)
                ) && 
                (
                    this.IncludeFamily == other.IncludeFamily ||
                    this.IncludeFamily != null &&
                    this.IncludeFamily.Equals(other.IncludeFamily)
                ) && 
                (
                    this.IncludeRelations == other.IncludeRelations ||
                    this.IncludeRelations != null &&
                    this.IncludeRelations.Equals(other.IncludeRelations)
                ) && 
                (
                    this.IncludeCitations == other.IncludeCitations ||
                    this.IncludeCitations != null &&
                    this.IncludeCitations.Equals(other.IncludeCitations)
                ) && 
                (
                    this.IncludeCorrections == other.IncludeCorrections ||
                    this.IncludeCorrections != null &&
                    this.IncludeCorrections.Equals(other.IncludeCorrections)
                ) && 
                (
                    this.IncludeHouseholdIds == other.IncludeHouseholdIds ||
                    this.IncludeHouseholdIds != null &&
                    this.IncludeHouseholdIds.Equals(other.IncludeHouseholdIds)
                ) && 
                (
                    this.WhiteListTerms == other.WhiteListTerms ||
                    this.WhiteListTerms != null && other.WhiteListTerms != null &&
                    this.WhiteListTerms.SequenceEqual(other.WhiteListTerms)
                ) && 
                (
                    this.DebugInfo == other.DebugInfo ||
                    this.DebugInfo != null && other.DebugInfo != null &&
                    this.DebugInfo.SequenceEqual(other.DebugInfo)
                ) && 
                (
                    this.RequestContext == other.RequestContext ||
                    this.RequestContext != null &&
                    this.RequestContext.Equals(other.RequestContext)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap around on overflow instead of throwing when
            // the project compiles with overflow checks on.
            unchecked // Overflow is fine, just wrap
            {
                // 41 is the seed and 59 the multiplier at each step. With every member null the
                // result stays 41. With only IncludeFamily = true it becomes 41*59 + 1 = 2420,
                // since true hashes to 1.
                int hash = 41;
                // Suitable nullity checks etc, of course :)

                if (this.PersonIds != null)
                    hash = hash * 59 + this.PersonIds.GetHashCode();
                
                // A null member is skipped, not mixed in, so it leaves the hash unchanged. A flag
                // set to false still takes part: hash * 59 + 0.
                if (this.CreateTemporaryPersonIds != null)
                    hash = hash * 59 + this.CreateTemporaryPersonIds.GetHashCode();
                
                if (this.IncludeFamily != null)
                    hash = hash * 59 + this.IncludeFamily.GetHashCode();
                
                if (this.IncludeRelations != null)
                    hash = hash * 59 + this.IncludeRelations.GetHashCode();
                
                if (this.IncludeCitations != null)
                    hash = hash * 59 + this.IncludeCitations.GetHashCode();
                
                if (this.IncludeCorrections != null)
                    hash = hash * 59 + this.IncludeCorrections.GetHashCode();
                
                if (this.IncludeHouseholdIds != null)
                    hash = hash * 59 + this.IncludeHouseholdIds.GetHashCode();
                
                // This and the other list members use List.GetHashCode, which depends on the list
                // instance, not on its items.
                if (this.WhiteListTerms != null)
                    hash = hash * 59 + this.WhiteListTerms.GetHashCode();
                
                if (this.DebugInfo != null)
                    hash = hash * 59 + this.DebugInfo.GetHashCode();
                
                // Folding in members in a fixed order matters, because the running multiply makes
                // the result depend on the order, not just on which values are present.
                if (this.RequestContext != null)
                    hash = hash * 59 + this.RequestContext.GetHashCode();
                
                // The running value is the final hash. No further mixing is done after the last
                // member.
                return hash;
            }
        }
    }
}
