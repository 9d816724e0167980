namespace FTM.Sync.Data
{
    /// <summary>
    /// The kind of a fact as sync sends it: names and sex have their own forms, every other fact
    /// type is sent as an event or fact with its type's label.
    /// </summary>
    public enum FactTokenName
    {
        EventOrFact,
        Name,
        Sex,
        Birth,
        Death
    }
}
