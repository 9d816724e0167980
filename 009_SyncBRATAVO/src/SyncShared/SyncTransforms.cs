using FTM.Sync.Data;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The id formats sync gives the tree file's records (the parse side is in the composites).
    /// </summary>
    public class SyncTransforms
    {
        public static readonly SyncTransforms Default = new SyncTransforms();

        /// <summary>
        /// A citation link's local id, "citationId:personId:factId", as CitationReferenceComposite reads it.
        /// </summary>
        public string GetCitationReferenceCompositeId(long citationId, long personId, long factId)
        {
            return string.Format("{0}:{1}:{2}", citationId, personId, factId);
        }
    }
}
