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
    }
}
