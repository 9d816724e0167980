using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The record view of a record search reply.
    /// </summary>
    [DataContract]
    public class DisplayViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayViewModel" /> class.
        /// </summary>
        public DisplayViewModel()
        {
        }
    }
}
