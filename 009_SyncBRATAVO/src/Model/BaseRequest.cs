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
    }
}
