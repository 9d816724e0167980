using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the list trees call.
    /// </summary>
    [DataContract]
    public class ListTreesRequest : BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListTreesRequest" /> class.
        /// </summary>
        public ListTreesRequest() : base()
        {
        }

        /// <summary>
        /// Whose trees to list: the member's own or those shared with the member.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum RightsEnum
        {
            [EnumMember(Value = "owner")]
            owner = 1,

            [EnumMember(Value = "other")]
            other = 2
        }

        /// <summary>
        /// Sort order of the listed trees.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum OrderEnum
        {
            [EnumMember(Value = "Date")]
            Date = 1
        }

        /// <summary>
        /// Gets or Sets Rights
        /// </summary>
        [DataMember(Name="Rights", EmitDefaultValue=false)]
        public RightsEnum? Rights { get; set; }

        /// <summary>
        /// Gets or Sets Order
        /// </summary>
        [DataMember(Name="Order", EmitDefaultValue=false)]
        public OrderEnum? Order { get; set; }

        /// <summary>
        /// Page number, from 1
        /// </summary>
        [DataMember(Name="Page", EmitDefaultValue=false)]
        public string Page { get; set; }

        /// <summary>
        /// Trees per page
        /// </summary>
        [DataMember(Name="Rows", EmitDefaultValue=false)]
        public string Rows { get; set; }
    }
}
