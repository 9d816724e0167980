using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A link to a media item: its id and the tree that holds it; sent, the link's update state.
    /// </summary>
    [DataContract]
    public class MediaPointer : EntityBase
    {
        [DataMember(Name="id", EmitDefaultValue=false)]
        public string Id { get; set; }

        [DataMember(Name="tgid", EmitDefaultValue=false)]
        public Gid Tgid { get; set; }

        /// <summary>
        /// The crop of the media the link shows, "x,y,width,height" (empty for the whole media).
        /// </summary>
        [DataMember(Name="coord", EmitDefaultValue=false)]
        public string Coord { get; set; }
    }
}
