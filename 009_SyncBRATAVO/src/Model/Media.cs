using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A media item of an online tree.
    /// </summary>
    [DataContract]
    public class Media : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Media" /> class.
        /// </summary>
        public Media(Gid Gid = default(Gid)) : base()
        {
            this.Gid = Gid;
        }

        /// <summary>
        /// Gets or Sets Gid
        /// </summary>
        [DataMember(Name="gid", EmitDefaultValue=false)]
        public Gid Gid { get; set; }

        /// <summary>
        /// The media item's id and the tree it is used in.
        /// </summary>
        [DataMember(Name="mid", EmitDefaultValue=false)]
        public string Mid { get; set; }

        [DataMember(Name="tgid", EmitDefaultValue=false)]
        public Gid Tgid { get; set; }

        /// <summary>
        /// The media's descriptive data as the service keeps it, and the persons tagged on it.
        /// </summary>
        [DataMember(Name="meta", EmitDefaultValue=false)]
        public string Meta { get; set; }

        [DataMember(Name="tags", EmitDefaultValue=false)]
        public List<MediaTag> Tags { get; set; }

        /// <summary>
        /// The media item's name (title).
        /// </summary>
        [DataMember(Name="n", EmitDefaultValue=false)]
        public string N { get; set; }

        /// <summary>
        /// Its description.
        /// </summary>
        [DataMember(Name="desc", EmitDefaultValue=false)]
        public string Desc { get; set; }

        /// <summary>
        /// Its date.
        /// </summary>
        [DataMember(Name="d", EmitDefaultValue=false)]
        public string D { get; set; }

        /// <summary>
        /// The record image's id in its collection.
        /// </summary>
        [DataMember(Name="coid", EmitDefaultValue=false)]
        public string Coid { get; set; }

        /// <summary>
        /// The collection the record image belongs to.
        /// </summary>
        [DataMember(Name="ctid", EmitDefaultValue=false)]
        public long? Ctid { get; set; }
    }
}
