using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the list trees call.
    /// </summary>
    [DataContract]
    public class ListTreesRequest : BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListTreesRequest" /> class.
        /// </summary>
        public ListTreesRequest() : base()
        {
        }
    }
}
