using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the documents call.
    /// </summary>
    [DataContract]
    public class DocumentsRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentsRequest" /> class.
        /// </summary>
        public DocumentsRequest()
        {
        }

        /// <summary>
        /// The records asked for.
        /// </summary>
        [DataMember(Name="documents", EmitDefaultValue=false)]
        public List<Document> Documents { get; set; }
    }
}
