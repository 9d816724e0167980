using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Hint counts of one person.
    /// </summary>
    [DataContract]
    public class PersonHintCountsInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PersonHintCountsInfo" /> class.
        /// </summary>
        public PersonHintCountsInfo()
        {
        }

        /// <summary>
        /// True while the service is still finding the person's hints.
        /// </summary>
        [DataMember(Name="HintsInProcess", EmitDefaultValue=false)]
        public bool? HintsInProcess { get; set; }
    }
}
