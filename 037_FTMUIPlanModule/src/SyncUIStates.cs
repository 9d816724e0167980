/*
 * Sync states for the UI, where NetworkOffline is 0 and the others follow in declaration order.
 */
namespace FTM.UI.PlanModule
{
    public enum SyncUIStates
    {
        NetworkOffline = 0,
        FtmOffline,
        LoggedOut,
        Error,
        ErrorRestartNeeded,
        InSync,
        Syncing,
        AMTChanges,
        FTMChanges,
        BothChanges,
        IsValidating,
        ValidateError
    }
}
