namespace FTM.Sync.Data
{
    /// <summary>
    /// The nature of a relationship as sync sends it; a couple's relationship is Couple.
    /// </summary>
    public enum RelationshipNature
    {
        Unknown,
        Natural,
        Adopted,
        Step,
        Foster,
        Related,
        Guardian,
        Sealed,
        Couple,
        Friend,
        Private,
        Other
    }
}
