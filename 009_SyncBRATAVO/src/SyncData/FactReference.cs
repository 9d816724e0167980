namespace FTM.Sync.Data
{
    /// <summary>
    /// A link from a media record to a fact: FactId is the fact's local id, PersonId its person's.
    /// </summary>
    public class FactReference : Identity
    {
        public string FactId { get; set; }

        public string PersonId { get; set; }

        /// <summary>
        /// The kind of the linked fact.
        /// </summary>
        public FactTokenName Token { get; set; }
    }
}
