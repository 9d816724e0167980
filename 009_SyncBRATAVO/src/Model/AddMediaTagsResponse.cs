using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the add media tags call (crop rectangles): only the errors of the base reply.
    /// </summary>
    [DataContract]
    public class AddMediaTagsResponse : BaseResponse
    {
    }
}
