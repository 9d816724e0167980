using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The ids of a deleted record.
    /// </summary>
    [DataContract]
    public class IODeletedEntity
    {
        [DataMember(Name="gid", EmitDefaultValue=false)]
        public Gid Gid { get; set; }

        [DataMember(Name="mid", EmitDefaultValue=false)]
        public string Mid { get; set; }
    }
}
