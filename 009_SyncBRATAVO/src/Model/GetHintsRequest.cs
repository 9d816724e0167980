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
    }
}
