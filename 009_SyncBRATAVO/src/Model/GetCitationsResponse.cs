using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The citations asked for, in the container.
    /// </summary>
    [DataContract]
    public class GetCitationsResponse : ContainerResponse
    {
    }
}
