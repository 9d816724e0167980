namespace FTM.Sync.Data
{
    /// <summary>
    /// The part a person plays in a relationship.
    /// </summary>
    public enum Role
    {
        Child,
        HusbandFather,
        WifeMother,
        Husband,
        Wife
    }
}
