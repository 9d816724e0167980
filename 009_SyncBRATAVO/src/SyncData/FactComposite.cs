namespace FTM.Sync.Data
{
    /// <summary>
    /// The local id sync gives a fact, "factId:ownerId" (the owner is the person or the couple's
    /// relationship the fact belongs to); a bare "factId" has no owner part.
    /// </summary>
    public class FactComposite
    {
        public string Id { get; set; }

        public string Owner { get; set; }

        public bool ParseFact(string ftmId)
        {
            if (string.IsNullOrEmpty(ftmId))
            {
                return false;
            }
            string[] parts = ftmId.Split(':');
            Id = parts[0];
            Owner = parts.Length > 1 ? parts[parts.Length - 1] : null;
            return true;
        }
    }
}
