using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the get category info call (the record categories of GetCategoryInfoRequest).
    /// </summary>
    [DataContract]
    public class GetCategoryInfoResponse : BaseResponse
    {
    }
}
