/*
 * Changes panel contract: react to settings changes and refresh the view, optionally only clearing
 * it.
 */
using System.Windows.Forms;
using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PlanModule.Views.PlanProjectChangesPanel
{
	public interface IPlanProjectChangesPanel
	{
		void PreferencesChanged(SettingsChanged info);
		void UpdateView(bool clearOnly);
	}
}
