using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// The conflicts of one person: Person is the online version.
    /// </summary>
    public class PersonConflict
    {
        public Person Person { get; set; }

        public List<FactConflict> Facts { get; } = new List<FactConflict>();

        public List<RelationshipConflict> Relationships { get; } = new List<RelationshipConflict>();

        public List<WeblinkConflict> Weblinks { get; } = new List<WeblinkConflict>();

        public List<CitationConflict> Citations { get; } = new List<CitationConflict>();

        public FamilySearchConflict FamilySearch { get; set; }

        public PersonImageConflict ImageConflict { get; set; }

        /// <summary>
        /// A note in conflict is marked on the person's notes (ConflictResolution set).
        /// </summary>
        public bool HasConflicts
        {
            get
            {
                return Facts.Count > 0 || Relationships.Count > 0 || Weblinks.Count > 0 || Citations.Count > 0
                    || FamilySearch != null || ImageConflict != null
                    || Person?.Note?.ConflictResolution > ConflictResolutionType.None
                    || Person?.ResearchNote?.ConflictResolution > ConflictResolutionType.None;
            }
        }
    }
}
