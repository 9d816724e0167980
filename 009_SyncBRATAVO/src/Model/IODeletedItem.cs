using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A record deleted from a tree: its gid (and, for media, its media id).
    /// </summary>
    [DataContract]
    public class IODeletedItem
    {
        [DataMember(Name="item", EmitDefaultValue=false)]
        public IODeletedEntity Item { get; set; }
    }
}
