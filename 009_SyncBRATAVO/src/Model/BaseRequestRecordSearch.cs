using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Root of the record search requests.
    /// </summary>
    [DataContract]
    public class BaseRequestRecordSearch
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRequestRecordSearch" /> class.
        /// </summary>
        public BaseRequestRecordSearch(List<string> DebugInfo = default(List<string>), RequestContext RequestContext = default(RequestContext))
        {
            this.DebugInfo = DebugInfo;
            this.RequestContext = RequestContext;
        }

        /// <summary>
        /// Gets or Sets DebugInfo
        /// </summary>
        [DataMember(Name="DebugInfo", EmitDefaultValue=false)]
        public List<string> DebugInfo { get; set; }

        /// <summary>
        /// Gets or Sets RequestContext
        /// </summary>
        [DataMember(Name="RequestContext", EmitDefaultValue=false)]
        public RequestContext RequestContext { get; set; }
    }
}
