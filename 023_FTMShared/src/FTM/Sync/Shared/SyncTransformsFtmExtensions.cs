using System;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// Sync's words for the tree's values, read back.
    /// </summary>
    public static class SyncTransformsFtmExtensions
    {
        /// <summary>
        /// A relationship's nature in the tree's words: the same name where the tree has it, a
        /// spouse for a couple, unknown else.
        /// </summary>
        public static RelationshipNature GetFtmRelationshipNature(this SyncTransforms transforms, FTM.Sync.Data.RelationshipNature nature)
        {
            if (nature == FTM.Sync.Data.RelationshipNature.Couple)
            {
                return RelationshipNature.Spouse;
            }
            RelationshipNature ftmNature;
            return Enum.TryParse(nature.ToString(), out ftmNature) ? ftmNature : RelationshipNature.Unknown;
        }
    }
}
