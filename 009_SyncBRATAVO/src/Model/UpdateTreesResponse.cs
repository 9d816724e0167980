using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the update trees part of a container update.
    /// </summary>
    [DataContract]
    public class UpdateTreesResponse : BaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateTreesResponse" /> class.
        /// </summary>
        public UpdateTreesResponse() : base(null, null, null, null, null)
        {
        }
    }
}
