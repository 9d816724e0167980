using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A person's link to a person outside the family (a godparent, a witness ...): Tgid is the
    /// other person.
    /// </summary>
    [DataContract]
    public class Relation : AttributeBase
    {
        [DataMember(Name="tgid", EmitDefaultValue=false)]
        public Gid Tgid { get; set; }
    }
}
