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

        /// <summary>
        /// The attribute's id within its person.
        /// </summary>
        [DataMember(Name="id", EmitDefaultValue=false)]
        public string Id { get; set; }

        /// <summary>
        /// When the attribute was created and last modified online.
        /// </summary>
        [DataMember(Name="cd", EmitDefaultValue=false)]
        public DateTime? Cd { get; set; }

        [DataMember(Name="md", EmitDefaultValue=false)]
        public DateTime? Md { get; set; }

        /// <summary>
        /// The media attached to the attribute.
        /// </summary>
        [DataMember(Name="mp", EmitDefaultValue=false)]
        public List<MediaPointer> Mp { get; set; }

        /// <summary>
        /// The id the client gives a new attribute until the service gives it its own.
        /// </summary>
        [DataMember(Name="p", EmitDefaultValue=false)]
        public string P { get; set; }

        /// <summary>
        /// The attribute's date in its normalized form.
        /// </summary>
        [DataMember(Name="nd", EmitDefaultValue=false)]
        public string Nd { get; set; }
    }
}
