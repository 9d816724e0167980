using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the tree download counts call.
    /// </summary>
    [DataContract]
    public class IOTreeDownloadCountsRequest : BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IOTreeDownloadCountsRequest" /> class.
        /// </summary>
        public IOTreeDownloadCountsRequest(MemberTreeGid TreeGid = default(MemberTreeGid), bool? IncludeMediaCount = default(bool?), bool? IncludePersonsCount = default(bool?)) : base()
        {
            this.TreeGid = TreeGid;
            this.IncludeMediaCount = IncludeMediaCount;
            this.IncludePersonsCount = IncludePersonsCount;
        }

        /// <summary>
        /// Gets or Sets TreeGid
        /// </summary>
        [DataMember(Name="TreeGid", EmitDefaultValue=false)]
        public MemberTreeGid TreeGid { get; set; }

        /// <summary>
        /// Gets or Sets IncludeMediaCount
        /// </summary>
        [DataMember(Name="IncludeMediaCount", EmitDefaultValue=false)]
        public bool? IncludeMediaCount { get; set; }

        /// <summary>
        /// Gets or Sets IncludePersonsCount
        /// </summary>
        [DataMember(Name="IncludePersonsCount", EmitDefaultValue=false)]
        public bool? IncludePersonsCount { get; set; }
    }
}
