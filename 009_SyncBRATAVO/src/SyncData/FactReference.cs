namespace FTM.Sync.Data
{
    /// <summary>
    /// A link from a media or citation record to a fact: FactId is the fact's local id.
    /// </summary>
    public class FactReference : Identity
    {
        public string FactId { get; set; }
    }
}
