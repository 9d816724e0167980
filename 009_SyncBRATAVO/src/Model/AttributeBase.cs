using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Root of the person attributes (names, events, family relations).
    /// </summary>
    [DataContract]
    public class AttributeBase : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeBase" /> class.
        /// </summary>
        public AttributeBase() : base()
        {
        }
    }
}
