using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// An outside id of a person online (such as a FamilySearch id): T is its kind, V its value.
    /// </summary>
    [DataContract]
    public class Identifier : AttributeBase
    {
        [DataMember(Name="t", EmitDefaultValue=false)]
        public string T { get; set; }

        [DataMember(Name="v", EmitDefaultValue=false)]
        public string V { get; set; }
    }
}
