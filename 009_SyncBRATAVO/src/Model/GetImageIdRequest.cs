using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the get image id call: the record and its collection.
    /// </summary>
    [DataContract]
    public class GetImageIdRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetImageIdRequest" /> class.
        /// </summary>
        public GetImageIdRequest(long? RecordId = default(long?), int? CollectionId = default(int?))
        {
            this.RecordId = RecordId;
            this.CollectionId = CollectionId;
        }

        /// <summary>
        /// Gets or Sets RecordId
        /// </summary>
        [DataMember(Name="RecordId", EmitDefaultValue=false)]
        public long? RecordId { get; set; }

        /// <summary>
        /// Gets or Sets CollectionId
        /// </summary>
        [DataMember(Name="CollectionId", EmitDefaultValue=false)]
        public int? CollectionId { get; set; }
    }
}
