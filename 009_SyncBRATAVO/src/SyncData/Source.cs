namespace FTM.Sync.Data
{
    /// <summary>
    /// A source as sync carries it; RepositoryId is its repository's online id.
    /// </summary>
    public class Source : Identity
    {
        public string RepositoryId { get; set; }

        public Note Note { get; set; }

        public bool IsPrivate { get; set; }
    }
}
