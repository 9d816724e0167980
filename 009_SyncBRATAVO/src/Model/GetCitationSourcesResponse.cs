using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the get citation sources call: the records come in Container.Sources.
    /// </summary>
    [DataContract]
    public class GetCitationSourcesResponse : ContainerResponse
    {
    }
}
