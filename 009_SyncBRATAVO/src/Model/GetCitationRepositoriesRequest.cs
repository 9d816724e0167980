using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the get citation repositories call: the ids of the repository records to fetch.
    /// </summary>
    [DataContract]
    public class GetCitationRepositoriesRequest : BaseRequest
    {
        public GetCitationRepositoriesRequest(List<Gid> CitationRepositoryGids = default(List<Gid>)) : base()
        {
            this.CitationRepositoryGids = CitationRepositoryGids;
        }

        /// <summary>
        /// Gets or Sets CitationRepositoryGids
        /// </summary>
        [DataMember(Name="CitationRepositoryGids", EmitDefaultValue=false)]
        public List<Gid> CitationRepositoryGids { get; set; }
    }
}
