using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Paging of a record search request and reply.
    /// </summary>
    [DataContract]
    public class PagingInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PagingInfo" /> class.
        /// </summary>
        public PagingInfo()
        {
        }
    }
}
