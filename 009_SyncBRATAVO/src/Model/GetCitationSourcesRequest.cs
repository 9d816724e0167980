using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the get citation sources call: the ids of the source records to fetch.
    /// </summary>
    [DataContract]
    public class GetCitationSourcesRequest : BaseRequest
    {
        public GetCitationSourcesRequest(List<Gid> CitationSourceGids = default(List<Gid>)) : base()
        {
            this.CitationSourceGids = CitationSourceGids;
        }

        /// <summary>
        /// Gets or Sets CitationSourceGids
        /// </summary>
        [DataMember(Name="CitationSourceGids", EmitDefaultValue=false)]
        public List<Gid> CitationSourceGids { get; set; }
    }
}
