using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the get citation repositories call: the records come in Container.Repositories.
    /// </summary>
    [DataContract]
    public class GetCitationRepositoriesResponse : ContainerResponse
    {
    }
}
