using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Root of the person model records; carries the update state.
    /// </summary>
    [DataContract]
    public class EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityBase" /> class.
        /// </summary>
        public EntityBase(string Us = default(string))
        {
            this.Us = Us;
        }

        /// <summary>
        /// Gets or Sets Us
        /// </summary>
        [DataMember(Name="us", EmitDefaultValue=false)]
        public string Us { get; set; }
    }
}
