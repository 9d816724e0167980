namespace TaldaTor.Shared
{
    /// <summary>
    /// Pausing of the open tree's cloud file sync while the shell changes the tree in bulk (a
    /// dialog that edits many records, trimming the change log): ResumeSync pairs with SuspendSync.
    /// </summary>
    public interface IFileSyncSmkCloudServiceController
    {
        void SuspendSync();

        void ResumeSync();

        /// <summary>
        /// The sync was suspended (true) or resumed (false).
        /// </summary>
        event System.EventHandler<bool> IsSyncSuspendChanged;
    }
}
