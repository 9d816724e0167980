using System.Runtime.Serialization;

namespace Sync.BRATAVO.FMP.Model
{
    /// <summary>
    /// The partner search service's answer to a person search, as the search clients receive it and
    /// pass it on to the search command's callback. No caller reads a member of it.
    /// </summary>
    [DataContract]
    public class FMPSearchResponse
    {
    }
}
