namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The parts of a person the service may fail to send.
    /// </summary>
    public enum IndividualFieldsDownloaded
    {
        Names,
        Genders,
        Events,
        Family,
        Evidences,
        Notes,
        Relations
    }
}
