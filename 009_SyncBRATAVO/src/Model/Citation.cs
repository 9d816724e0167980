using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A citation of an online tree.
    /// </summary>
    [DataContract]
    public class Citation : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Citation" /> class.
        /// </summary>
        public Citation(Gid Gid = default(Gid)) : base()
        {
            this.Gid = Gid;
        }

        /// <summary>
        /// Gets or Sets Gid
        /// </summary>
        [DataMember(Name="gid", EmitDefaultValue=false)]
        public Gid Gid { get; set; }

        /// <summary>
        /// The citation's source, and the person it is made for.
        /// </summary>
        [DataMember(Name="sgid", EmitDefaultValue=false)]
        public Gid Sgid { get; set; }

        [DataMember(Name="pgid", EmitDefaultValue=false)]
        public Gid Pgid { get; set; }

        [DataMember(Name="mp", EmitDefaultValue=false)]
        public List<MediaPointer> Mp { get; set; }

        /// <summary>
        /// When it was created and last modified online.
        /// </summary>
        [DataMember(Name="cd", EmitDefaultValue=false)]
        public DateTime? Cd { get; set; }

        [DataMember(Name="md", EmitDefaultValue=false)]
        public DateTime? Md { get; set; }

        /// <summary>
        /// Where in the source (page, entry).
        /// </summary>
        [DataMember(Name="oi", EmitDefaultValue=false)]
        public string Oi { get; set; }

        /// <summary>
        /// The citation's title.
        /// </summary>
        [DataMember(Name="title", EmitDefaultValue=false)]
        public string Title { get; set; }

        /// <summary>
        /// The citation's text.
        /// </summary>
        [DataMember(Name="trans", EmitDefaultValue=false)]
        public string Trans { get; set; }

        /// <summary>
        /// Its web link.
        /// </summary>
        [DataMember(Name="url", EmitDefaultValue=false)]
        public string Url { get; set; }

        /// <summary>
        /// Its note.
        /// </summary>
        [DataMember(Name="note", EmitDefaultValue=false)]
        public string Note { get; set; }

        /// <summary>
        /// The ids of the record images the citation points at.
        /// </summary>
        [DataMember(Name="iids", EmitDefaultValue=false)]
        public List<string> Iids { get; set; }
    }
}
