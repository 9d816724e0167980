namespace FTM.Sync.Data
{
    /// <summary>
    /// A link from a citation (or a media record) to the person or fact it backs: CitationId is
    /// the citation's local id, PersonId and FactId what it is attached to.
    /// </summary>
    public class CitationReference : Identity
    {
        public string CitationId { get; set; }

        public string PersonId { get; set; }

        public string FactId { get; set; }

        /// <summary>
        /// How much the citation is trusted for the fact (its stars).
        /// </summary>
        public string Quality { get; set; }
    }
}
