namespace FTM.Sync.Data
{
    /// <summary>
    /// A person's link to a FamilySearch person, as sync carries it.
    /// </summary>
    public class FamilySearch : Identity
    {
        public string FamilySearchId { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as FamilySearch;
            return other != null && string.Equals(FamilySearchId, other.FamilySearchId);
        }

        public override int GetHashCode()
        {
            return (FamilySearchId ?? string.Empty).GetHashCode();
        }
    }
}
