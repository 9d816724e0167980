/*
 * Dialog contract that holds the original AMT project, both readable and writable.
 */
using FTM.Sync.Data;

namespace FTM.UI.PlanModule.Views.SyncUI
{
    public interface IAutoResolveConflictsDialog 
    {
        Project OriginalAmtProject { get; set; }
    }
}
