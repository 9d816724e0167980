namespace FTM.Sync.Data
{
    /// <summary>
    /// The local id sync gives a citation, "citationId:ownerId" (the owner is the person, or the
    /// fact for a citation kept on a fact); a bare "citationId" has no owner part.
    /// </summary>
    public class CitationComposite
    {
        public string Id { get; set; }

        public string OwnerId { get; set; }

        public bool ParseCitation(string ftmId)
        {
            if (string.IsNullOrEmpty(ftmId))
            {
                return false;
            }
            string[] parts = ftmId.Split(':');
            Id = parts[0];
            OwnerId = parts.Length > 1 ? parts[parts.Length - 1] : null;
            return true;
        }
    }
}
