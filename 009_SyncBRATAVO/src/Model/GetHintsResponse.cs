using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the get hints call (hints for the persons of GetHintsRequest).
    /// </summary>
    [DataContract]
    public class GetHintsResponse : BaseResponse
    {
    }
}
