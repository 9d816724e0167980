namespace FTM.Sync.Data
{
    /// <summary>
    /// How a conflict between a local and an online change is settled.
    /// </summary>
    public enum ConflictResolutionType
    {
        None,
        UseFTM,
        /// <summary>The local photo is kept; its crop is settled after the photo is there.</summary>
        UseFtmDelayedCropping
    }
}
