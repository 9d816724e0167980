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
    }
}
