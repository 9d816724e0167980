namespace FTM.Sync.Shared
{
    /// <summary>
    /// Which of the online services a sync error came from.
    /// </summary>
    public enum ServiceType
    {
        Unknown,
        SyncService,
        FileUpload,
        Processing,
        Composite
    }
}
