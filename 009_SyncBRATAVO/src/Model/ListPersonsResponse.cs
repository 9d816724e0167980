using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the list persons call.
    /// </summary>
    [DataContract]
    public class ListPersonsResponse : BaseResponse
    {
        public ListPersonsResponse() : base(null, null, null, null, null)
        {
        }

        /// <summary>
        /// The listed persons, in Container.Persons
        /// </summary>
        [DataMember(Name="Container", EmitDefaultValue=false)]
        public Container Container { get; set; }
    }
}
