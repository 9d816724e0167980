namespace FTM.Sync.Data
{
    /// <summary>
    /// The local id sync gives a citation's link, "citationId:personId:factId" (the fact part is
    /// empty for a link to the person).
    /// </summary>
    public class CitationReferenceComposite
    {
        public string CitationId { get; set; }

        public string PersonId { get; set; }

        public string FactId { get; set; }

        public bool ParseReference(string ftmId)
        {
            string[] parts = (ftmId ?? string.Empty).Split(':');
            if (parts.Length != 3)
            {
                return false;
            }
            CitationId = parts[0];
            PersonId = parts[1];
            FactId = parts[2];
            return true;
        }
    }
}
