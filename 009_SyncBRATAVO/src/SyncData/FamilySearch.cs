namespace FTM.Sync.Data
{
    /// <summary>
    /// A person's link to a FamilySearch person, as sync carries it.
    /// </summary>
    public class FamilySearch : Identity
    {
        public string FamilySearchId { get; set; }
    }
}
