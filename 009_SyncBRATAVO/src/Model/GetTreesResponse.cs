using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the get trees call.
    /// </summary>
    [DataContract]
    public class GetTreesResponse : BaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTreesResponse" /> class.
        /// </summary>
        public GetTreesResponse() : base(null, null, null, null, null)
        {
        }

        /// <summary>
        /// The trees asked for, in Container.Trees
        /// </summary>
        [DataMember(Name="Container", EmitDefaultValue=false)]
        public Container Container { get; set; }
    }
}
