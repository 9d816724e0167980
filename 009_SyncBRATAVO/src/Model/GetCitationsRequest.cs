using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Asks the tree service for the citations of these gids.
    /// </summary>
    [DataContract]
    public class GetCitationsRequest : BaseRequest
    {
        public GetCitationsRequest(List<Gid> CitationGids = default(List<Gid>)) : base()
        {
            this.CitationGids = CitationGids;
        }

        [DataMember(Name="CitationGids", EmitDefaultValue=false)]
        public List<Gid> CitationGids { get; set; }
    }
}
