using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Root of the tree service request bodies.
    /// </summary>
    [DataContract]
    public class BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRequest" /> class.
        /// </summary>
        public BaseRequest()
        {
        }

        /// <summary>
        /// The record as indented JSON, for the sync log.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }
    }
}
