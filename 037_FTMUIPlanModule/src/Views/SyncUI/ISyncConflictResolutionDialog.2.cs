/*
 * Conflict resolution dialog contract that exposes a readable and writable AMT project.
 */
using FTM.Sync.Data;

namespace FTM.UI.PlanModule.Views.SyncUI
{
    public interface ISyncConflictResolutionDialog
    {
        Project AmtProject { get; set; }
    }
}
