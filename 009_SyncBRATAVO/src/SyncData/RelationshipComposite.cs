namespace FTM.Sync.Data
{
    /// <summary>
    /// A relationship's local id is made of three local ids joined by ':': the owning family
    /// record, then the person and the other person of the relationship.
    /// </summary>
    public class RelationshipComposite
    {
        public string Id { get; set; }

        public string Source { get; set; }

        public string Target { get; set; }

        /// <summary>
        /// False, with nothing set, when the id is not made of three parts.
        /// </summary>
        public bool ParseFtmRelationship(string ftmId)
        {
            string[] parts = (ftmId ?? string.Empty).Split(':');
            if (parts.Length != 3)
            {
                return false;
            }
            Id = parts[0];
            Source = parts[1];
            Target = parts[2];
            return true;
        }
    }
}
