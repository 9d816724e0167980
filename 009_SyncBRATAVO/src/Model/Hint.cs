using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A hint sent in an update hints request.
    /// </summary>
    [DataContract]
    public class Hint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Hint" /> class.
        /// </summary>
        public Hint()
        {
        }
    }
}
