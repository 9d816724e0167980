using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the list persons call.
    /// </summary>
    [DataContract]
    public class ListPersonsRequest : BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListPersonsRequest" /> class.
        /// </summary>
        public ListPersonsRequest() : base()
        {
        }
    }
}
