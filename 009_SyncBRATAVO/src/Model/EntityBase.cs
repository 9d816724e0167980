using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Root of the person model records; carries the update state.
    /// </summary>
    [DataContract]
    public class EntityBase
    {
        /// <summary>
        /// What the service is to do with the record (sent as the member's name).
        /// </summary>
        public enum UsEnum
        {
            None,
            CreateNew,
            Update,
            UpdateAttr,
            Delete,
            DeleteAttr,
            ForcedDelete,
            StopUsing
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityBase" /> class.
        /// </summary>
        public EntityBase(UsEnum? Us = default(UsEnum?))
        {
            this.Us = Us;
        }

        /// <summary>
        /// Gets or Sets Us
        /// </summary>
        [DataMember(Name="us", EmitDefaultValue=false)]
        [JsonConverter(typeof(StringEnumConverter))]
        public UsEnum? Us { get; set; }
    }
}
