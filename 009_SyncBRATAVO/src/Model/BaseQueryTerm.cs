using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Root of the record search query terms.
    /// </summary>
    [DataContract]
    public class BaseQueryTerm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseQueryTerm" /> class.
        /// </summary>
        public BaseQueryTerm()
        {
        }
    }
}
