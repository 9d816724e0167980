/*
 * Dialog contract exposing the original AMT project as a settable property.
 */
using FTM.Sync.Data;

namespace FTM.UI.PlanModule.Views.SyncUI
{
	public interface IAutoResolveConflictsDialog
	{
		Project OriginalAmtProject { get; set; }
	}
}
