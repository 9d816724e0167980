using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A typed detail of an event.
    /// </summary>
    [DataContract]
    public class Detail
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Detail" /> class.
        /// </summary>
        public Detail()
        {
        }

        /// <summary>
        /// The kind of detail (Date, Place).
        /// </summary>
        [DataMember(Name="t", EmitDefaultValue=false)]
        public string T { get; set; }

        /// <summary>
        /// Its value.
        /// </summary>
        [DataMember(Name="v", EmitDefaultValue=false)]
        public string V { get; set; }

        /// <summary>
        /// Its original text, as the record wrote it.
        /// </summary>
        [DataMember(Name="o", EmitDefaultValue=false)]
        public string O { get; set; }
    }
}
