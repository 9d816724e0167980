namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Warning is 0, so a default SyncErrorLevel is a warning, not critical.
    /// </summary>
    public enum SyncErrorLevel
    {
        /// <summary>
        /// Warning hint that something might be wrong
        /// </summary>
        Warning = 0,

        /// <summary>
        /// Critical failure, sync can not proceed.
        /// </summary>
        Critical = 1
    };
}
