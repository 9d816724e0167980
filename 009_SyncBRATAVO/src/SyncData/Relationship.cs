namespace FTM.Sync.Data
{
    /// <summary>
    /// A relationship as sync carries it: Source and Target are the two persons' ids, Role the
    /// part the target plays.
    /// </summary>
    public class Relationship : Identity
    {
        public Role Role { get; set; }

        public RelationshipNature Nature { get; set; }

        public string Source { get; set; }

        public string Target { get; set; }

        public Note RtfNote { get; set; }

        /// <summary>
        /// Set on the reverse record (target to source) that sync made from a mapped one.
        /// </summary>
        public bool IsMappedReverseRecord { get; set; }

        /// <summary>
        /// The person's preferred relationship of its kind (preferred parents or spouse).
        /// </summary>
        public bool Preferred { get; set; }

        /// <summary>
        /// How a conflict on this relationship was settled (set on both ends of the relationship).
        /// </summary>
        public ConflictResolutionType ConflictResolution { get; set; }

        /// <summary>
        /// Relationships are equal when role, nature and note are.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Relationship;
            return other != null && Role == other.Role && Nature == other.Nature && Equals(RtfNote, other.RtfNote);
        }

        public override int GetHashCode()
        {
            return (int)Role ^ (int)Nature;
        }

        /// <summary>
        /// Whether the change log leaves it out.
        /// </summary>
        public bool IgnoreInChangeLog { get; set; }
    }
}
