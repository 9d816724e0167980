using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A citation source of an online tree.
    /// </summary>
    [DataContract]
    public class CitationSource : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CitationSource" /> class.
        /// </summary>
        public CitationSource(Gid Gid = default(Gid)) : base()
        {
            this.Gid = Gid;
        }

        /// <summary>
        /// Gets or Sets Gid
        /// </summary>
        [DataMember(Name="gid", EmitDefaultValue=false)]
        public Gid Gid { get; set; }

        /// <summary>
        /// The source's repository.
        /// </summary>
        [DataMember(Name="rgid", EmitDefaultValue=false)]
        public Gid Rgid { get; set; }

        [DataMember(Name="note", EmitDefaultValue=false)]
        public string Note { get; set; }

        /// <summary>
        /// When the source was created and last modified online.
        /// </summary>
        [DataMember(Name="cd", EmitDefaultValue=false)]
        public DateTime? Cd { get; set; }

        [DataMember(Name="md", EmitDefaultValue=false)]
        public DateTime? Md { get; set; }

        /// <summary>
        /// The source's title.
        /// </summary>
        [DataMember(Name="title", EmitDefaultValue=false)]
        public string Title { get; set; }

        /// <summary>
        /// Its author.
        /// </summary>
        [DataMember(Name="auth", EmitDefaultValue=false)]
        public string Auth { get; set; }

        /// <summary>
        /// Its publisher.
        /// </summary>
        [DataMember(Name="pub", EmitDefaultValue=false)]
        public string Pub { get; set; }

        /// <summary>
        /// Where it was published.
        /// </summary>
        [DataMember(Name="publ", EmitDefaultValue=false)]
        public string Publ { get; set; }

        /// <summary>
        /// When it was published.
        /// </summary>
        [DataMember(Name="pubd", EmitDefaultValue=false)]
        public string Pubd { get; set; }

        /// <summary>
        /// Its call number in the repository.
        /// </summary>
        [DataMember(Name="cn", EmitDefaultValue=false)]
        public string Cn { get; set; }
    }
}
