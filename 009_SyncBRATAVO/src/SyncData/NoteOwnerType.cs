namespace FTM.Sync.Data
{
    /// <summary>
    /// What a note belongs to. The numeric values are the owner type stored in the sync note
    /// table (0, the provider's default, is a person), so keep them unchanged.
    /// </summary>
    public enum NoteOwnerType
    {
        Person = 0,
        PersonNote = 1,
        Relationship = 2,
        Citation = 3,
        Artifact = 4,
        Media = 5,
        MediaFile = 6,
        Fact = 7
    }
}
