/*
 * Fenbera sync UI states: offline, logged out, error, synced, syncing, the side with changes, and
 * validation.
 */
namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera
{
    public enum SyncUIStates
    {
        NetworkOffline,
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
