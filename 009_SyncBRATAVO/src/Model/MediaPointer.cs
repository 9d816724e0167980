using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A link to a media item: its id and the tree that holds it.
    /// </summary>
    [DataContract]
    public class MediaPointer
    {
        [DataMember(Name="id", EmitDefaultValue=false)]
        public string Id { get; set; }

        [DataMember(Name="tgid", EmitDefaultValue=false)]
        public Gid Tgid { get; set; }
    }
}
