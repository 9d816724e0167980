using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// An online tree.
    /// </summary>
    [DataContract]
    public class Tree : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Tree" /> class.
        /// </summary>
        public Tree(Gid Gid = default(Gid)) : base()
        {
            this.Gid = Gid;
        }

        /// <summary>
        /// Gets or Sets Gid
        /// </summary>
        [DataMember(Name="gid", EmitDefaultValue=false)]
        public Gid Gid { get; set; }

        /// <summary>
        /// The owner's user id
        /// </summary>
        [DataMember(Name="own", EmitDefaultValue=false)]
        public string Own { get; set; }

        /// <summary>
        /// The tree's members, each with the root person it chose
        /// </summary>
        [DataMember(Name="Members", EmitDefaultValue=false)]
        public List<TreeMembership> Members { get; set; }

        /// <summary>
        /// The tree's name.
        /// </summary>
        [DataMember(Name="name", EmitDefaultValue=false)]
        public string Name { get; set; }

        /// <summary>
        /// Its description.
        /// </summary>
        [DataMember(Name="desc", EmitDefaultValue=false)]
        public string Desc { get; set; }

        /// <summary>
        /// Whether others can see it.
        /// </summary>
        [DataMember(Name="pub", EmitDefaultValue=false)]
        public bool? Pub { get; set; }

        /// <summary>
        /// When it was created online.
        /// </summary>
        [DataMember(Name="cd", EmitDefaultValue=false)]
        public DateTime? Cd { get; set; }

        /// <summary>
        /// When it was last modified online.
        /// </summary>
        [DataMember(Name="md", EmitDefaultValue=false)]
        public DateTime? Md { get; set; }

        /// <summary>
        /// The home person of the tree.
        /// </summary>
        [DataMember(Name="hpgid", EmitDefaultValue=false)]
        public Gid Hpgid { get; set; }
    }
}
