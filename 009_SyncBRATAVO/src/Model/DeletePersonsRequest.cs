using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the delete persons call.
    /// </summary>
    [DataContract]
    public class DeletePersonsRequest : BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeletePersonsRequest" /> class.
        /// </summary>
        public DeletePersonsRequest(List<MemberTreePersonGid> PersonGids = default(List<MemberTreePersonGid>)) : base()
        {
            this.PersonGids = PersonGids;
        }

        /// <summary>
        /// Gets or Sets PersonGids
        /// </summary>
        [DataMember(Name="PersonGids", EmitDefaultValue=false)]
        public List<MemberTreePersonGid> PersonGids { get; set; }
    }
}
