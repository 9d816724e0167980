using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Root of the record search replies.
    /// </summary>
    [DataContract]
    public class BaseResponseRecordSearch : BaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseResponseRecordSearch" /> class.
        /// </summary>
        public BaseResponseRecordSearch() : base(null, null, null, null, null)
        {
        }
    }
}
