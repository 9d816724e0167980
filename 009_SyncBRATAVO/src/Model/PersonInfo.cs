using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Per-person information returned with a get persons reply.
    /// </summary>
    [DataContract]
    public class PersonInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PersonInfo" /> class.
        /// </summary>
        public PersonInfo()
        {
        }
    }
}
