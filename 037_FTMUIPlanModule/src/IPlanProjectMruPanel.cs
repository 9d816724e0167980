/*
 * Shows the recently used tree list, selects a start button, and follows preference changes.
 */
namespace FTM.UI.PlanModule
{
    using FTM.UI.Common.ProgramSettingsInfoChanged;

    public interface IPlanProjectMruPanel
    {
        void DisplayMruList(string currentFtmDatabase);
        void SelectStartButton(int buttonID);
        void PreferencesChanged(SettingsChanged info);
    }
}
