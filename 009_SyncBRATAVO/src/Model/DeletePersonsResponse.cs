using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the delete persons call: only the errors of the base reply.
    /// </summary>
    [DataContract]
    public class DeletePersonsResponse : BaseResponse
    {
    }
}
