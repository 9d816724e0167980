using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of an add call: maps each sent local id to the Gid the service gave it.
    /// </summary>
    [DataContract]
    public class BaseAddResponse : BaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseAddResponse" /> class.
        /// </summary>
        public BaseAddResponse(Dictionary<string, Gid> GidMap = default(Dictionary<string, Gid>)) : base(null, null, null, null, null)
        {
            this.GidMap = GidMap;
        }

        /// <summary>
        /// Gets or Sets GidMap
        /// </summary>
        [DataMember(Name="GidMap", EmitDefaultValue=false)]
        public Dictionary<string, Gid> GidMap { get; set; }
    }
}
