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

        /// <summary>
        /// Set on a source the tree file keeps as it is (its online changes are not taken).
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Equal note and privacy; the repository is compared by the caller.
        /// </summary>
        public bool EqualsWithoutRepoComparing(Source other)
        {
            return other != null && IsPrivate == other.IsPrivate && Equals(Note, other.Note);
        }

        /// <summary>
        /// The source's title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Its author.
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// Its publisher.
        /// </summary>
        public string Publisher { get; set; }

        /// <summary>
        /// Where it was published.
        /// </summary>
        public string PublishLocation { get; set; }

        /// <summary>
        /// When it was published.
        /// </summary>
        public string PublishDate { get; set; }

        /// <summary>
        /// Its call number in the repository.
        /// </summary>
        public string CallNumber { get; set; }

        /// <summary>
        /// The source's comments.
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// The online record collection an information source comes from.
        /// </summary>
        public string DatabaseId { get; set; }

        /// <summary>
        /// The source template it is written in (0 for free form).
        /// </summary>
        public int TemplateType { get; set; }

        /// <summary>
        /// The template's fields.
        /// </summary>
        public string TemplateData { get; set; }

        /// <summary>
        /// The typed title when the template makes the title.
        /// </summary>
        public string TitleExtraData { get; set; }
    }
}
