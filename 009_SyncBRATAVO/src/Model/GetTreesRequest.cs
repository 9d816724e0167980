using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the get trees call: the trees asked for, with or without their members.
    /// </summary>
    [DataContract]
    public class GetTreesRequest : BaseRequest
    {
        public GetTreesRequest(List<MemberTreeGid> TreeGids = null, bool IncludeMembers = false) : base()
        {
            this.TreeGids = TreeGids;
            this.IncludeMembers = IncludeMembers;
        }

        [DataMember(Name="TreeGids", EmitDefaultValue=false)]
        public List<MemberTreeGid> TreeGids { get; set; }

        [DataMember(Name="IncludeMembers", EmitDefaultValue=false)]
        public bool IncludeMembers { get; set; }
    }
}
