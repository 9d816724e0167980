/*
 * Dialog contract exposing a settable AMT project for conflict resolution.
 */
using FTM.Sync.Data;

namespace FTM.UI.PlanModule.Views.SyncUI
{
	public interface ISyncConflictResolutionDialog
	{
		Project AmtProject { get; set; }
	}
}
