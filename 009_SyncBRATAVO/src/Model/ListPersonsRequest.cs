using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the list persons call.
    /// </summary>
    [DataContract]
    public class ListPersonsRequest : BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListPersonsRequest" /> class.
        /// </summary>
        public ListPersonsRequest() : base()
        {
        }

        /// <summary>
        /// The tree whose persons are listed.
        /// </summary>
        [DataMember(Name="TreeGid", EmitDefaultValue=false)]
        public MemberTreeGid TreeGid { get; set; }

        /// <summary>
        /// Which persons to list.
        /// </summary>
        [DataMember(Name="Options", EmitDefaultValue=false)]
        public ListPersonOptions Options { get; set; }

        /// <summary>
        /// Persons per page, and the page asked for (from 1).
        /// </summary>
        [DataMember(Name="Rows", EmitDefaultValue=false)]
        public string Rows { get; set; }

        [DataMember(Name="Page", EmitDefaultValue=false)]
        public string Page { get; set; }
    }
}
