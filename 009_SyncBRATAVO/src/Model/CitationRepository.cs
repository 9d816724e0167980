using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A citation repository of an online tree.
    /// </summary>
    [DataContract]
    public class CitationRepository : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CitationRepository" /> class.
        /// </summary>
        public CitationRepository(Gid Gid = default(Gid)) : base()
        {
            this.Gid = Gid;
        }

        /// <summary>
        /// Gets or Sets Gid
        /// </summary>
        [DataMember(Name="gid", EmitDefaultValue=false)]
        public Gid Gid { get; set; }

        /// <summary>
        /// When it was created and last modified online.
        /// </summary>
        [DataMember(Name="cd", EmitDefaultValue=false)]
        public DateTime? Cd { get; set; }

        [DataMember(Name="md", EmitDefaultValue=false)]
        public DateTime? Md { get; set; }
    }
}
