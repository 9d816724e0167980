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

        /// <summary>
        /// A fact's local id, "factId:personId" ("factId:r:personId" for a fact of a relationship,
        /// which each partner holds), as FactComposite reads it.
        /// </summary>
        public string GetFactCompositeId(long factId, bool isRelationshipFact, long personId)
        {
            return isRelationshipFact ? string.Format("{0}:r:{1}", factId, personId) : string.Format("{0}:{1}", factId, personId);
        }

        /// <summary>
        /// A citation's local id as seen from one person, "citationId:personId", as CitationComposite reads it.
        /// </summary>
        public string GetCitationCompositeId(long citationId, long personId)
        {
            return string.Format("{0}:{1}", citationId, personId);
        }

        /// <summary>
        /// A note's id, "noteId:ownerType:ownerId".
        /// </summary>
        public string GetNoteCompositeId(NoteOwnerType ownerType, long ownerId, long noteId)
        {
            return string.Format("{0}:{1}:{2}", noteId, (int)ownerType, ownerId);
        }

        public string GetSourceCompositeId(long sourceId)
        {
            return sourceId.ToString();
        }

        public string GetRepositoryCompositeId(long repositoryId)
        {
            return repositoryId.ToString();
        }

        /// <summary>
        /// The kind of fact a fact type is written as (its type id: Name 1, Birth 2, Death 3, Sex 48).
        /// </summary>
        public FactTokenName GetFactTokenName(int factTypeId)
        {
            switch (factTypeId)
            {
                case 1:
                    return FactTokenName.Name;
                case 2:
                    return FactTokenName.Birth;
                case 3:
                    return FactTokenName.Death;
                case 48:
                    return FactTokenName.Sex;
                default:
                    return FactTokenName.EventOrFact;
            }
        }

        /// <summary>
        /// A relationship's local id, "relationshipId:source:target", as RelationshipComposite reads it.
        /// </summary>
        public string GetCompositeIdFromSyncRelationship(Relationship relationship, long relationshipId)
        {
            return string.Format("{0}:{1}:{2}", relationshipId, relationship.Source, relationship.Target);
        }
    }
}
