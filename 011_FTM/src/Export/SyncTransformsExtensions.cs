using System;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The sync forms of the tree file's sex and relationship kinds (the tree file's types sit
    /// above the sync layer, so these stand beside the export).
    /// </summary>
    public static class SyncTransformsExtensions
    {
        /// <summary>
        /// A person's sex as the sync record holds it: its first letter (M, F, U).
        /// </summary>
        public static string GetSyncSex(this SyncTransforms transforms, Sex sex)
        {
            return sex.ToString().Substring(0, 1);
        }

        /// <summary>
        /// A relationship's nature in sync's words: the same name where sync has it, a couple for
        /// spouses and partners, unknown else.
        /// </summary>
        public static FTM.Sync.Data.RelationshipNature GetSyncRelationshipNature(this SyncTransforms transforms, RelationshipNature nature)
        {
            if (nature == RelationshipNature.Spouse || nature == RelationshipNature.Partner)
            {
                return FTM.Sync.Data.RelationshipNature.Couple;
            }
            FTM.Sync.Data.RelationshipNature syncNature;
            return Enum.TryParse(nature.ToString(), out syncNature) ? syncNature : FTM.Sync.Data.RelationshipNature.Unknown;
        }
    }
}
