using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Root of the feature options of a record search.
    /// </summary>
    [DataContract]
    public class FeatureOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureOptions" /> class.
        /// </summary>
        public FeatureOptions()
        {
        }
    }
}
