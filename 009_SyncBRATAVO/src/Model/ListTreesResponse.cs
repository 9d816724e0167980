using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the list trees call.
    /// </summary>
    [DataContract]
    public class ListTreesResponse : BaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListTreesResponse" /> class.
        /// </summary>
        public ListTreesResponse() : base(null, null, null, null, null)
        {
        }

        /// <summary>
        /// The listed trees, in Container.Trees
        /// </summary>
        [DataMember(Name="Container", EmitDefaultValue=false)]
        public Container Container { get; set; }
    }
}
