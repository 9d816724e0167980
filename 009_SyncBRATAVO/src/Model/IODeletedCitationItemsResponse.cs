using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// One page of the citations deleted from a tree.
    /// </summary>
    [DataContract]
    public class IODeletedCitationItemsResponse : IODeletedItemsResponse
    {
    }
}
