using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// One page of a tree's records from the list service.
    /// </summary>
    [DataContract]
    public class IOContainerResponse : ContainerResponse
    {
    }
}
