using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Asks the tree service for every repository of a tree.
    /// </summary>
    [DataContract]
    public class ListCitationRepositoriesRequest : BaseRequest
    {
        public ListCitationRepositoriesRequest(MemberTreeGid TreeGid = default(MemberTreeGid)) : base()
        {
            this.TreeGid = TreeGid;
        }

        [DataMember(Name="TreeGid", EmitDefaultValue=false)]
        public MemberTreeGid TreeGid { get; set; }
    }
}
