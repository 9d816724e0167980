using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Options of the tree IO list calls: only records changed after the cutoff are listed.
    /// </summary>
    [DataContract]
    public class IOOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IOOptions" /> class.
        /// </summary>
        public IOOptions(DateTime? CutoffDateTime = default(DateTime?))
        {
            this.CutoffDateTime = CutoffDateTime;
        }

        /// <summary>
        /// Gets or Sets CutoffDateTime
        /// </summary>
        [DataMember(Name="CutoffDateTime", EmitDefaultValue=false)]
        public DateTime? CutoffDateTime { get; set; }
    }
}
