using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A tree's repositories, in the container.
    /// </summary>
    [DataContract]
    public class ListCitationRepositoriesResponse : ContainerResponse
    {
    }
}
