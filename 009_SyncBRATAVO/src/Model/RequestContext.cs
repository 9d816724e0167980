using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Context sent with a record search request.
    /// </summary>
    [DataContract]
    public class RequestContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestContext" /> class.
        /// </summary>
        public RequestContext()
        {
        }
    }
}
