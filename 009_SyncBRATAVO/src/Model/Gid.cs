using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The ID used to identify an object within the tree service; the parts are joined with colons (see GidHelper).
    /// </summary>
    [DataContract]
    public class Gid : IEquatable<Gid>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gid" /> class.
        /// </summary>
        [JsonConstructor]
        public Gid(string V = default(string))
        {
            this.V = V;
        }

        /// <summary>
        /// A gid with the client's provisional id of the object it names.
        /// </summary>
        public Gid(string V, string P) : this(V)
        {
            this.P = P;
        }

        /// <summary>
        /// The client's provisional id.
        /// </summary>
        [DataMember(Name="p", EmitDefaultValue=false)]
        public string P { get; set; }

        /// <summary>
        /// Gets or Sets V
        /// </summary>
        [DataMember(Name="v", EmitDefaultValue=false)]
        public string V { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        public override string ToString()
        {
            return V;
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Gid);
        }

        /// <summary>
        /// Gids are equal when their values are equal (ordinal).
        /// </summary>
        public bool Equals(Gid other)
        {
            return other != null && string.Equals(this.V, other.V);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        public override int GetHashCode()
        {
            return this.V != null ? this.V.GetHashCode() : 0;
        }
    }
}
