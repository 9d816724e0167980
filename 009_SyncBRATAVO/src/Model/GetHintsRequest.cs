using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the get hints call.
    /// </summary>
    [DataContract]
    public class GetHintsRequest : BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetHintsRequest" /> class.
        /// </summary>
        public GetHintsRequest() : base()
        {
        }

        /// <summary>
        /// The persons whose hints are asked for.
        /// </summary>
        [DataMember(Name="Gids", EmitDefaultValue=false)]
        public List<Gid> Gids { get; set; }

        /// <summary>
        /// Which hints are asked for.
        /// </summary>
        [DataMember(Name="Options", EmitDefaultValue=false)]
        public HintOptions Options { get; set; }
    }
}
