using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the delete trees call.
    /// </summary>
    [DataContract]
    public class DeleteTreesRequest : BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteTreesRequest" /> class.
        /// </summary>
        public DeleteTreesRequest(List<MemberTreeGid> TreeGids = default(List<MemberTreeGid>)) : base()
        {
            this.TreeGids = TreeGids;
        }

        /// <summary>
        /// Gets or Sets TreeGids
        /// </summary>
        [DataMember(Name="TreeGids", EmitDefaultValue=false)]
        public List<MemberTreeGid> TreeGids { get; set; }
    }
}
