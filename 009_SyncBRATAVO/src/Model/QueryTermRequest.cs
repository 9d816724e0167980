using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Used for •	A (list of or) combination of terms, possibly limited to a particular collection or weights group (for PID, see When person-identification mode is enabled for an account, match judgments are already incorporated into the search itself — a record that is matched to all the persons is included in the result — so the PersonContinuity filter has no effect. In this mode, the filter causes the match judgments to be added to the results (a potentially expensive operation).)
    /// </summary>
    [DataContract]
    public partial class QueryTermRequest : BaseRequestRecordSearch, IEquatable<QueryTermRequest>
    { 
        
        /// <summary>
        /// Gets or Sets CollectionFocus
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum CollectionFocusEnum
        {
            
            /// <summary>
            /// Enum Default for value: default
            /// </summary>
            [EnumMember(Value = "default")]
            Default = 0,
            
            /// <summary>
            /// Enum Australia for value: Australia
            /// </summary>
            [EnumMember(Value = "Australia")]
            Australia = 1,
            
            /// <summary>
            /// Enum Canada for value: Canada
            /// </summary>
            [EnumMember(Value = "Canada")]
            Canada = 2,
            
            /// <summary>
            /// Enum England for value: England
            /// </summary>
            [EnumMember(Value = "England")]
            England = 3,
            
            /// <summary>
            /// Enum France for value: France
            /// </summary>
            [EnumMember(Value = "France")]
            France = 4,
            
            /// <summary>
            /// Enum Germany for value: Germany
            /// </summary>
            [EnumMember(Value = "Germany")]
            Germany = 5,
            
            /// <summary>
            /// Enum Ireland for value: Ireland
            /// </summary>
            [EnumMember(Value = "Ireland")]
            Ireland = 6,
            
            /// <summary>
            /// Enum Italy for value: Italy
            /// </summary>
            [EnumMember(Value = "Italy")]
            Italy = 7,
            
            /// <summary>
            /// Enum Mexico for value: Mexico
            /// </summary>
            [EnumMember(Value = "Mexico")]
            Mexico = 8,
            
            /// <summary>
            /// Enum Netherlands for value: Netherlands
            /// </summary>
            [EnumMember(Value = "Netherlands")]
            Netherlands = 9,
            
            /// <summary>
            /// Enum Newzealand for value: NewZealand
            /// </summary>
            [EnumMember(Value = "NewZealand")]
            Newzealand = 10,
            
            /// <summary>
            /// Enum Norway for value: Norway
            /// </summary>
            [EnumMember(Value = "Norway")]
            Norway = 11,
            
            /// <summary>
            /// Enum Poland for value: Poland
            /// </summary>
            [EnumMember(Value = "Poland")]
            Poland = 12,
            
            /// <summary>
            /// Enum Scotland for value: Scotland
            /// </summary>
            [EnumMember(Value = "Scotland")]
            Scotland = 13,
            
            /// <summary>
            /// Enum Sweden for value: Sweden
            /// </summary>
            [EnumMember(Value = "Sweden")]
            Sweden = 14,
            
            /// <summary>
            /// Enum Ukandireland for value: UKandIreland
            /// </summary>
            [EnumMember(Value = "UKandIreland")]
            Ukandireland = 15,
            
            /// <summary>
            /// Enum Unitedstates for value: UnitedStates
            /// </summary>
            [EnumMember(Value = "UnitedStates")]
            Unitedstates = 16,
            
            /// <summary>
            /// Enum Africanamerican for value: AfricanAmerican
            /// </summary>
            [EnumMember(Value = "AfricanAmerican")]
            Africanamerican = 17,
            
            /// <summary>
            /// Enum Jewish for value: Jewish
            /// </summary>
            [EnumMember(Value = "Jewish")]
            Jewish = 18,
            
            /// <summary>
            /// Enum Nativeamerican for value: NativeAmerican
            /// </summary>
            [EnumMember(Value = "NativeAmerican")]
            Nativeamerican = 19        }

        /// <summary>
        /// For PID: PersonContext field of the returned features will be populated with data from the associated Subject object. For person-identification mode, match judgments are already incorporated into the search itself &#x2014; a record that is matched to all the persons is included in the result &#x2014; so the PersonContinuity filter has no effect. When enabled, the filter causes the match judgments to be added to the results (a potentially expensive operation). If null or missing, the value specified in the WeightsGroups configuration element will be used. If null also, the filter is not applied. If person-identification mode is not enabled, the option has no effect.
        /// </summary>
        /// <value>For PID: PersonContext field of the returned features will be populated with data from the associated Subject object. For person-identification mode, match judgments are already incorporated into the search itself &#x2014; a record that is matched to all the persons is included in the result &#x2014; so the PersonContinuity filter has no effect. When enabled, the filter causes the match judgments to be added to the results (a potentially expensive operation). If null or missing, the value specified in the WeightsGroups configuration element will be used. If null also, the filter is not applied. If person-identification mode is not enabled, the option has no effect.</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum JudgementFilterEnum
        {
            
            /// <summary>
            /// Enum None for value: None
            /// </summary>
            [EnumMember(Value = "None")]
            None = 0,
            
            /// <summary>
            /// Enum Personcontext for value: PersonContext
            /// </summary>
            [EnumMember(Value = "PersonContext")]
            Personcontext = 1        }

        /// <summary>
        /// Gets or Sets CollectionFocus
        /// </summary>
        [DataMember(Name="CollectionFocus", EmitDefaultValue=false)]
        public CollectionFocusEnum? CollectionFocus { get; set; }
        /// <summary>
        /// For PID: PersonContext field of the returned features will be populated with data from the associated Subject object. For person-identification mode, match judgments are already incorporated into the search itself &#x2014; a record that is matched to all the persons is included in the result &#x2014; so the PersonContinuity filter has no effect. When enabled, the filter causes the match judgments to be added to the results (a potentially expensive operation). If null or missing, the value specified in the WeightsGroups configuration element will be used. If null also, the filter is not applied. If person-identification mode is not enabled, the option has no effect.
        /// </summary>
        /// <value>For PID: PersonContext field of the returned features will be populated with data from the associated Subject object. For person-identification mode, match judgments are already incorporated into the search itself &#x2014; a record that is matched to all the persons is included in the result &#x2014; so the PersonContinuity filter has no effect. When enabled, the filter causes the match judgments to be added to the results (a potentially expensive operation). If null or missing, the value specified in the WeightsGroups configuration element will be used. If null also, the filter is not applied. If person-identification mode is not enabled, the option has no effect.</value>
        [DataMember(Name="JudgementFilter", EmitDefaultValue=false)]
        public JudgementFilterEnum? JudgementFilter { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryTermRequest" /> class.
        /// </summary>
        /// <param name="CollectionFocus">CollectionFocus.</param>
        /// <param name="FilterCriteria">FilterCriteria.</param>
        /// <param name="JudgementFilter">For PID: PersonContext field of the returned features will be populated with data from the associated Subject object. For person-identification mode, match judgments are already incorporated into the search itself — a record that is matched to all the persons is included in the result — so the PersonContinuity filter has no effect. When enabled, the filter causes the match judgments to be added to the results (a potentially expensive operation). If null or missing, the value specified in the WeightsGroups configuration element will be used. If null also, the filter is not applied. If person-identification mode is not enabled, the option has no effect..</param>
        /// <param name="JudgementToken">JudgementToken.</param>
        /// <param name="MinimumScore">MinimumScore.</param>
        /// <param name="PagingInfo">PagingInfo.</param>
        /// <param name="QueryTerms">QueryTerms.</param>
        /// <param name="SearchBlock">For FSP: identifier of the queryblock which return matches are to be filtered by..</param>
        /// <param name="WeightsGroup">WeightsGroup.</param>
        public QueryTermRequest(CollectionFocusEnum? CollectionFocus = null, List<string> FilterCriteria = null, JudgementFilterEnum? JudgementFilter = null, string JudgementToken = null, int? MinimumScore = null, PagingInfo PagingInfo = null, List<BaseQueryTerm> QueryTerms = null, int? SearchBlock = null, int? WeightsGroup = null) : base(null, null)
        {
            
            // Each argument is kept as passed. The lists are stored by reference, so later changes
            // the caller makes to them show up in this request.
            this.CollectionFocus = CollectionFocus;
            this.FilterCriteria = FilterCriteria;
            this.JudgementFilter = JudgementFilter;
            this.JudgementToken = JudgementToken;
            this.MinimumScore = MinimumScore;
            this.PagingInfo = PagingInfo;
            this.QueryTerms = QueryTerms;
            this.SearchBlock = SearchBlock;
            this.WeightsGroup = WeightsGroup;
        }
        
        /// <summary>
        /// Gets or Sets FilterCriteria
        /// </summary>
        [DataMember(Name="FilterCriteria", EmitDefaultValue=false)]
        public List<string> FilterCriteria { get; set; }

        /// <summary>
        /// Gets or Sets JudgementToken
        /// </summary>
        [DataMember(Name="JudgementToken", EmitDefaultValue=false)]
        public string JudgementToken { get; set; }

        /// <summary>
        /// Gets or Sets MinimumScore
        /// </summary>
        [DataMember(Name="MinimumScore", EmitDefaultValue=false)]
        public int? MinimumScore { get; set; }

        /// <summary>
        /// Gets or Sets PagingInfo
        /// </summary>
        [DataMember(Name="PagingInfo", EmitDefaultValue=false)]
        public PagingInfo PagingInfo { get; set; }

        /// <summary>
        /// Gets or Sets QueryTerms
        /// </summary>
        [DataMember(Name="QueryTerms", EmitDefaultValue=false)]
        public List<BaseQueryTerm> QueryTerms { get; set; }

        /// <summary>
        /// For FSP: identifier of the queryblock which return matches are to be filtered by.
        /// </summary>
        /// <value>For FSP: identifier of the queryblock which return matches are to be filtered by.</value>
        [DataMember(Name="SearchBlock", EmitDefaultValue=false)]
        public int? SearchBlock { get; set; }

        /// <summary>
        /// Gets or Sets WeightsGroup
        /// </summary>
        [DataMember(Name="WeightsGroup", EmitDefaultValue=false)]
        public int? WeightsGroup { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Debug text only. The lists and PagingInfo print through their own ToString, which
            // for a List is its type name and not its elements.
            var sb = new StringBuilder();
            sb.Append("class QueryTermRequest {\n");
            
            // A null CollectionFocus prints as an empty value. In JSON it is omitted rather than
            // sent as "default".
            sb.Append("  CollectionFocus: ").Append(CollectionFocus).Append("\n");
            sb.Append("  FilterCriteria: ").Append(FilterCriteria).Append("\n");
            sb.Append("  JudgementFilter: ").Append(JudgementFilter).Append("\n");
            sb.Append("  JudgementToken: ").Append(JudgementToken).Append("\n");
            sb.Append("  MinimumScore: ").Append(MinimumScore).Append("\n");
            sb.Append("  PagingInfo: ").Append(PagingInfo).Append("\n");
            sb.Append("  QueryTerms: ").Append(QueryTerms).Append("\n");
            sb.Append("  SearchBlock: ").Append(SearchBlock).Append("\n");
            sb.Append("  WeightsGroup: ").Append(WeightsGroup).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Null members are left out of the JSON. The enums serialize as their EnumMember
            // strings, such as "UKandIreland", through StringEnumConverter.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // A null or differently typed argument yields false through the as-cast.
            return this.Equals(obj as QueryTermRequest);
        }

        /// <summary>
        /// Returns true if QueryTermRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of QueryTermRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(QueryTermRequest other)
        {
            // Null is the only argument rejected up front.
            if (other == null)
                return false;

            // Nullable enum and int members compare by value, with two nulls equal. PagingInfo
            // uses its own Equals.
            return 
                (
                    this.CollectionFocus == other.CollectionFocus ||
                    this.CollectionFocus != null &&
                    this.CollectionFocus.Equals(other.CollectionFocus)
                ) && 
                (
                    this.FilterCriteria == other.FilterCriteria ||
                    this.FilterCriteria != null &&
                    other.FilterCriteria != null &&
                    this.FilterCriteria.SequenceEqual(other.FilterCriteria)
                ) && 
                (
                    this.JudgementFilter == other.JudgementFilter ||
                    this.JudgementFilter != null &&
                    this.JudgementFilter.Equals(other.JudgementFilter)
                ) && 
                (
                    this.JudgementToken == other.JudgementToken ||
                    this.JudgementToken != null &&
                    this.JudgementToken.Equals(other.JudgementToken)
                ) && 
                (
                    this.MinimumScore == other.MinimumScore ||
                    this.MinimumScore != null &&
                    this.MinimumScore.Equals(other.MinimumScore)
                ) && 
                (
                    this.PagingInfo == other.PagingInfo ||
                    this.PagingInfo != null &&
                    this.PagingInfo.Equals(other.PagingInfo)
                ) && 
                (
                    this.QueryTerms == other.QueryTerms ||
                    this.QueryTerms != null &&
                    other.QueryTerms != null &&
                    this.QueryTerms.SequenceEqual(other.QueryTerms)
                ) && 
                (
                    this.SearchBlock == other.SearchBlock ||
                    this.SearchBlock != null &&
                    this.SearchBlock.Equals(other.SearchBlock)
                ) && 
                (
                    this.WeightsGroup == other.WeightsGroup ||
                    this.WeightsGroup != null &&
                    this.WeightsGroup.Equals(other.WeightsGroup)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Wrapping arithmetic; overflow is expected and harmless for a hash.
            unchecked // Overflow is fine, just wrap
            {
                // Start at 41 and fold each non-null member as hash * 59 + memberHash. With only
                // MinimumScore = 3 set the result is 41 * 59 + 3 = 2422.
                int hash = 41;
                
                if (this.CollectionFocus != null)
                    hash = hash * 59 + this.CollectionFocus.GetHashCode();
                
                // List.GetHashCode comes from object, so this term depends on which list instance
                // is held, not on its contents.
                if (this.FilterCriteria != null)
                    hash = hash * 59 + this.FilterCriteria.GetHashCode();
                
                if (this.JudgementFilter != null)
                    hash = hash * 59 + this.JudgementFilter.GetHashCode();
                
                if (this.JudgementToken != null)
                    hash = hash * 59 + this.JudgementToken.GetHashCode();
                
                if (this.MinimumScore != null)
                    hash = hash * 59 + this.MinimumScore.GetHashCode();
                
                if (this.PagingInfo != null)
                    hash = hash * 59 + this.PagingInfo.GetHashCode();
                
                // Same as FilterCriteria: the hash of the list object, not of its elements.
                if (this.QueryTerms != null)
                    hash = hash * 59 + this.QueryTerms.GetHashCode();
                
                if (this.SearchBlock != null)
                    hash = hash * 59 + this.SearchBlock.GetHashCode();
                
                if (this.WeightsGroup != null)
                    hash = hash * 59 + this.WeightsGroup.GetHashCode();
                
                return hash;
            }
        }
    }

}
