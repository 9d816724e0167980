using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A term that limits what a get person call returns.
    /// </summary>
    [DataContract]
    public class WhiteListTerm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WhiteListTerm" /> class.
        /// </summary>
        public WhiteListTerm()
        {
        }
    }
}
