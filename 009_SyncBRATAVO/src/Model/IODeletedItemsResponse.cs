using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// One page of the records deleted from a tree since a date.
    /// </summary>
    [DataContract]
    public class IODeletedItemsResponse : BaseResponse
    {
        [DataMember(Name="items", EmitDefaultValue=false)]
        public List<IODeletedItem> Items { get; set; }
    }
}
