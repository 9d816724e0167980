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

        /// <summary>
        /// The repository's name.
        /// </summary>
        [DataMember(Name="name", EmitDefaultValue=false)]
        public string Name { get; set; }

        /// <summary>
        /// Its address.
        /// </summary>
        [DataMember(Name="adr", EmitDefaultValue=false)]
        public string Adr { get; set; }

        /// <summary>
        /// Its e-mail address.
        /// </summary>
        [DataMember(Name="eml", EmitDefaultValue=false)]
        public string Eml { get; set; }

        /// <summary>
        /// Its phone number.
        /// </summary>
        [DataMember(Name="ph", EmitDefaultValue=false)]
        public string Ph { get; set; }

        /// <summary>
        /// Its note.
        /// </summary>
        [DataMember(Name="note", EmitDefaultValue=false)]
        public string Note { get; set; }

        /// <summary>
        /// The repository's call number (the search records carry the phone there).
        /// </summary>
        [DataMember(Name="cn", EmitDefaultValue=false)]
        public string Cn { get; set; }
    }
}
