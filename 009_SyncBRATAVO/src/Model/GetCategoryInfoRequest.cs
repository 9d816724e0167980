using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the get category info call.
    /// </summary>
    [DataContract]
    public class GetCategoryInfoRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCategoryInfoRequest" /> class.
        /// </summary>
        public GetCategoryInfoRequest()
        {
        }
    }
}
