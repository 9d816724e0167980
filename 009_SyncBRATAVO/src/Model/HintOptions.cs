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

        /// <param name="HintTypes">The kinds of hints counted or fetched.</param>
        /// <param name="HintViewStates">The view states of the hints counted (null: all).</param>
        public HintOptions(List<HintType> HintTypes, List<HintViewState> HintViewStates)
        {
            this.HintTypes = HintTypes;
            this.HintViewStates = HintViewStates;
        }

        [DataMember(Name="HintTypes", EmitDefaultValue=false)]
        public List<HintType> HintTypes { get; set; }

        [DataMember(Name="HintViewStates", EmitDefaultValue=false)]
        public List<HintViewState> HintViewStates { get; set; }
    }
}
