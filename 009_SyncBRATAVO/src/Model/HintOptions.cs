using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Options of a hint counts request.
    /// </summary>
    [DataContract]
    public class HintOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HintOptions" /> class.
        /// </summary>
        public HintOptions()
        {
        }
    }
}
