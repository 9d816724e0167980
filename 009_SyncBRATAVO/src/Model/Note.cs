using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A note of a person of an online tree.
    /// </summary>
    [DataContract]
    public class Note : EntityBase
    {
        [DataMember(Name="gid", EmitDefaultValue=false)]
        public Gid Gid { get; set; }

        /// <summary>
        /// The note's text.
        /// </summary>
        [DataMember(Name="txt", EmitDefaultValue=false)]
        public string Txt { get; set; }
    }
}
